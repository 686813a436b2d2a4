/*
 * Downloads the page named by the first argument. It then prints each link found by the href and
 * img src queries, with its HTML verdict and its absolute form. Last, it prints every e-mail
 * address found in the page. Without arguments the address is empty.
 */
using System;
using System.Collections;
using System.Text;
using MyTools;
using VELVOTEC.Utils.WebDownload;

namespace LinkList
{
    /// <summary>Lists the links and e-mail addresses of the page given on the command line.</summary>
    class Program
    {
        static void Main(string[] args)
        {
            string page = args.Length > 0 ? args[0] : "";
            byte[] data = null;
            string progress = "";
            DownloadThread download = new DownloadThread { DownloadUrl = page, ID = 1 };
            // The callbacks only store into locals, and the null check below relies on data having
            // been set by the time Download returns.
            download.CompleteCallback += (bytes, id) => data = bytes;
            download.ProgressCallback += (soFar, total, id) => progress = soFar + " of " + total + " bytes";
            download.Download();
            if (data == null)
            {
                Console.WriteLine("Download of '" + page + "' failed.");
                return;
            }
            Console.WriteLine(progress);

            string html = Encoding.UTF8.GetString(data);
            // The extension lists are static settings on MyHTML, so they are set before IsHTML is
            // called below.
            MyHTML.Daten = new[] { ".jpg", ".gif", ".png", ".pdf", ".zip" };
            MyHTML.HTML = new[] { ".de", ".com", ".org", ".net" };
            ArrayList links = new ArrayList();
            MyHTML.GetWellFormedHTML(html, ref links, "//a/@href", "//img/@src");
            foreach (string link in links)
            {
                string built = link;
                // IsHTML takes the link by ref and can rewrite it, so a copy is passed and link
                // stays as found for printing.
                bool isHtml = MyHTML.IsHTML(page, ref built);
                Console.WriteLine(link + "\tIsHTML=" + isHtml + "\t" + Url.Build(page, link));
            }

            ArrayList mails = new ArrayList();
            MyHTML.GetEmails(html, ref mails);
            foreach (string mail in mails)
                Console.WriteLine("E-Mail: " + mail);
        }
    }
}
