using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;

namespace MyTools
{
  public class MyHTML
  {
    /// <summary>
    /// links, die für den crawler in Frage kommen könnten
    /// </summary>
    public static string[] Daten;
    public static string[] HTML;
    /// <summary>
    /// prüft, ob link nicht auf einen Dokumententyp "ext" endet
    /// </summary>
    public static bool IsOK(string url,ref string link,string[] ext)
    {
      string k=link.ToLower();

      if(k.IndexOf("mailto:")>-1)
        return false;

      if(k.IndexOf("file:")>-1)
        return false;

      for(int i=0;i<ext.Length;i++)
        if (k.EndsWith(ext[i]))
          return false;

      // link is passed by ref and is replaced by the built address even when false is returned
      // later.
      link=Url.Build(url,link);
      if (!CheckString(ref link))
        return false;
      if(EmailEnthalten(link))
        return false;
      try
      {
        // Only the Uri constructor's parse is used, as a syntax check that throws on bad
        // input.
        new Uri(link);
        return true;
      }
      catch
      {
        return false;
      }
    }

    public static bool IsOK2(string url,ref string link,string[] ext)
    {
      string k=link.ToLower();

      if(k.IndexOf("mailto:")>-1)
        return false;

      if(k.IndexOf("file:")>-1)
        return false;

      // Returns on the first extension that matches. The link must end with it exactly in lower
      // case.
      for(int i=0;i<ext.Length;i++)
        if (k.EndsWith(ext[i]))
        {
          link=Url.Build(url,link);
          if (!CheckString(ref link))
            return false;
          if(EmailEnthalten(link))
            return false;
          try
          {
            new Uri(link);
            return true;
          }
          catch
          {
            return false;
          }
        }
      return false;
    }
    public static bool IsHTML(string url,ref string link)
    {
      return IsOK(url,ref link, Daten);
    }
    public static bool IsData(string url,ref string link)
    {
      return IsOK2(url,ref link, Daten);
    }
    public static bool IsXMLok(string s)
    {
      try
      {
        // Succeeds only if the whole string parses as XML. The document itself is discarded.
        StringReader sr=new StringReader(s);
        new XPathDocument(sr);
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// called when xml invalid
    /// </summary>
    public static void ValidationEventHandle(object sender, System.Xml.Schema.ValidationEventArgs args)
    {
    }
    /// <summary>
    /// Überprüfung, ob String welformed xml ist; ist er es nicht, so wird versucht
    /// ein xml hinzubekommen; und zwar durch wegfiltern von Objekten/xml-tags, die zu wenig Attribute haben.
    /// </summary>
    /// <returns>ist String von vornherein korrekt?</returns>
    public static bool CheckXML(ref string xml)
    {
      bool retVal=true;
      XmlValidatingReader reader=null;
      System.Text.StringBuilder p=new System.Text.StringBuilder();

      try
      {
        StringReader sr=new StringReader(xml);
        XmlTextReader xmlT=new XmlTextReader(sr);
        reader=new XmlValidatingReader(xmlT);
        reader.ValidationEventHandler +=new System.Xml.Schema.ValidationEventHandler(ValidationEventHandle);

        while(true)
        {
          bool b=false;
          try
          {
           // After a read error the reader reads no further, so xml holds what was built up to it.
           b=reader.Read();
          }
          catch{retVal=false;continue;}

          if(!b)
            break;


          switch (reader.NodeType)
          {
            case XmlNodeType.Element: // The node is an element.
              // Only the element name is written. Attributes and text content are dropped.
              p.AppendFormat("<{0}>",reader.Name);

              if(reader.Name=="a" && !reader.IsEmptyElement)
              {
                // Skips past everything inside an "a" element, so its children never reach p. The
                // reader stops on the end tag of the "a".
                for(int tiefe=reader.Depth;reader.Read() && reader.Depth>tiefe;);
              }
              // An empty element and a skipped "a" have no end tag left to read.
              if(reader.IsEmptyElement || reader.NodeType==XmlNodeType.EndElement)
                p.AppendFormat("</{0}>",reader.Name);
              break;

            case XmlNodeType.EndElement: //Display the end of the element.
              p.AppendFormat("</{0}>",reader.Name);
              break;
            case XmlNodeType.EntityReference:
              p.AppendFormat(reader.Name);
              break;
          }
        }
      }
      catch
      {
        // p keeps whatever was built before the failure, and xml is still overwritten with it.
        retVal=false;
      }
      finally
      {
        if(reader!=null)
          reader.Close();
      }
      xml=p.ToString();

      return retVal;
    }

    /// <summary>
    /// nur zum testen, ob evtl. faschmailto gefunden wurde
    /// </summary>
    private static bool EmailEnthalten(string s)
    {
      int at;

      if((at=s.IndexOf('@'))==-1)
        return false;

      int index=-1;

      // The loop stops at the first HTML entry found anywhere in s. index holds that entry's last
      // position.
      for (int i=0;i<HTML.Length && index==-1;index=s.LastIndexOf(HTML[i]),i++);

      if(index==-1)
        return false;

      if(index>at)
      {
        string body=s.Substring(at+1,(index-(at+1)));

        if(body.Length>0)
          if(body.IndexOfAny(new char[]{';','?','&',')','(','=','/',':'})==-1)
            return true;
      }
      return false;
    }
    private static bool CheckString(ref string str)
    {
      if(str.LastIndexOf("http")!=str.IndexOf("http"))
      {
        str=str.Substring(str.LastIndexOf("http"),str.Length-str.LastIndexOf("http"));
      }
      string l=str.ToLower().Trim();
      if(l.IndexOf("http")>0 && !l.StartsWith("http"))
      {
        int i=l.IndexOf("http");
        str=str.Trim();
        str=str.Substring(i,(str.Length-i));
      }
      // A string with more than one ':' is rejected, so a port number after the scheme also fails.
      if(str.IndexOf(':')!=str.LastIndexOf(':'))
        return false;

      if(str.StartsWith("http://"))
        if(str.IndexOf("http%3A%2F%2F")!=-1)
          return false;

      return true;
    }

    public static void GetStrings(string code,ref System.Collections.ArrayList ll)
    {
      string k;
      // zuerst alle strings+Zusatz suchen
      int i=0;
      int pr=-1;

      for(;i<code.Length;i++)
      {
        // Characters between each pair of double quotes form one candidate, with no escape
        // handling.
        if(code[i]=='"')
        {
          if(pr==-1)
          {
            pr=i;
          }
          else
          {
            k=code.Substring(pr+1,i-(pr+1));
            pr=-1;
            if(CheckString(ref k))
              ll.Add(k);
          }
        }
      }
    }

    public static void GetEmails(string code,ref System.Collections.ArrayList ll)
    {
      string k;
      int i=0;
      int pr=-1;

      for(;i<code.Length;i++)
      {
        if(code[i]=='"')
        {
          if(pr==-1)
          {
            pr=i;
          }
          else
          {
            k=code.Substring(pr+1,i-(pr+1)).Trim();
            pr=-1;
            if(k.StartsWith("mailto:"))
            {
              if(k.IndexOf('@')!=-1)
              {
                string l=k.Substring(7,k.Length-7);

                if(l.IndexOfAny(new char[]{' ',',','\'',';','&',')','(','=',':','#'})==-1)
                {
                  if(l.IndexOf('?')!=-1)
                  {
                    l=l.Substring(0,l.IndexOf('?'));
                  }
                  // A leading or trailing encoded space "%20" is stripped.
                  if(l.StartsWith("%20"))
                    l=l.Remove(0,3);
                  if(l.EndsWith("%20"))
                    l=l.Remove(l.Length-3,3);
                  ll.Add(l.Trim());
                }
              }
            }
            else
            {
              // falls nicht in "" gesetzt: versuchen, Email zu retten
              if(k.IndexOf("http://")==-1)
              if(k.IndexOf("www")==-1)
              if(k.IndexOfAny(new char[]{' ',',','/','\'',';','&',')','(','=',':','#'})==-1)
              if(k.IndexOf('@')!=-1)
              if(k.IndexOf('.')!=-1)
              {
                if(k.IndexOf('?')!=-1)
                {
                  k=k.Substring(0,k.IndexOf('?'));
                }
                if(k.StartsWith("%20"))
                  k=k.Remove(0,3);
                if(k.EndsWith("%20"))
                  k=k.Remove(k.Length-3,3);

            if(k.IndexOf('.')==k.LastIndexOf('.'))
              {
                  for(int l=0;l<HTML.Length;l++)
                  {
                    if(k.EndsWith(HTML[l]))
                      ll.Add(k.Trim());
                  }
              }
                }
            }
          }
        }
      }
    }
    /// <summary>
    /// parst html-code; bereit an dessen Stelle wellformed xml und speichert alle gefundenen "Email-Faschtaschen"
    /// in ll; wenn das nicht funciona, dann werden neue versuche unternommen;
    /// </summary>
    public static bool GetWellFormedHTML(string htmlcode,ref System.Collections.ArrayList ll,params string[] xpath)
    {
      string s;
      StringWriter sw=null;
      Sgml.SgmlReader sReader=null;
      XmlTextWriter xmlWriter=null;

      try
      {
        sReader = new Sgml.SgmlReader();
        sReader.DocType = "HTML";
        // SgmlReader needs the HTML doctype to apply HTML rules such as optional end tags and
        // empty elements, so that loose markup comes out as nested XML.
        sReader.InputStream = new StringReader(htmlcode);
        sw=new StringWriter();
        xmlWriter = new XmlTextWriter(sw);
        xmlWriter.Formatting = Formatting.Indented;

        sReader.Read();
        while (!sReader.EOF)
        {
          // Whitespace and DOCTYPE nodes are dropped so the output holds only elements, text and
          // the like, without a DTD reference. WriteNode moves on to the next node by itself.
          if ((sReader.NodeType != XmlNodeType.Whitespace) && (sReader.NodeType != XmlNodeType.DocumentType))
          {
            xmlWriter.WriteNode(sReader, true);
          }
          else
            sReader.Read();
        }
        // With no XPath queries nothing is collected and the result is false, even though the
        // conversion finished.
        if(xpath.Length==0)
          return false;

        s=sw.ToString();

        // If the converted text still does not parse, quoted strings are pulled from it instead of
        // running the queries.
        if(!IsXMLok(s))
        {
          GetStrings(s,ref ll);
        }

        else
          for(int i=0;i<xpath.Length;i++)
          {
            StringReader sr=new StringReader(s);
            // Each query reparses the text from a fresh reader.
            XPathDocument document = new XPathDocument(sr);
            XPathNavigator navigator = document.CreateNavigator();
            XPathNodeIterator iterator = navigator.Select(xpath[i]);
            while(iterator.MoveNext())
            {
              string l=iterator.Current.Value;
              if(CheckString(ref l))
                ll.Add(l);
            }
          }

        return true;
      }
      catch
      {
        xmlWriter.Close();
        sReader.Close();
        sw.Close();
        // On any failure the raw HTML is scanned for quoted strings instead, and the call still
        // reports true.
        GetStrings(htmlcode,ref ll);
        return true;
      }
    }
  }
}
