/*
 * Connects the area code table to the application settings. Load follows the AreaCodeTable
 * element's Source attribute to the table file, and throws MissingAppsettingDataException when
 * either the element or the attribute is absent. OpenFileDialog lets the user choose a file and
 * records its path in that attribute, creating the element or attribute when needed.
 */
namespace Apex.DOM {
	using System;
	using System.Xml;
	using Apex.Areas;
	using Apex.AppSettings;
	using Apex.CF.Replacements.Windows.Forms;

	public class AreaCodeTable {
		public static Apex.Areas.AreaCodeTable Load() {
			XMLAppSettings Doc = new Apex.AppSettings.XMLAppSettings();
			// The settings are read through XMLAppSettings rather than the application's in-memory
			// XmlDocument.
			XmlElement Element = Doc.GetXmlNode("AreaCodeTable") as XmlElement;
			if(Element == null)
				throw new MissingAppsettingDataException("AreaCodeTable Element not found in Appsettings.xml");
			System.Xml.XmlNodeReader Reader = new XmlNodeReader(Element);
			Reader.MoveToContent();
			if(!Reader.MoveToAttribute("Source"))
				throw new MissingAppsettingDataException("Source Attribute not found in AreaCodeTable Element");
			return Apex.Areas.AreaCodeTable.Load(Reader.Value);
		}
		public static string OpenFileDialog() {
			string filename;
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

			openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Filter = "Area Codes (*.xml; *.dat)|*.xml;*.dat";
			openFileDialog.ShowDialog();
			filename = openFileDialog.FileName;
			// An empty file name means the dialog was cancelled; the settings are then left alone
			// and the empty string is returned.
			if(filename != ""){
				XMLAppSettings Doc = new Apex.AppSettings.XMLAppSettings();
				XmlElement ElementAreaCodeTable = Doc.GetXmlNode("AreaCodeTable") as XmlElement;
				if(ElementAreaCodeTable == null)
					ElementAreaCodeTable = Doc.AppendElement("AreaCodeTable");
				if(!ElementAreaCodeTable.HasAttribute("Source"))
					Doc.AddAttributeTo(ElementAreaCodeTable, "Source", filename);
				else
					ElementAreaCodeTable.SetAttribute("Source", filename);
			}
			return filename;
		}
	}
	public class MissingAppsettingDataException : ApplicationException {
		public MissingAppsettingDataException() {}
		public MissingAppsettingDataException(string message) : base(message) {}
		public MissingAppsettingDataException(string message, Exception inner) : base(message, inner) {}
	}
}
