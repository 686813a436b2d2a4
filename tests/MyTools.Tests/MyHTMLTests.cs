using System.Collections;
using Xunit;

namespace MyTools.Tests
{
    public class MyHTMLTests
    {
        [Fact]
        public void GetWellFormedHTMLCollectsLinksFromLooseHtml()
        {
            string html = "<p>Preis &amp; mehr<br><a href=seite2.html>zwei</a>"
                + "<p><a href='http://www.host.de/x.html?a=1&amp;b=2'>x</a>";
            ArrayList links = new ArrayList();
            Assert.True(MyHTML.GetWellFormedHTML(html, ref links, "//a/@href"));
            Assert.Equal(new[] { "seite2.html", "http://www.host.de/x.html?a=1&b=2" }, links.ToArray());

            Assert.False(MyHTML.GetWellFormedHTML(html, ref links));
        }
    }
}
