using System;

namespace MyTools
{
	/// <summary>
	/// Summary description for URL.  is a sealed Klasse
	/// </summary>
	public sealed class Url
	{
		Url()
		{
		}
		// sonst ist alles static

		#region funktioniert
		/// <summary>
		/// macht aus einer evtl. relativen Url eine Absolute
		/// </summary>
		public static string Absolute(string url)
		{
			try
			{
				Uri a=new Uri(url);
				return a.AbsoluteUri;
			}
			catch {return "";}
		}

		/// <summary>
		/// Liefert die Domain einer Adresse aus
		/// </summary>
		public static string Domain(string url)
		{
			try
			{
				Uri a=new Uri(url);	// Exception möglich
				return a.GetLeftPart(UriPartial.Authority);
			}
			catch {return "";}
		}
		/// <summary>
		/// Liefert die Start nach dem Protokoll einer Adresse aus
		/// </summary>
		public static string Start(string url)
		{
			try
			{
				Uri a=new Uri(url);	// Exception möglich
				return a.GetLeftPart(UriPartial.Scheme);
			}
			catch {return "";}
		}

		/// <summary>
		/// Liefert die Host
		/// </summary>
		public static string Host(string url)
		{
			try
			{
				Uri a=new Uri(url);	// Exception möglich
				return a.Host;
			}
			catch {return "";}
		}

		/// <summary>liefert dden letzten Teil des URI, (abzüglich des Queries); ist diese nicht vorhanden, so wird Index.html angehägt;
		/// beginnt sie mit einem Slash, so gibt es keine!</summary>
		public static string File(string url)
		{
			try
			{
				Uri a=new Uri(url);	// Exception möglich

				// Segments keep their trailing slash. For example, "/a/b.html" gives "/", "a/",
				// "b.html".
				string[] segments = a.Segments;	// nicht vorher  a.AbsolutePath splitten, da der Hash anders ist, das Ergebnis aber gleich#

				
				string last = segments[segments.Length-1];
				// A last segment "/" is the root, so a bare host maps to index.html.
				if (last!="/")	// bestimmt dann nicht verz zurück
				{
					// A name counts as a file only if it contains a dot after its first character.
					// A directory segment ending in "/" gives "".
					if ((last.IndexOf(".")>0)&&(!last.StartsWith("/"))&&(!last.EndsWith("/"))) // kein Ebenenhochzähler oder Punkt letzetr Teil
					{
						return last;
					}
				}
				else
				{
					return "index.html";	// bestimmt dann nicht verz zurück, wird angehängt
				}
				return "";	// d.h. /verz/ > aber nur bei Punkt ist eine gültige File-Adresse vorhanden
			}
			catch { return ""; }
		}

		#endregion

		#region funktioniert sehr gut bei big-size urls
		/// <summary>
		/// Liefert mir die Anzahl der Ebenen aus dem die Url besteht (exklusive des letzten Parts)
		/// </summary>
		public static int Ebenen(string url)
		{
			try
			{
				Uri a=new Uri(url);	// Exception möglich

				string[] segments = a.Segments;	// nicht vorher  a.AbsolutePath splitten, da der Hash anders ist, das Ergebnis aber gleich#


				if (segments.Length-2 > 0)
					return segments.Length-2;

			}
			catch {return 0;}

			return 0;	// es ist nur die Hierarchieebene enthalten!!! also aufpassen!
		}

