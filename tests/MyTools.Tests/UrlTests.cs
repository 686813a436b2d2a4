/*
 * Checks how Url splits an address into domain, host, file and directory levels. It also checks
 * how Build resolves relative, root-relative, host-only and absolute links against a page address.
 */
using Xunit;

namespace MyTools.Tests
{
    public class UrlTests
    {
        [Fact]
        public void PartsAndBuildOfAnAddress()
        {
            string url = "http://www.host.de/verz0/verz2/verz3/index.html";
            Assert.Equal("http://www.host.de", Url.Domain(url));
            Assert.Equal("www.host.de", Url.Host(url));
            Assert.Equal("index.html", Url.File(url));
            Assert.Equal(3, Url.Ebenen(url));
            // Level 0 gives the domain with no slash. BisEbene keeps the trailing slash, which
            // BisEbeneOhne drops.
            Assert.Equal("http://www.host.de", Url.BisEbene(url, 0));
            Assert.Equal("http://www.host.de/verz0/verz2/", Url.BisEbene(url, 2));
            Assert.Equal("http://www.host.de/verz0/verz2", Url.BisEbeneOhne(url, 2));

            Assert.Equal("http://www.host.de/verz0/verz2/verz3/index.html", Url.Build(url, "index.html"));
            Assert.Equal("http://www.host.de/verz0/abc.html", Url.Build(url, "../../abc.html"));
            Assert.Equal("http://www.host.de/abc.html", Url.Build(url, "/abc.html"));
            Assert.Equal("http://www.x.de", Url.Build(url, "www.x.de"));
            Assert.Equal("http://www.new.com", Url.Build(url, "http://www.new.com"));
            Assert.Equal("https://www.new.com/a.html", Url.Build(url, "https://www.new.com/a.html"));
            Assert.Equal("http://www.host.de/verz0/verz2/verz3/abc.html", Url.Build(url, "./abc.html"));
            // Four ../ from three directory levels climb above the root, and Build returns an
            // empty string.
            Assert.Equal("", Url.Build(url, "../../../../abc.html"));
        }
    }
}
