/*
 * Checks that TextPrint paints a red-to-blue gradient with lime text on a panel. The panel's
 * screen area is copied into a bitmap and its pixel colours are tested.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MyTools.Tests
{
    public class TextPrintTests
    {
        static Bitmap Capture(Control control)
        {
            // Pumps the message queue a few times with short pauses, so pending paint messages are
            // handled before the screen is copied.
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.Size);
            return bitmap;
        }

        static bool Near(Color a, Color b)
        {
            // The sum of the channel differences must stay under 90. A near shade of Lime still
            // matches, while Red, Blue and Lime stay far apart.
            return System.Math.Abs(a.R - b.R) + System.Math.Abs(a.G - b.G) + System.Math.Abs(a.B - b.B) < 90;
        }

        static bool HoldsTextColour(Bitmap bitmap)
        {
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (Near(bitmap.GetPixel(x, y), Color.Lime))
                        return true;
            return false;
        }

        [Fact]
        public void PrintPaintsCaptionOnGradient()
        {
            using (Form form = new Form { ClientSize = new Size(300, 100), StartPosition = FormStartPosition.Manual })
            {
                // Print is first called while the panel is 0 by 0; the panel gets its real size
                // only afterwards.
                Panel panel = new Panel { Size = new Size(0, 0), Location = new Point(20, 20) };
                TextPrint caption = new TextPrint(panel, Color.Lime, 20, TextPrint.Position.Center, Color.Red, Color.Blue, false);
                caption.Print("MMMM");
                panel.Size = new Size(240, 60);
                form.Controls.Add(panel);
                form.Show();
                // The zero-sized Print stored no text, so the first paint shows the gradient alone.
                Bitmap bitmap = Capture(panel);
                Assert.True(Near(bitmap.GetPixel(1, 30), Color.Red));
                Assert.False(HoldsTextColour(bitmap));

                caption.Print("MMMM");
                bitmap = Capture(panel);
                Assert.True(Near(bitmap.GetPixel(1, 30), Color.Red));
                Assert.True(Near(bitmap.GetPixel(238, 30), Color.Blue));
                Assert.True(HoldsTextColour(bitmap));
            }
        }
    }
}
