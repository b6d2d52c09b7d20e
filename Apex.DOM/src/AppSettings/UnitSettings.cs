/*
 * Manages the Units element of the application settings XML. It holds a Default attribute naming a
 * LinearUnits member, created as Feet when absent, and one child element per unit listing its
 * valid suffixes. GetSuffixList builds a Suffixes collection for a unit on first request and
 * caches it, so later calls return the same object. When the unit has no element yet, it first
 * seeds the XML from this class's matching string array. Each Suffixes instance keeps its
 * in-memory list and its unit's Suffix child elements in step.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using TelleZo;

namespace Apex.AppSettings
{
	/// <summary>
	/// Handles settings regarding Units.
	/// </summary>
	public class UnitSettings
	{
		/// <summary>
		/// Valid suffixes denoting feet.
		/// </summary>
		string[] FeetSuffixes = new string[]{" ft"," FT"," ft."," FT.","'"};

        /// <summary>
        /// valid suffixes denoting Meters.
        /// </summary>
		string[] MetersSuffixes = new string[]{" m"," M"};

		/// <summary>
		/// Valid suffixes denoting inches.
		/// </summary>
		string[] InchesSuffixes = new string[]{ " in", " IN", " in.", " IN.", "\""};

		#region private attributes
		XMLAppSettings m_unitSettings;
		XmlElement m_unitElement;
		XmlAttribute m_defaultUnitAttribute;
		/// <summary>
		/// Suffixes collections already built, at most one per unit, searched before any XML is
		/// read.
		/// </summary>
		ArrayList m_suffixLists;
		#endregion

        /// <summary>
		/// Internal constructor.
		/// </summary>
		internal UnitSettings()
		{
			//local settings
			m_unitSettings = new XMLAppSettings();
			m_unitElement = m_unitSettings.GetXmlNode("Units") as XmlElement;
			if(m_unitElement==null)
			{
				m_unitSettings.AppendComment("Default Units for new geometries, and list of valid suffixes per unit.");
				m_unitElement = m_unitSettings.AppendElement("Units");
			}

			m_defaultUnitAttribute = m_unitSettings.GetAttributeNode(m_unitElement, "Default", LinearUnits.Feet.ToString());
			m_suffixLists = new ArrayList();
		}

        /// <summary>
        /// Gets the unit suffixes.
        /// </summary>
        /// <param name="ForUnit">For unit.</param>
        public Suffixes GetSuffixList(LinearUnits ForUnit )
        {
            XmlElement suffixs;
            string unitName;
            foreach (Suffixes suffixList in m_suffixLists)
            {
                if (suffixList.ForUnit == ForUnit)
                    return suffixList;
            }
            unitName = ForUnit.ToString();
            suffixs = m_unitElement[unitName];
            if (suffixs == null)
            {
                suffixs = m_unitSettings.AddElementTo(m_unitElement, unitName);
                
                // Seeding uses reflection on this class's fields: a field whose name starts with
                // the unit's name and ends in Suffixes, so Feet finds FeetSuffixes; the first
                // match is used, and a unit with no such field gets an empty element.
                FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance
                            | BindingFlags.Public | BindingFlags.NonPublic);

                
                foreach (FieldInfo fi in fields)
                {//members that start with the ForUnit that end in 'Suffixes'
                    if (fi.Name.StartsWith(unitName) && fi.Name.EndsWith("Suffixes"))
                    {
                        string[] allSuffixes = (string[])fi.GetValue(this);
                        foreach (string suffix in allSuffixes)
                        {
                            m_unitSettings.AddElementTo(suffixs, "Suffix", suffix);
                        }
                        break;
                    }
                }
            }
            XmlNodeReader reader = new XmlNodeReader(suffixs);
            Suffixes listOSuffixes = new Suffixes(ForUnit, m_unitSettings, suffixs);

            reader.MoveToContent();
            reader.ReadStartElement(unitName);
            // Each child element's text becomes one suffix, in document order; the child element
            // names are not checked.
            while (reader.IsStartElement())
            {
                reader.ReadStartElement();
                listOSuffixes.AddToCollectionOnly(reader.ReadString());
                reader.ReadEndElement();
            }
            reader.Close();
            m_suffixLists.Add(listOSuffixes);
            return listOSuffixes;
        }

		/// <summary>
		/// Gets or sets the m_default unit.
		/// </summary>
		/// <value>The m_default unit.</value>
		public  LinearUnits DefaultUnit 
		{
			// Enum.Parse throws when the stored value is not a LinearUnits member name; the setter
			// only overwrites the attribute and raises no event.
			get {return (LinearUnits)Enum.Parse(typeof(TelleZo.LinearUnits),m_defaultUnitAttribute.Value);}
			set { m_defaultUnitAttribute.Value = value.ToString();}
		}

		/// <summary>
		/// Class represents a list of valid suffixes.
		/// </summary>
		public class Suffixes : System.Collections.CollectionBase
		{
			XMLAppSettings m_unitSettings;
			XmlElement m_unitElement;
			LinearUnits m_forUnit;

			/// <summary>
			/// Constructor.
			/// </summary>
			internal Suffixes(LinearUnits forUnit, XMLAppSettings unitSettings, XmlElement unitElement)
			{
				m_unitSettings = unitSettings;
				m_unitElement = unitElement;
				m_forUnit = forUnit;
			}

			/// <summary>
			/// The unit these suffixes represent.
			/// </summary>
			public LinearUnits ForUnit
			{
				get{return m_forUnit;}
			}

			/// <summary>
			/// Adds to the list without touching the XML; used while loading from elements that
			/// already exist.
			/// </summary>
			internal int AddToCollectionOnly(string String)
			{
				return base.List.Add(String);
			}
		
			public int Add(string String)
			{
				// Appends a Suffix element first, then the list entry, so both hold the new value.
				m_unitSettings.AddElementTo(m_unitElement, "Suffix", String);
				return AddToCollectionOnly(String);
			}
		
			public void Remove(string String)
			{
				// A string absent from the list throws before the XML is touched; otherwise only
				// the first child whose text matches is removed, then the list entry.
				if (! List.Contains(String))
					throw new ApplicationException("String does not exist.");
				foreach (XmlNode suffixNode in m_unitElement.ChildNodes)
				{
					if (suffixNode.InnerText == String)
					{
						m_unitElement.RemoveChild(suffixNode);
						break;
					}
				}
				List.Remove(String);
			}
		
			public bool Contains(string String)
			{
				return List.Contains(String);
			}

			public string this[int index]
			{
				get { return (string)List[index]; }
			}

			protected override void OnClearComplete() 
			{
				base.OnClearComplete();
				// After Clear empties the list, removing all children of the unit element keeps
				// the XML matching the now-empty collection.
				m_unitElement.RemoveAll();
            }
		}
	}
}
