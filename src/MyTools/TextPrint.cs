/*
 * Draws one line of bold Arial text over a two-colour gradient on a Windows Forms control. Both
 * constructors hook the control's Paint event, so the last printed text is drawn again whenever
 * the control repaints. Print stores the text and paints at once through CreateGraphics. The
 * three-argument Print also keeps the new colour and size for later repaints.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MyTools
{
	public class TextPrint
	{
		/// <summary>
		/// Left starts at 1, so a Position of 0 matches none of the branches in Print and keeps the
		/// StringFormat's default alignment.
		/// </summary>
		public enum Position {Left=1, Right, Center};

		Color c1, c2;
		Position position;
		Color color;
		int size;
		Control control;
		string text;
		bool shadow;

		public TextPrint(Control o, Color c, int s, Position pos, Color cc1, Color cc2, bool _shadow)			//Ctor
		{
			control=o;
			color=c;
			control.Paint += new PaintEventHandler(panel_Paint);
			size=s;
			position=pos;
			text="";
			c1=cc1;
			c2=cc2;
			shadow=_shadow;
		}

		public TextPrint(Control o)			//Ctor
		{
			control=o;
			control.Paint += new PaintEventHandler(panel_Paint);
			color=System.Drawing.Color.Black;
			size=12;
			position=Position.Center;
			text="";
			c1=Color.Red;
			c2=Color.Blue;
			shadow=false;
		}

		public void Print(string t, Color c, int s)				//Methode
		{
			color=c;
			size=s;
			this.Print(t);
		}

		public void Print(string t)
		{
			// Returning before t is stored means text given while the control has no size is not
			// kept for later repaints.
			if(control.Width<1 || control.Height<1) return;
			text=t;
			Graphics g = control.CreateGraphics();
			try
			{
				StringFormat sf=new StringFormat();
				sf.FormatFlags=StringFormatFlags.FitBlackBox | System.Drawing.StringFormatFlags.NoWrap;
				sf.LineAlignment=StringAlignment.Center;
				if(position==Position.Center) sf.Alignment=StringAlignment.Center;
				else if(position==Position.Left) sf.Alignment=StringAlignment.Near;
				else if(position==Position.Right) sf.Alignment=StringAlignment.Far;

				RectangleF rectf=new RectangleF(0,0,control.Width,control.Height);
				// The whole client area is refilled on each call, which covers any earlier text
				// before the new text is drawn.
				Brush b2 = new LinearGradientBrush(control.ClientRectangle, c1, c2, 10); 
				g.FillRectangle(b2, control.ClientRectangle);

				// The shadow is the same text in black, offset one pixel right and down, and drawn
				// first so the coloured text sits on top.
				if(shadow)g.DrawString(text,new Font("Arial",size,FontStyle.Bold),new SolidBrush(Color.Black),new RectangleF(rectf.X+1,rectf.Y+1,rectf.Width,rectf.Height),sf);
				g.DrawString(text,new Font("Arial",size,FontStyle.Bold),new SolidBrush(color),rectf,sf);				
			}
			catch{}
			// Dispose sits after the try block, so the Graphics is released even when drawing
			// throws, because the empty catch ends that exception.
			g.Dispose();
		}

		private void panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Repaints reuse the stored text with the current colour, size and position.
			this.Print(text);
		}

	}
}
