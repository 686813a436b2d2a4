/*
 * Checks MyHTML on small inputs. Links are pulled from HTML with unclosed tags and unquoted
 * attributes, and the static extension lists sort links into pages and data, with relative links
 * made absolute. It also covers e-mail discovery in mailto links and quoted strings, and the XML
 * well-formedness checks.
 */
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
            // The second href shows that &amp; in an attribute comes back decoded as a plain &.
            Assert.Equal(new[] { "seite2.html", "http://www.host.de/x.html?a=1&b=2" }, links.ToArray());

            // Called with no XPath queries, the method reports false for the same HTML.
            Assert.False(MyHTML.GetWellFormedHTML(html, ref links));
        }

        [Fact]
        public void IsHTMLAndIsDataSortLinks()
        {
            MyHTML.Daten = new[] { ".jpg", ".pdf", ".zip" };
            MyHTML.HTML = new[] { ".de", ".com" };
            string page = "http://www.host.de/a/b/index.html";
            string link = "seite2.html";
            Assert.True(MyHTML.IsHTML(page, ref link));
            Assert.Equal("http://www.host.de/a/b/seite2.html", link);
            link = "doc.pdf";
            Assert.False(MyHTML.IsHTML(page, ref link));
            link = "mailto:hans@example.de";
            Assert.False(MyHTML.IsHTML(page, ref link));
            link = "../x/doc.pdf";
            // The ../ climbs from /a/b/ to /a/, so the link becomes /a/x/doc.pdf on the same host.
            Assert.True(MyHTML.IsData(page, ref link));
            Assert.Equal("http://www.host.de/a/x/doc.pdf", link);
        }

        [Fact]
        public void GetEmailsFindsMailtoAndQuotedAddresses()
        {
            MyHTML.HTML = new[] { ".de", ".com" };
            ArrayList mails = new ArrayList();
            MyHTML.GetEmails("<a href=\"mailto:hans@example.de\">Hans</a> var m=\"erna@test.com\";", ref mails);
            Assert.Equal(new[] { "hans@example.de", "erna@test.com" }, mails.ToArray());
        }

        [Fact]
        public void IsXMLokAndCheckXMLTellBrokenXml()
        {
            string good = "<root><a>x</a><p>text</p><br/></root>", broken = "<root><p>unclosed</root>";
            Assert.True(MyHTML.IsXMLok(good));
            Assert.False(MyHTML.IsXMLok(broken));
            Assert.True(MyHTML.CheckXML(ref good));
            // CheckXML rewrites its input: text content is dropped and the self-closing br comes
            // back as an open and close pair.
            Assert.Equal("<root><a></a><p></p><br></br></root>", good);
            Assert.False(MyHTML.CheckXML(ref broken));
        }
    }
}
