/*
 * Reads typed settings out of an XML file. Xml2Buffer loads the whole file as text through
 * MyIO.Load using the public encoding field, so that field must be set before loading. SelectNode
 * then parses that text into a fresh XmlDocument and can narrow later lookups to one node. Every
 * Read method goes through Reads for a single value or ReadsAll for all matches. Both evaluate the
 * element string as an XPath relative to the selected node, or to the root element when none is
 * selected. Sizes, points and rectangles are stored as comma-separated integers and split here.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace MyTools
{
	/// <summary>
	/// Summary description for ReadXML.
	/// </summary>
	public class ReadXML
	{
		/// <summary>
		/// These are rebuilt by every SelectNode call. When xmlConfigNode is set it is the context
		/// for all later lookups; otherwise xmlRoot is.
		/// </summary>
		XmlDocument xmlDoc;
		XmlElement xmlRoot;
		XmlNode xmlConfigNode;

		// buffer:
		private string stringbuffer=string.Empty;
		private string xmlfilename="";
		/// <summary>
		/// Used only when Xml2Buffer reads the file, so it must be set before loading. The filename
		/// constructor always loads with the default encoding.
		/// </summary>
		public Encoding encoding = Encoding.Default;




		public ReadXML()
		{
		}

		public ReadXML(string filename)
		{
			Xml2Buffer(filename);
		}

		/// <summary>
		/// Transformiert die XML-Daten in einen Buffer
		/// </summary>
		public bool Xml2Buffer(string filename)
		{
			if (!File.Exists(filename))	// einfache Prüfung ob Datei vorhanden ist
				return false;


			xmlfilename = filename;
			// On a failed read, both the filename and the buffer are reset, so later SelectNode
			// calls return false.
			if (!MyIO.Load(xmlfilename,out stringbuffer,encoding))
			{
				xmlfilename="";
				stringbuffer=string.Empty;
				return false;
			}
			return SelectNode(null);	// macht einen ersten Dokumentschluß
		}

		public bool SelectNode(string nodename)
		{
			// Each call parses the stored text again, so choosing a new node discards the previous
			// selection. An unknown node name leaves xmlConfigNode null and returns false, and
			// later lookups then fall back to the root.
			if (stringbuffer==string.Empty)	// einfache Prüfung ob stringbuffer überhaupt belegt ist
				return false;

			try
			{
				xmlDoc = new XmlDocument();
				// With no resolver set, external DTDs and entities are not fetched during parsing.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(stringbuffer);
				xmlRoot = xmlDoc.DocumentElement;
				
				xmlConfigNode = null;
				if (nodename!=null)
				{
					xmlConfigNode = xmlRoot.SelectSingleNode(nodename);
					return (xmlConfigNode!=null);	// wird der Node nicht gefunden so wird false zurück gegeben
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads single xml-value as string
		/// </summary>
		private string Reads(string element)
		{
			// A missing node, an unloaded document and an XPath error all yield the empty string.
			// The public readers treat that the same as an element with empty text.
			string retval = string.Empty; 

			try
			{
				XmlNode node;

				if (xmlConfigNode==null)
				{
					if (xmlRoot!=null)
					{
						node = xmlRoot.SelectSingleNode(element);
						if (node!=null)
							retval = node.InnerText;
					}
				}
				else
				{
					if (xmlConfigNode!=null)
					{
						node = xmlConfigNode.SelectSingleNode(element);
						if (node!=null)
							retval = node.InnerText;
					}
				}
			}
			catch (Exception)
			{
			}
			return retval;
		}


		/// <summary>
		/// Reads all xml-values as strings
		/// </summary>
		private string[] ReadsAll(string element)
		{

			// Returns null when nothing is loaded (the root is then null and the query throws) or
			// when the XPath is invalid. Returns an empty array when no node matches. Nodes with
			// empty text are kept as empty strings.
			System.Collections.ArrayList list=new System.Collections.ArrayList();

			XmlNodeList values;

			try
			{

				if (xmlConfigNode==null)
				{
					values= xmlRoot.SelectNodes(element);
				}
				else
				{
					values = xmlConfigNode.SelectNodes(element);
				}
		
				if (values.Count>0)
				{
					foreach (XmlNode node in values)
					{
						list.Add(node.InnerText);
					}
				}
			}
			catch (Exception)
			{
				return null;
			}

			return (string[])list.ToArray(typeof(string));
		}


		/// <summary>
		/// ReadString returns null for empty text, so the fallback applies in that case. "640,480"
		/// gives width 640 and height 480, while a value without a comma or with non-numeric parts
		/// throws.
		/// </summary>
		public System.Drawing.Size ReadSize(string element, System.Drawing.Size ersatz)
		{
			Size retval =ersatz;
			string sizedata =ReadString(element);

			if (sizedata!=null)
			{
				string[] parts = sizedata.Split(',');
				retval=new Size(Convert.ToInt32(parts[0]),Convert.ToInt32(parts[1]));
			}

			return retval;
		}

		public System.Drawing.Size ReadSize(string element)
		{
			Size retval=new Size(0,0);
			string sizedata =ReadString(element);

			if (sizedata!=null)
			{
				string[] parts = sizedata.Split(',');
				retval=new Size(Convert.ToInt32(parts[0]),Convert.ToInt32(parts[1]));
			}

			return retval;
		}

		/// <summary>
		/// Returns null when no node matches. Each matching value is parsed as width,height, and a
		/// single malformed entry throws for the whole call.
		/// </summary>
		public System.Drawing.Size[] ReadSizes(string element)
		{
			string[] sizedata= this.ReadsAll(element);
			if (sizedata==null || sizedata.Length==0)
				return null;


			Size[] retval= new Size[sizedata.Length];
			for (int i=0;i<sizedata.Length;i++)
			{
				string[] parts = sizedata[i].Split(',');
				retval[i]=new Size(Convert.ToInt32(parts[0]),Convert.ToInt32(parts[1]));
			}

			return retval;
		}



		/// <summary>
		/// The integer is taken as 32-bit ARGB, so a missing element gives 0, which is fully
		/// transparent black. The value 16711680 (0xFF0000) gives red with alpha 0. Opaque colors
		/// need the alpha byte set, which means a negative decimal value such as -65536.
		/// </summary>
		public System.Drawing.Color ReadColor(string element)
		{
			int r=this.ReadInt(element,0);
			Color retval=Color.FromArgb(r);
			return retval;
		}


		/// <summary>
		/// Uses the same "x,y" format as sizes and returns the origin when the element is missing
		/// or empty.
		/// </summary>
		public System.Drawing.Point ReadPoint(string element)
		{
			Point p = new Point(0,0);
			string pdata =ReadString(element);

			if (pdata!=null)
			{
				string[] parts = pdata.Split(',');
				p=new Point(Convert.ToInt32(parts[0]),Convert.ToInt32(parts[1]));
			}

			return p;
		}

		public System.Drawing.Point ReadPoint(string element, System.Drawing.Point ersatz)
		{
			Point p = ersatz;
			string pdata =ReadString(element);

			if (pdata!=null)
			{
				string[] parts = pdata.Split(',');
				p=new Point(Convert.ToInt32(parts[0]),Convert.ToInt32(parts[1]));
			}

			return p;
		}
		public System.Drawing.Point[] ReadPoints(string element)
		{
			string[] zeilen = ReadsAll(element);
			if (zeilen==null || zeilen.Length==0)
				return null; 


			Point[] points = new Point[zeilen.Length];
			for (int i=0;i<zeilen.Length;i++)
			{
				string[] parts = zeilen[i].Split(',');
				points[i]=new Point(Convert.ToInt32(parts[0]),Convert.ToInt32(parts[1]));
			}
			
			return points;
		}

		/// <summary>
		/// Expects four comma-separated integers in the order x, y, width, height, for example
		/// "10,20,300,200". Fewer parts throw.
		/// </summary>
		public System.Drawing.Rectangle ReadRectangle(string element)
		{
			Rectangle rectangle = new Rectangle(0,0,0,0);
			string rectangledata =ReadString(element);

			if (rectangledata!=null)
			{
				string[] rec = rectangledata.Split(',');
				rectangle=new Rectangle(Convert.ToInt32(rec[0]),Convert.ToInt32(rec[1]),Convert.ToInt32(rec[2]),Convert.ToInt32(rec[3]));
			}

			return rectangle;
		}

		public System.Drawing.Rectangle ReadRectangle(string element, Rectangle r)
		{
			Rectangle rectangle = r;
			string rectangledata =ReadString(element);

			if (rectangledata!=null)
			{
				string[] rec = rectangledata.Split(',');
				rectangle=new Rectangle(Convert.ToInt32(rec[0]),Convert.ToInt32(rec[1]),Convert.ToInt32(rec[2]),Convert.ToInt32(rec[3]));
			}

			return rectangle;
		}

		public System.Drawing.Rectangle[] ReadRectangles(string element)
		{
			string[] zeilen = ReadsAll(element);
			if (zeilen==null || zeilen.Length==0)
				return null; 


			Rectangle[] rectangles = new Rectangle[zeilen.Length];
			for (int i=0;i<zeilen.Length;i++)
			{
				string[] rec = zeilen[i].Split(',');
				rectangles[i]=new Rectangle(Convert.ToInt32(rec[0]),Convert.ToInt32(rec[1]),Convert.ToInt32(rec[2]),Convert.ToInt32(rec[3]));
			}
			
			return rectangles;
		}



		public string ReadString(string element,string ersatz)
		{
			string value = Reads(element);

			if (value==string.Empty)
				return ersatz;

			return value;
		}

		/// <summary>
		/// Only empty text gives the fallback. Text that Convert.ToInt32 cannot parse, such as
		/// "abc" or a value beyond int range, throws to the caller.
		/// </summary>
		public int ReadInt(string element, int ersatz)
		{
			string value = Reads(element);

			if (value==string.Empty)
				return ersatz;

			return Convert.ToInt32(value);
		}

		public long ReadLong(string element, long ersatz)
		{
			string value = Reads(element);

			if (value==string.Empty)
				return ersatz;

			return Convert.ToInt64(value);
		}

		/// <summary>
		/// Convert.ToBoolean accepts only "true" or "false" in any letter case, so "1" throws.
		/// </summary>
		public bool ReadBool(string element, bool ersatz)
		{
			string value = Reads(element);

			if (value==string.Empty)
				return ersatz;

			return Convert.ToBoolean(value);

		}

		/// <summary>
		/// Parsing follows the current culture, so "1,5" reads as 1.5 under a German culture. Text
		/// that cannot be parsed returns 0, not the fallback.
		/// </summary>
		public float ReadFloat(string element, float ersatz)
		{
			string value = Reads(element);

			if (value==string.Empty)
				return ersatz;
			float retval = 0;
			try
			{
				retval=(float)Convert.ToDouble(value);
			}
			catch {}
			return retval;
		}

		/// <summary>
		/// Unlike the two-argument overload, this returns null for missing or empty text. The Size,
		/// Point and Rectangle readers test for that null.
		/// </summary>
		public string ReadString(string element)
		{
			string value = Reads(element);

			if (value==string.Empty)
				return null;

			return value;
		}


		/// <summary>
		/// The fallback replaces a null or empty result from ReadsAll. Matching elements with empty
		/// text still count as results.
		/// </summary>
		public string[] ReadStrings(string element, string[] ersatz)
		{
			string[] value = this.ReadsAll(element);

			if (value==null || value.Length==0)
				return ersatz;

			return value;
		}

		public bool[] ReadBools(string element, bool[] ersatz)
		{
			string[] zeilen = ReadsAll(element);

			if (zeilen==null || zeilen.Length==0)
				return ersatz;

			bool[] bools = new bool[zeilen.Length];

			for (int i=0;i<zeilen.Length;i++)
			{
				bools[i]=Convert.ToBoolean(zeilen[i]);
			}
			return bools;
		}

		public int[] ReadInts(string element, int[] ersatz)
		{
			string[] zeilen = ReadsAll(element);
			
			if (zeilen==null || zeilen.Length==0)
				return ersatz;

			int[] ints = new int[zeilen.Length];
			for (int i=0;i<zeilen.Length;i++)
			{
				ints[i]=Convert.ToInt32(zeilen[i]);
			}
			return ints;
		}

		/// <summary>
		/// Reads three sibling settings built from the element name. For example, "Title" reads
		/// FONTNAME_Title, FONTSIZE_Title and FONTSTYLE_Title, which default to Arial, 10 and no
		/// style.
		/// </summary>
		public Font ReadFont(string element)
		{
			string fontname = this.ReadString("FONTNAME_"+element,"Arial");
			int fontsize = this.ReadInt("FONTSIZE_"+element,10);
			string styles = this.ReadString("FONTSTYLE_"+element," ").ToLower();	// nimmt alle Werte bold, italic, underline und regualr entgegen bspw.: bold=1 italic=0 underline=1

			FontStyle fs = FontStyle.Regular;	// da regular = 0 ist und bold =1, im endeffekt eigentlich bold=bold!
			// Styles are found by substring search in the lowercased text, so "Bold, Underline"
			// gives Bold|Underline. "regular" adds nothing because FontStyle.Regular is zero.
			if (styles.IndexOf("bold",0)!=-1)
				fs|=FontStyle.Bold;
                
			if (styles.IndexOf("italic",0)!=-1)
				fs|=FontStyle.Italic;
                
			if (styles.IndexOf("regular",0)!=-1)
				fs|=FontStyle.Regular;

			if (styles.IndexOf("strikeout",0)!=-1)
				fs|=FontStyle.Strikeout;
                
			if (styles.IndexOf("underline",0)!=-1)
				fs|=FontStyle.Underline;

			Font font = new Font(fontname,fontsize,fs);

			return font;
		}

		public long[] ReadLongs(string element, long[] ersatz)
		{
			string[] zeilen = ReadsAll(element);

			if (zeilen==null || zeilen.Length==0)
				return ersatz;

			long[] longs = new long[zeilen.Length];
			for (int i=0;i<zeilen.Length;i++)
			{
				longs[i]=Convert.ToInt64(zeilen[i]);
			}
			return longs;
		}
		/// <summary>
		/// An entry that fails to parse becomes 0 while the others are kept. In ReadInts and
		/// ReadLongs, by contrast, one bad entry throws.
		/// </summary>
		public float[] ReadFloats(string element, float[] ersatz)
		{
			string[] zeilen = ReadsAll(element);

			if (zeilen==null || zeilen.Length==0)
				return ersatz;

			float[] floats = new float[zeilen.Length];
			for (int i=0;i<zeilen.Length;i++)
			{
				floats[i]=0;
				try
				{
					floats[i] = (float)Convert.ToDouble(zeilen[i]);
				}
				catch {}
			}
			return floats;
		}

		/// <summary>
		/// An empty result is turned into null here, so callers must test for null rather than for
		/// length zero.
		/// </summary>
		public string[] ReadStrings(string element)
		{
			string[] value = this.ReadsAll(element);

			if (value==null || value.Length==0)
				return null;

			return value;
		}


		public int[] ReadInts(string element)
		{
			string[] zeilen = ReadsAll(element);
			
			if (zeilen==null || zeilen.Length==0)
				return null;

			int[] ints = new int[zeilen.Length];
			for (int i=0;i<zeilen.Length;i++)
			{
				ints[i]=Convert.ToInt32(zeilen[i]);
			}
			return ints;
		}
		public long[] ReadLongs(string element)
		{
			string[] zeilen = ReadsAll(element);

			if (zeilen==null || zeilen.Length==0)
				return null;

			long[] longs = new long[zeilen.Length];
			for (int i=0;i<zeilen.Length;i++)
			{
				longs[i]=Convert.ToInt64(zeilen[i]);
			}
			return longs;
		}
		public float[] ReadFloats(string element)
		{
			string[] zeilen = ReadsAll(element);

			if (zeilen==null || zeilen.Length==0)
				return null;

			float[] floats = new float[zeilen.Length];
			for (int i=0;i<zeilen.Length;i++)
			{
				floats[i]=0;
				try
				{
					floats[i] = (float)Convert.ToDouble(zeilen[i]);
				}
				catch {}
			}
			return floats;
		}
	}
}
