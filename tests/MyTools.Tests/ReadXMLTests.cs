/*
 * Writes a settings file, loads it through ReadXML and reads typed values from the selected
 * fenster node, with defaults for missing keys. The invariant culture is set first, so any
 * culture-dependent parsing reads 1.5 with a dot as separator. The font for titel is built from
 * the sibling FONTNAME_, FONTSIZE_ and FONTSTYLE_ elements.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace MyTools.Tests
{
    public class ReadXMLTests
    {
        [Fact]
        public void ReadsTypedSettingsFromAFile()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<settings><fenster><titel>Grüße</titel><breite>640</breite>"
                + "<aktiv>true</aktiv><faktor>1.5</faktor><groesse>640,480</groesse><punkt>10,20</punkt>"
                + "<rechteck>1,2,3,4</rechteck><farbe>-65536</farbe><zahl>1</zahl><zahl>2</zahl><zahl>3</zahl>"
                + "<FONTNAME_titel>Arial</FONTNAME_titel><FONTSIZE_titel>14</FONTSIZE_titel>"
                + "<FONTSTYLE_titel>Bold Italic</FONTSTYLE_titel></fenster></settings>", Encoding.UTF8);
            ReadXML xml = new ReadXML { encoding = Encoding.UTF8 };
            Assert.False(xml.Xml2Buffer(file + ".fehlt"));
            Assert.True(xml.Xml2Buffer(file));
            // The file is deleted right after loading, so every read below comes from the buffer
            // held in memory.
            File.Delete(file);

            Assert.True(xml.SelectNode("fenster"));
            Assert.Equal("Grüße", xml.ReadString("titel"));
            Assert.Equal(640, xml.ReadInt("breite", 0));
            Assert.True(xml.ReadBool("aktiv", false));
            Assert.Equal(1.5f, xml.ReadFloat("faktor", 0));
            Assert.Equal(new Size(640, 480), xml.ReadSize("groesse"));
            Assert.Equal(new Point(10, 20), xml.ReadPoint("punkt"));
            Assert.Equal(new Rectangle(1, 2, 3, 4), xml.ReadRectangle("rechteck"));
            // As an ARGB integer, -65536 is 0xFFFF0000, which is opaque red.
            Assert.Equal(Color.Red.ToArgb(), xml.ReadColor("farbe").ToArgb());
            // Repeated zahl elements come back in document order.
            Assert.Equal(new[] { 1, 2, 3 }, xml.ReadInts("zahl", null));
            Font font = xml.ReadFont("titel");
            Assert.Equal(14f, font.Size);
            Assert.True(font.Bold && font.Italic);
            Assert.Equal(42, xml.ReadInt("fehlt", 42));
            Assert.Equal("ersatz", xml.ReadString("fehlt", "ersatz"));

            Assert.False(xml.SelectNode("fehlt"));
        }
    }
}