		/// <summary>
		/// gibt die Ergänzung bis zu dieser Url aus
		///		http://www.host.de/verz0/verz2/verz3/verz4/index.html
		///			/verz0 =1
		///			/verz2 =2
		///			/verz3=3
		///			/verz4=4
		/// Bis Ebene 1 = 
		///		http://www.host.de/verz0/
		///		http://www.host.de/verz0/verz2/
		///		http://www.host.de/verz0/verz2/verz3/
		///		http://www.host.de/verz0/verz2/verz3/verz4/
		///	
		///	bis Ebene 2=
		///		http://www.host.de/verz0/verz2/
		///		http://www.host.de/verz0/verz2/verz3/
		///		http://www.host.de/verz0/verz2/verz3/verz4/
		///		
		///  		die liste muss immer mit einem '/' abschließen!
		///  		bleibt auch wegen " else if (nr <= Ebenen(url))"	 mit einem '/' 
		/// </summary>
		public static string BisEbene(string url,int nr)
		{


			// Level 0 returns the authority without a trailing slash, unlike the other levels.
			if (nr==0)	// da fehlte noch eine Ebene; die wird so erschlagen
			{
				return Domain(url);
				// es ist egal OB bis zur ebene 0 der http://www.de kommt oder die DOMAIN selber
			}
			
			else

			if (nr<=Ebenen(url))
			{
				try
				{
					Uri a=new Uri(url);
					string[] segments = a.Segments;	// das Objekt wird so geschickt von mir aufgeräumt!
		
					string adresse = Domain(url);
					int index=0;
					adresse+=segments[index++];
					// nr is at most Ebenen(url) here, so index stays below segments.Length - 1 and the
					// last segment is never added.
					for (int i=0;i<nr;i++)
					{
						adresse+=segments[index++];
					}
					
					
					return adresse;
				}
				catch
				{return "";}
			}

			return "";
		}

		/// <summary>
		/// schneidet den letzten Slash von Url ab
		/// </summary>
		public static string BisEbeneOhne(string url,int nr)
		{
			string t= BisEbene(url,nr);

			if (t.EndsWith("/"))
				return t.Substring(0,t.Length-1);
			return t;
		}

		/// <summary>
		/// baut eine gültige absolute URI auswendig
		/// 
		///			http://www.meinedomain.de/verz1/verz2/verz3/verz4/hello.html
		///			http://www.meinedomain.de/verz1/verz2/verz3/verz4/
		///			http://www.meinedomain.de/verz1/verz2/verz3/verz4
		///
		///	rel= http://www.new.com!	= http://www.new.com	( immer der vorgabe folgen!)
		///	rel= index.html = http://www.meinedomain.de/verz1/verz2/verz3/verz4/index.html
		///	
		///	rel= ../../abc.html! = http://www.meinedomain.de/verz1/verz2/abc.html
		///	rel= /abc.html! =		http://www.meinedomain.de/abc.html
		///	rel= ./abc.html	=	http://www.meinedomain.de/verz1/verz2/verz3/verz4/abc.html
		/// </summary>
		public static string Build(string url, string path)
		{
			// beginnt mit Vorgabe:
			if (path.StartsWith("http://") || path.StartsWith("https://")) // auf jeden Fall wird dieser MIT seiner Domain verwendet
			{
				return path;
			}


			
			if (path.StartsWith("www."))
			{
				return "http://"+path;
			}


			try
			{
				// hier spielt die TIEFF der URL eine Rolle!

				string relative = path;
				int anzahl=0;


				string t;

				// Longer prefixes must be tested first, because "../" also matches "../../".
				// Deeper than four levels, the remaining "../" parts are kept in relative.
				if (path.StartsWith("../../../../"))
				{
					relative = path.Substring(12,path.Length-12);
					anzahl=4;
				}
				else if (path.StartsWith("../../../"))
				{
					relative = path.Substring(9,path.Length-9);
					anzahl=3;
				}
				else if (path.StartsWith("../../"))
				{
					relative = path.Substring(6,path.Length-6);
					anzahl=2;
				}
				else if (path.StartsWith("../"))
				{
					relative = path.Substring(3,path.Length-3);
					anzahl=1;
				}
				else
				{

					if (path.StartsWith("/"))
						return Domain(url)+path;

					if (path.StartsWith("./"))
					{
						// result= aktuelles Verzeichnis + rest
						string verzeichnis = BisEbeneOhne(url,Ebenen(url));
						// Only the leading dot is removed, so "./abc.html" becomes the current
						// directory without its last slash + "/abc.html".
						string rest = path.Substring(1,path.Length-1);
						verzeichnis+=rest;

						return verzeichnis;
					}
				}


				// If there are more "../" steps than directory levels, the result is "". A plain
				// relative name has anzahl 0 and resolves against the deepest directory.
				if (Ebenen(url)>=anzahl)
				{
					t = BisEbene(url,Ebenen(url)-anzahl);	// wird mit '/' abgeschlossern!
					// Needed because level 0 from BisEbene ends without a slash.
					if (!t.EndsWith("/"))
						t+="/";
					t+=relative;

					return t;
				}
			}
			catch
			{return "";}


			return "";
		}

		#endregion

	}
}
