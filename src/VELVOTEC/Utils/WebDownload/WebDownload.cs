/*
 * Streams a URL's response into memory and returns the whole body as one byte array, with an
 * optional progress callback invoked after each chunk. The ID is passed through unchanged so that
 * callers can tell several downloads apart.
 */
using System;
using System.IO;
using System.Net;

namespace VELVOTEC.Utils.WebDownload
{
    public delegate void DownloadCompleteHandler(byte[] dataDownloaded, ulong ID);
    public delegate void DownloadProgressHandler(int bytesSoFar, int totalBytes, ulong ID);

    public class WebDownload
    {
        /// <summary>
        /// Loads url in chunks and reports each chunk to progress; totalBytes is the response's
        /// Content-Length, or -1 when the server sends none. A failed request gives null.
        /// </summary>
        public byte[] Download(string url, DownloadProgressHandler progress, ulong ID)
        {
            try
            {
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (MemoryStream data = new MemoryStream())
                {
                    int totalBytes = (int)response.ContentLength;
                    byte[] buffer = new byte[4096];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        data.Write(buffer, 0, read);
                        if (progress != null)
                        {
                            // data.Length is the running total. For example, a 10000-byte body
                            // read in full chunks reports 4096, 8192 and then 10000.
                            progress((int)data.Length, totalBytes, ID);
                        }
                    }
                    return data.ToArray();
                }
            }
            catch
            {
                // This also catches failures partway through reading, so any data already received
                // is discarded.
                return null;
            }
        }
    }
}
