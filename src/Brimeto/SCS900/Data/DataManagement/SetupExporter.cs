/*
 * Builds an XML document from the current job data, saves it next to the target path with a .cgl
 * extension, and then applies the existing file `d` to it as an XSLT stylesheet through MSXML,
 * writing the result with a .cpl extension. `SaveXmlFile` drives the whole flow and reports
 * success as a bool. Nested `PointXmlWriter` assembles the tree through a chain of property
 * getters, each of which creates fresh elements on every access. The getters rely on the
 * `document` field that `Build` sets, so `Build` must run first. A temporary copy of the
 * stylesheet is made for the load and is removed on every exit path.
 */
using System;
using System.IO;
using System.Xml;

namespace Brimeto.SCS900.Data.DataManagement {
partial class SetupExporter {
	/// <summary>
	/// Returns true only after the .cpl output has been written. `c` supplies only the directory
	/// and base name, since both output paths replace its extension.
	/// </summary>
	public static bool SaveXmlFile(string c, string d) {
		string l = null;
		string s = null;
		XmlTextWriter t = null;
		StreamWriter z = null;

		// Checked before anything is created, so a missing stylesheet leaves no files behind.
		if ( !System.IO.File.Exists(d) ) {
			return false;
		}

		String i = null;
		try {
			// GetTempFileName already creates an empty file, so the overwrite flag on the
			// following Copy is required or the copy would throw.
			i = System.IO.Path.GetTempFileName();

			System.IO.File.Copy(d, i, true);

			// For example, `c` = "out\job.xml" gives "out\job.cgl" here and "out\job.cpl" for the
			// output.
			string xq = System.IO.Path.ChangeExtension(c, ".cgl");

			l = xq;

			s = System.IO.Path.ChangeExtension(c, ".cpl");

			// A null encoding makes XmlTextWriter write UTF-8, which matches the declaration that
			// `Build` adds.
			t = new XmlTextWriter(l, null);

			t.Formatting = System.Xml.Formatting.Indented;

			XmlDocument j = new PointXmlWriter().Build();

			XmlTextWriter xmlWriter = t;

			j.Save(xmlWriter);

			// Closing flushes and releases the .cgl file so that MSXML can open it at the load
			// below.
			t.Close();

			if ( !System.IO.File.Exists(l) ) {
				return false;
			}

			MSXML.IXMLDOMDocument xmldoc = new MSXML.DOMDocumentClass();
			object obj = new MSXML.DOMDocumentClass();

			if (xmldoc == null || obj == null) {
				return false;
			}

			// The generated .cgl file becomes the source document for the transform.
			if (!xmldoc.load(l)) {
				return false;
			}
			// The temp copy of `d` is loaded as the stylesheet. A parse failure or any other load
			// failure ends with false.
			if (!((MSXML.IXMLDOMDocument)obj).load(i)) {
				if(((MSXML.IXMLDOMDocument) obj).parseError.errorCode != 0) {
					String str = String.Format("Error code: {0}" + Environment.NewLine + "Error byte pos: {1}" + Environment.NewLine +"Error line number: {2}" + Environment.NewLine + "Line position: {3}" + Environment.NewLine + "Reason: {4}" + Environment.NewLine + "Source: {5}" + Environment.NewLine + "URI: {6}",
						((MSXML.IXMLDOMDocument)obj).parseError.errorCode,
						((MSXML.IXMLDOMDocument)obj).parseError.filepos,
						((MSXML.IXMLDOMDocument)obj).parseError.line,
						((MSXML.IXMLDOMDocument)obj).parseError.linepos,
						((MSXML.IXMLDOMDocument)obj).parseError.reason,
						((MSXML.IXMLDOMDocument)obj).parseError.srcText,
						((MSXML.IXMLDOMDocument)obj).parseError.url);
					
				}
				return false;
			}

			// transformNode applies the stylesheet in `obj` to the generated document and returns
			// the result as a string.
			String xmlOutput = xmldoc.transformNode((MSXML.IXMLDOMNode)obj);

			z = File.CreateText(s);
			z.Write(xmlOutput);
			z.Close();
		} catch (OutOfMemoryException ) {
			throw;
		} catch (System.Exception) {
			return false;
		} finally {
			// This runs after every return inside the try block, so the temp copy is deleted on
			// early exits too.
			if (i != null && System.IO.File.Exists(i)) {
				File.Delete(i); 
			}
		}

		return true;
	}
	private partial class PointXmlWriter {
		private const string JobNameKey = "jobName";
		private const string VersionKey = "version";
		private const string ProductKey = "product";
		private const string ProductVersionKey = "productVersion";
		private const string ProductDbVersionKey = "productDBVersion";
		private const string IdKey = "ID";
		private const string TimeStampKey = "TimeStamp";
		private const string JobFileKey = "JOBFile";
		private const string FieldBookKey = "FieldBook";
		private const string ReductionsKey = "Reductions";
		private const string EnvironmentKey = "Environment";

