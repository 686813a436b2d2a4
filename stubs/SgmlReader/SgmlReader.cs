// Stand-in for the SgmlReader library (Sgml.SgmlReader), which no registry here serves.
// It has only what MyHTML uses: DocType, InputStream and the XmlReader members. The HTML is
// parsed by HtmlAgilityPack and written out as XML under one root element "html"; that XML is
// read back by a plain XmlReader, to which every XmlReader member hands on.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using HtmlAgilityPack;

namespace Sgml
{
    public class SgmlReader : XmlReader
    {
        private XmlReader reader;

        /// <summary>
        /// DocType is stored but never read in this stub. The real SgmlReader uses a DocType of
        /// HTML to load its built-in HTML DTD, which decides how unclosed tags are closed.
        /// </summary>
        public string DocType { get; set; }

        public TextReader InputStream { get; set; }

        private XmlReader Reader
        {
            get
            {
                if (reader == null)
                {
                    HtmlDocument document = new HtmlDocument();
                    document.Load(InputStream);
                    StringWriter xml = new StringWriter();
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;
                    using (XmlWriter writer = XmlWriter.Create(xml, settings))
                    {
                        HtmlNode html = document.DocumentNode.Element("html");
                        if (html != null)
                        {
                            WriteHtmlNode(writer, html);
                        }
                        else
                        {
                            writer.WriteStartElement("html");
                            foreach (HtmlNode node in document.DocumentNode.ChildNodes)
                            {
                                WriteHtmlNode(writer, node);
                            }
                            writer.WriteEndElement();
                        }
                    }
                    reader = XmlReader.Create(new StringReader(xml.ToString()));
                }
                return reader;
            }
        }

        private static void WriteHtmlNode(XmlWriter writer, HtmlNode node)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                writer.WriteString(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text));
            }
            else if (node.NodeType == HtmlNodeType.Element)
            {
                writer.WriteStartElement(XmlConvert.EncodeLocalName(node.Name));
                HashSet<string> written = new HashSet<string>();
                foreach (HtmlAttribute attribute in node.Attributes)
                {
                    string name = XmlConvert.EncodeLocalName(attribute.Name);
                    if (written.Add(name))
                    {
                        writer.WriteAttributeString(name, HtmlEntity.DeEntitize(attribute.Value));
                    }
                }
                foreach (HtmlNode child in node.ChildNodes)
                {
                    WriteHtmlNode(writer, child);
                }
                writer.WriteEndElement();
            }
        }

        public override bool Read() { return Reader.Read(); }
        public override int AttributeCount { get { return Reader.AttributeCount; } }
        public override string BaseURI { get { return Reader.BaseURI; } }
        public override int Depth { get { return Reader.Depth; } }
        public override bool EOF { get { return Reader.EOF; } }
        public override bool IsEmptyElement { get { return Reader.IsEmptyElement; } }
        public override string LocalName { get { return Reader.LocalName; } }
        public override string Name { get { return Reader.Name; } }
        public override string NamespaceURI { get { return Reader.NamespaceURI; } }
        public override XmlNameTable NameTable { get { return Reader.NameTable; } }
        public override XmlNodeType NodeType { get { return Reader.NodeType; } }
        public override string Prefix { get { return Reader.Prefix; } }
        public override ReadState ReadState { get { return Reader.ReadState; } }
        public override string Value { get { return Reader.Value; } }
        public override string GetAttribute(int i) { return Reader.GetAttribute(i); }
        public override string GetAttribute(string name) { return Reader.GetAttribute(name); }
        public override string GetAttribute(string name, string namespaceURI) { return Reader.GetAttribute(name, namespaceURI); }
        public override string LookupNamespace(string prefix) { return Reader.LookupNamespace(prefix); }
        public override bool MoveToAttribute(string name) { return Reader.MoveToAttribute(name); }
        public override bool MoveToAttribute(string name, string ns) { return Reader.MoveToAttribute(name, ns); }
        public override bool MoveToElement() { return Reader.MoveToElement(); }
        public override bool MoveToFirstAttribute() { return Reader.MoveToFirstAttribute(); }
        public override bool MoveToNextAttribute() { return Reader.MoveToNextAttribute(); }
        public override bool ReadAttributeValue() { return Reader.ReadAttributeValue(); }
        public override void ResolveEntity() { Reader.ResolveEntity(); }
        public override void Close() { Reader.Close(); }
    }
}
