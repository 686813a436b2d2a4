/*
 * Serves 10,000 seeded random bytes from a local listener and checks what DownloadThread hands on.
 * CompleteCallback must get those bytes with the ID that was set, and the last progress report
 * must equal the full length. For a path the server answers with 404, the callback must get null.
 */
using System;
using System.Net;
using VELVOTEC.Utils.WebDownload;
using Xunit;

namespace MyTools.Tests
{
    public class DownloadThreadTests
    {
        [Fact]
        public void DownloadHandsTheServedBytesOrNullToTheCallback()
        {
            byte[] body = new byte[10000];
            new Random(1).NextBytes(body);
            string prefix = TestServer.FreeUrl();
            using (HttpListener server = TestServer.Serve(prefix, "data.bin", body))
            {
                byte[] received = null;
                ulong receivedID = 0;
                int lastSoFar = 0, lastTotal = 0;
                DownloadThread thread = new DownloadThread { DownloadUrl = prefix + "data.bin", ID = 7 };
                thread.CompleteCallback += (data, id) => { received = data; receivedID = id; };
                thread.ProgressCallback += (soFar, total, id) => { lastSoFar = soFar; lastTotal = total; };
                thread.Download();
                Assert.Equal(body, received);
                Assert.Equal(7UL, receivedID);
                Assert.Equal(body.Length, lastSoFar);
                Assert.Equal(lastTotal, lastSoFar);

                thread.DownloadUrl = prefix + "missing.bin";
                thread.ID = 0;
                // Seeding received with the old body means the null assertion passes only if the
                // callback ran again and stored null.
                received = body;
                thread.Download();
                Assert.Null(received);
            }
        }
    }
}
