// Stand-in for the MSXML COM interop (MSXML.DOMDocumentClass) that the station-setup export uses:
// a document loaded from a file, its parse error, and its transformation by a style sheet, handed on
// to System.Xml (XmlDocument, XslCompiledTransform).
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace MSXML
{
	public interface IXMLDOMNode
	{
		/// <summary>The node transformed by the style sheet (a loaded XSLT document), as text.</summary>
		string transformNode(IXMLDOMNode stylesheet);
	}

	/// <summary>Why a document could not be loaded; errorCode 0 when it was.</summary>
	public interface IXMLDOMParseError
	{
		int errorCode { get; }
		int filepos { get; }
		int line { get; }
		int linepos { get; }
		string reason { get; }
		string srcText { get; }
		string url { get; }
	}

	public interface IXMLDOMDocument : IXMLDOMNode
	{
		/// <summary>Loads the document from the file; false (with the parse error) when it can't be read.</summary>
		bool load(object xmlSource);

		IXMLDOMParseError parseError { get; }
	}

	public class DOMDocumentClass : IXMLDOMDocument, IXMLDOMParseError
	{
		private XmlDocument m_Document;
		private XmlException m_Error;

		public bool load(object xmlSource)
		{
			string path = Convert.ToString(xmlSource);
			m_Error = null;
			try
			{
				XmlDocument document = new XmlDocument();
				document.Load(path);
				m_Document = document;
				return true;
			}
			catch (XmlException e)
			{
				m_Error = e;
			}
			catch (IOException e)
			{
				m_Error = new XmlException(e.Message, e, 0, 0);
			}
			return false;
		}

		public IXMLDOMParseError parseError { get { return this; } }

		public int errorCode { get { return m_Error == null ? 0 : 1; } }
		public int filepos { get { return 0; } }
		public int line { get { return m_Error == null ? 0 : m_Error.LineNumber; } }
		public int linepos { get { return m_Error == null ? 0 : m_Error.LinePosition; } }
		public string reason { get { return m_Error == null ? string.Empty : m_Error.Message; } }
		public string srcText { get { return string.Empty; } }
		public string url { get { return m_Error == null ? string.Empty : m_Error.SourceUri ?? string.Empty; } }

		public string transformNode(IXMLDOMNode stylesheet)
		{
			XslCompiledTransform transform = new XslCompiledTransform();
			transform.Load(((DOMDocumentClass)stylesheet).m_Document);
			StringWriter text = new StringWriter();
			XmlWriterSettings settings = transform.OutputSettings.Clone();
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(text, settings))
				transform.Transform(m_Document, writer);
			return text.ToString();
		}
	}
}
