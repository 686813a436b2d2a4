using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace MyTools.Tests
{
    public class PerlScriptTests
    {
        [Fact]
        public void WorkCallsTheScriptOnceAfterTheInterval()
        {
            string prefix = TestServer.FreeUrl();
            using (HttpListener server = TestServer.Serve(prefix, "script.pl", Encoding.ASCII.GetBytes("OK")))
            {
                int calls = 0;
                PerlScript script = new PerlScript(true, prefix + "script.pl", false, 1, true);
                // Mono's first request takes seconds; warmed up, no request outlasts the interval.
                // A reply left open holds one of the two connections to the host.
                for (int i = 0; i < 3; i++)
                    Assert.Equal("OK", script.GetFile(prefix + "script.pl"));
                script.Funktion = () => Interlocked.Increment(ref calls);
                PerlScript unreachable = new PerlScript(true, TestServer.FreeUrl() + "script.pl", false, 1, true);
                for (int i = 0; i < 60; i++)
                {
                    script.Work();
                    unreachable.Work();
                    Thread.Sleep(50);
                }
                Assert.Equal(1, calls);
                Assert.True(script.IsOK());
                Assert.False(unreachable.IsOK());
            }
        }
    }
}