		XmlDocument document;

		XmlNode ActiveNode;

		int Sequence;

		System.Collections.ArrayList ReductionList;

		System.Collections.ArrayList FieldBookList;

		UInt64 ReductionTotal;

		UInt64 FieldBookTotal;

		UInt64 JobFileCount;

		UInt64 EnvironmentCount;

		/// <summary>
		/// Each call replaces `document` and clears NodeCache, so repeated calls on one instance do
		/// not carry nodes over from an earlier build.
		/// </summary>
		public XmlDocument Build() {
			XmlNode c = null;

			document = new XmlDocument();
			NodeCache.Clear();
			c = document.CreateXmlDeclaration("1.0", "utf-8", null);


			document.AppendChild(c);
			// Reading RootNode builds the entire element tree at this moment.
			document.AppendChild(RootNode);

			return document;
		}

		private XmlNode AddNodeWithId(XmlNode c) {
			XmlNode d = c;

			// The post-increment gives the node the current NextId value and then advances the
			// counter, so consecutive calls get consecutive ids.
			return AddIdAttribute(d, NextId++);
		}

		private XmlNode AddIdAttribute(XmlNode c, UInt64 d) {
			XmlAttribute xa = document.CreateAttribute("id");
			xa.Value = d.ToString(StringXorCodec.ApplyXor("", 62645));
			c.Attributes.Append(xa);
			// Every node that receives an id also receives its own TimeStamp attribute.
			AddTimeStamp(c);
			return c;
		}

		private String FormatId(UInt64 c) {
			return c.ToString(StringXorCodec.ApplyXor("", 62645));
		}

		private void AddTimeStamp(XmlNode c) {
			XmlAttribute d;
			d = document.CreateAttribute("TimeStamp");
			// The pattern gives a four-digit year, then month and day joined together, then
			// 24-hour time. It is read separately for each node, so stamps within one build can
			// differ.
			d.Value = System.DateTime.Now.ToString("yyyy.MMdd-HH.mm.ss");
			c.Attributes.Append(d);
		}


		private void AddAttribute(XmlNode c, string d, string i) {
			XmlAttribute l;

			l = document.CreateAttribute(d);
			l.Value = i;
			c.Attributes.Append(l);
		}

		/// <summary>
		/// Each read creates a new root element and also replaces ActiveNode as a side effect.
		/// </summary>
		private XmlNode RootNode {
			get {
				XmlNode c;
				c = document.CreateElement("nspJobNotes");
				AddAttribute(c, "selectedWorkOrderName", Brimeto.SCS900.Framework.WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.StringValue);
				AddAttribute(c, "ObjectType", "");
				AddAttribute(c, "product", "Survey Pro");
				AddAttribute(c, "TimeStamp", System.DateTime.Now.ToString("yyyy.MMdd-HH.mm.ss"));
				AddAttribute(c, "databaseVersionNumber", Brimeto.SCS900.Data.DataManagement.GCDocumentManager.Instance.Application.ProgramVersion.ToString());
				AddAttribute(c, "version", "");
				ActiveNode = document.CreateElement(StringXorCodec.ApplyXor("", 60859));
				// The append order fixes the child order in the output: setups, then MAIN, then
				// pointList.
				c.AppendChild(SetupsNode);
				c.AppendChild(ReductionsNode);
				c.AppendChild(HeaderNode);

				return c;
			}
		}
		private XmlNode HeaderNode {
			get {
				XmlNode nd = document.CreateElement("pointList");
				// The order of these children decides their order inside pointList.
				nd.AppendChild(ReductionNode);
				nd.AppendChild(FieldBookNode);
				nd.AppendChild(EnvironmentNode);
				nd.AppendChild(SettingsNode);
				return nd;
			}
		}

