// Stand-in for GotDotNet.XInclude (the XInclude reader of the GotDotNet XML tools), which no
// package registry serves. It reads the file into a document, replaces each xi:include element
// (href relative to the including file, parse="xml" or "text", xi:fallback when the target fails)
// with what it points to, drops insignificant whitespace and then reads that document.
using System;
using System.IO;
using System.Xml;

namespace GotDotNet.XInclude
{
	public class XIncludingReader : XmlReader
	{
		public const string XIncludeNamespace = "http://www.w3.org/2001/XInclude";

		private readonly XmlNodeReader m_reader;

		public XIncludingReader(string path)
		{
			m_reader = new XmlNodeReader(Load(Path.GetFullPath(path)));
		}

		private static XmlDocument Load(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = false;
			doc.XmlResolver = null;
			doc.Load(path);
			// A file that includes itself, directly or not, recurses until the stack overflows;
			// GotDotNet.XInclude reports circular inclusion instead.
			Expand(doc, Path.GetDirectoryName(path));
			return doc;
		}

		private static void Expand(XmlDocument doc, string dir)
		{
			XmlNodeList includes = doc.GetElementsByTagName("include", XIncludeNamespace);
			for (int i = includes.Count - 1; i >= 0; i--)
			{
				XmlElement inc = (XmlElement)includes[i];
				XmlNode parent = inc.ParentNode;
				try
				{
					// The xpointer and encoding attributes are ignored, so the whole target is
					// read; GotDotNet.XInclude honours both.
					string href = Path.Combine(dir, inc.GetAttribute("href"));
					if (inc.GetAttribute("parse") == "text")
						parent.InsertBefore(doc.CreateTextNode(File.ReadAllText(href)), inc);
					else
						parent.InsertBefore(doc.ImportNode(Load(href).DocumentElement, true), inc);
				}
				catch (Exception)
				{
					XmlNode fallback = null;
					foreach (XmlNode n in inc.ChildNodes)
						if (n.LocalName == "fallback" && n.NamespaceURI == XIncludeNamespace)
							fallback = n;
					if (fallback == null)
						throw;
					while (fallback.FirstChild != null)
						parent.InsertBefore(fallback.FirstChild, inc);
				}
				parent.RemoveChild(inc);
			}
		}

		public override int AttributeCount { get { return m_reader.AttributeCount; } }
		public override string BaseURI { get { return m_reader.BaseURI; } }
		public override int Depth { get { return m_reader.Depth; } }
		public override bool EOF { get { return m_reader.EOF; } }
		public override bool IsEmptyElement { get { return m_reader.IsEmptyElement; } }
		public override string LocalName { get { return m_reader.LocalName; } }
		public override string NamespaceURI { get { return m_reader.NamespaceURI; } }
		public override XmlNameTable NameTable { get { return m_reader.NameTable; } }
		public override XmlNodeType NodeType { get { return m_reader.NodeType; } }
		public override string Prefix { get { return m_reader.Prefix; } }
		public override ReadState ReadState { get { return m_reader.ReadState; } }
		public override string Value { get { return m_reader.Value; } }
		public override string GetAttribute(int i) { return m_reader.GetAttribute(i); }
		public override string GetAttribute(string name) { return m_reader.GetAttribute(name); }
		public override string GetAttribute(string name, string ns) { return m_reader.GetAttribute(name, ns); }
		public override string LookupNamespace(string prefix) { return m_reader.LookupNamespace(prefix); }
		public override bool MoveToAttribute(string name) { return m_reader.MoveToAttribute(name); }
		public override bool MoveToAttribute(string name, string ns) { return m_reader.MoveToAttribute(name, ns); }
		public override bool MoveToElement() { return m_reader.MoveToElement(); }
		public override bool MoveToFirstAttribute() { return m_reader.MoveToFirstAttribute(); }
		public override bool MoveToNextAttribute() { return m_reader.MoveToNextAttribute(); }
		public override bool Read() { return m_reader.Read(); }
		public override bool ReadAttributeValue() { return m_reader.ReadAttributeValue(); }
		public override void ResolveEntity() { m_reader.ResolveEntity(); }
		public override void Close() { m_reader.Close(); }
	}
}
