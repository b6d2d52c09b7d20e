/*
 * Reads and adds elements, attributes and comments in one XmlDocument, which is either the
 * application's settings document or one passed in. Every helper creates its nodes through that
 * same document, so they can be appended to its tree; nothing here saves it.
 */
namespace Apex.AppSettings {
	using System.Xml;
	using Apex.DOM;
	
	public class XMLAppSettings
	{
		private XmlDocument m_xmldoc;
		public XMLAppSettings(){ m_xmldoc = Application.theApp.AppSettingsXMLdocument; }
		public XMLAppSettings(XmlDocument XmlDoc){ m_xmldoc = XmlDoc; }

		public XmlNode GetXmlNode(string NodeName) {
			System.Xml.XmlNodeList list = m_xmldoc.GetElementsByTagName(NodeName);
			// Returns the first element with that tag anywhere in the document, or null when there
			// is none.
			return list[0];
		}
		/// <summary>
		/// Value is used only when the attribute is missing; an existing attribute is returned
		/// unchanged.
		/// </summary>
		public System.Xml.XmlAttribute GetAttributeNode(XmlElement Element, string AttributeName, string Value){
			if(Element.HasAttribute(AttributeName)){
				return Element.GetAttributeNode(AttributeName);
			}else{
				return AddAttributeTo(Element, AttributeName, Value);
			}
		}
		public XmlComment AppendComment(string TheComment){
			XmlComment Comment = m_xmldoc.CreateComment(TheComment);
			// FirstChild.NextSibling is the document's second top-level node, which is the root
			// element when the document starts with an XML declaration; the new node goes at its
			// end.
			m_xmldoc.FirstChild.NextSibling.AppendChild(Comment);
			return Comment;
		}
		public XmlElement AppendElement(string NodeName){
			XmlElement TheElement = m_xmldoc.CreateElement(NodeName);
			m_xmldoc.FirstChild.NextSibling.AppendChild(TheElement);
			return TheElement;
		}
		public XmlElement AddElementTo(XmlNode Node, string NodeName){ return AddElementTo(Node, NodeName, null); }
		public XmlElement AddElementTo(XmlNode Node, string NodeName, string Value){
			XmlElement TheElement = m_xmldoc.CreateElement(NodeName);
			if(Value != null){
				TheElement.InnerText = Value;
			}
			Node.AppendChild(TheElement);
			return TheElement;
		}
		public XmlAttribute AddAttributeTo(XmlElement Element, string AttributeName, string Value){
			XmlAttribute TheAttribute = m_xmldoc.CreateAttribute(AttributeName);
			TheAttribute.Value = Value;
			Element.SetAttributeNode(TheAttribute);
			return TheAttribute;
		}
		
	}
}