		private XmlNode ProductNode {
			get {
				XmlElement xe = document.CreateElement("rcMap");
				xe.AppendChild(CreateTextElement("key", "1.01"));
				return xe;
			}
		}

		private XmlNode ProductVersionNode {
			get {
				XmlElement xe = document.CreateElement("rcMapBC");
				xe.AppendChild(CreateTextElement("key", "1.01"));
				return xe;
			}
		}

		private XmlNode ProductDbVersionNode {
			get {
				XmlElement xe = document.CreateElement("codeMap");
				xe.AppendChild(CreateTextElement("key", "1.01"));
				return xe;
			}
		}

		private XmlNode IdentityNode {
			get {
				XmlNode node;
				XmlNode node2;

				node = document.CreateElement("suffixMap1");
				node2 = document.CreateElement("sufValues1");
				// These are three child elements with empty text, placed under sufValues1.
				node2.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 57944), ""));
				node2.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58634), ""));
				node2.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58098), ""));
				node.AppendChild(node2);

				node.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 57741)));
				return node;
			}
		}

		private XmlNode FieldBookNode {
			get {
				XmlNode node;
				XmlNode node2;

				// dbData receives empty placeholder elements first and then the generated
				// subtrees, in the order appended.
				node = document.CreateElement("dbData");
				node.AppendChild(document.CreateElement("dbVersion"));
				node.AppendChild(document.CreateElement("versionNumber"));
				node.AppendChild(document.CreateElement("camMap"));

				node2 = document.CreateElement("mapInfo");
				node2.AppendChild(document.CreateElement("rfMap"));
				node2.AppendChild(document.CreateElement("dpgMap"));
				node.AppendChild(node2);

				node.AppendChild(ScaleFactorNode);
				node.AppendChild(SurveyUnitsNode);
				node.AppendChild(ProductDbVersionNode);
				node.AppendChild(ProductNode);
				node.AppendChild(ProductVersionNode);
				node.AppendChild(IdentityNode);
				return node;
			}
		}
		private XmlNode EnvironmentNode {
			get {
				XmlElement node = document.CreateElement("point");
				node.AppendChild(FormatNode);
				return node;
			}
		}
		private XmlNode SettingsNode {
			get {
				XmlNode node = document.CreateElement("unmeasDelta");
				node.AppendChild(document.CreateElement("versionNumber"));
				node.AppendChild(document.CreateElement("vDelta"));
				return node;
			}
		}
		/// <summary>
		/// Every getter called here builds a new subtree, so reading ReductionNode twice gives two
		/// independent copies.
		/// </summary>
		private XmlNode ReductionNode {
			get {
				XmlNode node = document.CreateElement("deltaMap");
				node.AppendChild(EnvironmentNode2);
				node.AppendChild(StationNode);
				node.AppendChild(EmptyNode);
				node.AppendChild(ValueNode);
				node.AppendChild(CoordinateOrderNode);
				node.AppendChild(TemperatureUnitNode);
				node.AppendChild(PressureUnitNode);
				node.AppendChild(ContainerNode);
				node.AppendChild(TerminatorNode);
				node.AppendChild(StationFormatNode);
				return node;
			}
		}
		private XmlNode ReductionsNode {
			get {
				XmlElement xe = document.CreateElement("MAIN");
				AddAttribute(xe, "unitsLinear", "");

				XmlNode xn;
				// Only the non-null values currently held in NodeCache are appended. If the cache
				// is empty, MAIN is written with only its unitsLinear attribute.
				foreach (XmlNode node in NodeCache.Values) {
					xn = node;
					if (xn != null) {
						xe.AppendChild(xn);
					}
				}
				return xe;
			}
		}
	}
}
}
