using System;
using System.Xml;

namespace Apex.AppSettings
{
	/// <summary>
	/// The settings and values for the tables used.
	/// </summary>
	public class Tables
	{
        private XMLAppSettings m_tablesSettings;
        private XmlElement m_areaCodesElement;
        private XmlElement m_symbolsElement;

		///<summary>
		///Constructor
		///</summary>
		public Tables()
		{
			m_tablesSettings = new XMLAppSettings();
			XmlElement tablesElement;
			tablesElement = m_tablesSettings.GetXmlNode("Tables") as XmlElement;
			if(tablesElement==null)
			{
				m_tablesSettings.AppendComment("Various tables used");
				tablesElement = m_tablesSettings.AppendElement("Tables");
			}
			
			if(tablesElement["AreaCodes"] == null)
            {
                m_areaCodesElement = m_tablesSettings.AddElementTo(tablesElement, "AreaCodes");
            }
            else
            {
                m_areaCodesElement = tablesElement["AreaCodes"];
            }

            if (tablesElement["Symbols"] == null)
            {
                m_symbolsElement = m_tablesSettings.AddElementTo(tablesElement, "Symbols");
            }
            else
            {
                m_symbolsElement = tablesElement["Symbols"];
            }
        }

        private XmlAttribute GetSourceAtt(XmlElement element)
        {
            if (element.HasAttribute("Source"))
            {
                return element.GetAttributeNode("Source");
            }
            else
            {
                throw new MissingAppsettingDataException("Source Attribute not found for " + element.Name);
            }
        }

        /// <summary>
        /// Gets the m_area codes settings element.
        /// </summary>
        /// <value>The m_area codes settings element.</value>
        public XmlElement AreaCodeTableElement
        {
            get { return m_areaCodesElement; }
        }

		///<summary>
		/// The Source attribute for the area codes table reference.
		///</summary>
		public string AreaCodeTableSource
		{		
			get{		 
                return GetSourceAtt(m_areaCodesElement).Value;
			}	
			set
			{
                if (m_areaCodesElement.HasAttribute("Source"))
                {
                    m_areaCodesElement.GetAttributeNode("Source").Value = value;
                }
                else
                {
                    m_tablesSettings.AddAttributeTo(m_areaCodesElement, "Source", value );
                }
			}
		}

        ///<summary>
        /// The Source attribute for the symbol table reference.
        ///</summary>
		public string SymbolTableSource
		{		
			get{		 
                return GetSourceAtt(m_symbolsElement).Value;
			}	
			set
			{
                if (m_symbolsElement.HasAttribute("Source"))
                {
                    m_symbolsElement.GetAttributeNode("Source").Value = value;
                }
                else
                {
                    m_tablesSettings.AddAttributeTo(m_symbolsElement, "Source", value );
                }
			}
		}
		
	}

    public class MissingAppsettingDataException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingAppsettingDataException"/> class.
        /// </summary>
        public MissingAppsettingDataException():base(){}
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingAppsettingDataException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public MissingAppsettingDataException(string message):base(message){}
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingAppsettingDataException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public MissingAppsettingDataException(string message, Exception inner) : base(message, inner) { }

    }
}
