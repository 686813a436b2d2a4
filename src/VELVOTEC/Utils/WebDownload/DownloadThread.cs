/*
 * Downloads the set URL with a new WebDownload on the caller's thread, reports progress through
 * ProgressCallback, then hands the bytes and ID to CompleteCallback.
 */
using System;

namespace VELVOTEC.Utils.WebDownload
{
    public class DownloadThread
    {
        private WebDownload webDL;
        public string _downloadUrl = "";
        public event DownloadCompleteHandler CompleteCallback;
        public event DownloadProgressHandler ProgressCallback;
        public ulong ID = 0;

        public string DownloadUrl
        {
            set { _downloadUrl = value; }
            get { return _downloadUrl; }
        }

        public void Download()
        {
            // Without a completion handler or with an empty URL, nothing is downloaded, so the
            // result always has somewhere to go.
            if ((CompleteCallback != null) && (DownloadUrl != ""))
            {
                webDL = new WebDownload();

                Byte[] b = webDL.Download(DownloadUrl, ProgressCallback, ID);

                // Passing ID back lets one handler tell apart results from several instances.
                CompleteCallback(b, ID);
            }
        }
    }
}
