/*
 * Test helper that finds a free loopback port and runs an HttpListener there. A background task
 * answers one path with fixed bytes until the listener is stopped.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace MyTools.Tests
{
    /// <summary>Serves one page on 127.0.0.1 at a free port; every other path gives 404.</summary>
    static class TestServer
    {
        public static string FreeUrl()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // The probe is stopped at once to free the port, so another process could take it
            // before Serve binds it.
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        public static HttpListener Serve(string prefix, string path, byte[] body)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is stopped or disposed, and that ends
                    // the loop.
                    try { context = listener.GetContext(); }
                    catch { return; }
                    if (context.Request.Url.AbsolutePath == "/" + path)
                    {
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            });
            return listener;
        }
    }
}
