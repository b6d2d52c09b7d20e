/*
 * Loads default stroke and fill values from a DefaultStyles element in the XML app settings,
 * creating that element and any missing child with a built-in default, then builds a StyleClass
 * from the stored text. Each getter reads from that StyleClass. Each setter writes the new value's
 * text form into its XML child and adds the value to the style, so the two stay in step. The
 * private constructor must finish first, since InitStyle parses the elements it fills in.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Apex.CF.Replacements;
using Apex.SceneGraph;
using Type = System.Type;

namespace Apex.AppSettings
{
	public class DefaultStyle
	{
		protected XmlElement m_rootStylesElement ;
		protected XmlElement m_StrokeColorElement ;
		protected XmlElement m_StrokeWidthElement ;
		protected XmlElement m_StrokePatternElement ;
		protected XmlElement m_FillColorElement ;
		protected XmlElement m_FillOpacityElement ;
		/// <summary>
		/// Holds the parsed values returned by Style and the getters; InitStyle fills it once, and
		/// each setter updates it.
		/// </summary>
		StyleClass m_style = new StyleClass ("DefaultStyle");
		Type KnownColorType = typeof(KnownColor);
		Type KnownPatternType = typeof(KnownLinePattern);
		
		protected readonly XMLAppSettings StyleSettings;
		protected readonly string m_name;
		
		public DefaultStyle(string ObjectStyleName):this ()
		{
			m_name=ObjectStyleName;
		}
		
		/// <summary>
		/// The root element must be set before any InitElement call, because InitElement looks up
		/// and appends children under it.
		/// </summary>
		DefaultStyle ()
		{
			StyleSettings = new XMLAppSettings ();
			
			m_rootStylesElement = StyleSettings.GetXmlNode ("DefaultStyles") as XmlElement;
			if (m_rootStylesElement==null) {
				StyleSettings.AppendComment("Default Style attributes");
				m_rootStylesElement = StyleSettings.AppendElement ("DefaultStyles");
			}
			m_StrokeColorElement = InitElement("StrokeColor", KnownColor.Black.ToString());
			m_StrokeWidthElement = InitElement("StrokeWidth", "0");
			m_StrokePatternElement = InitElement("StrokePattern", KnownLinePattern.Solid.ToString());
			m_FillColorElement = InitElement("FillColor", KnownColor.Transparent.ToString());
			m_FillOpacityElement = InitElement("FillOpacity", "255");
			
			InitStyle();
		}
		
		protected void InitStyle()
		{
			string strokeText = m_StrokeColorElement.InnerText;
			m_style.Add(new StrokeColor(strokeText.StartsWith("#")?FromArgbText(strokeText):CF.Replacements.Drawing.Color.FromName(strokeText)));
			
			// A stored width of "0" stands for a hairline, and the StrokeWidth setter writes "0"
			// for hairlines, so the round trip holds. float.Parse throws on non-numeric text.
			float width = float.Parse(m_StrokeWidthElement.InnerText);
			if (width==0)
				m_style.Add(StrokeWidth.Hairline);
			else
				m_style.Add(new StrokeWidth(width));
			
			m_style.Add(StrokePattern.Item((KnownLinePattern)CF.Replacements.Enum.Parse(KnownPatternType,m_StrokePatternElement.InnerText)));
			
			// Fill colour is stored as a KnownColor name, or as ARGB text when it has none.
			// "Transparent" maps to FillColor.None, matching the setter, which writes Transparent
			// when IsNone is true.
			string fillText = m_FillColorElement.InnerText;
			if (fillText.StartsWith("#"))
				m_style.Add(new FillColor(FromArgbText(fillText)));
			else {
				KnownColor fillColor = (KnownColor) CF.Replacements.Enum.Parse(KnownColorType, fillText);
				if (fillColor == KnownColor.Transparent)
					m_style.Add(FillColor.None);
				else
					m_style.Add(new FillColor(fillColor));
			}
			
			// byte.Parse accepts only 0 to 255, so any other stored opacity throws here.
			m_style.Add(new FillOpacity(byte.Parse(m_FillOpacityElement.InnerText)));
		}
		
		/// <summary>
		/// The text a colour is stored as: the name of its KnownColor, or "#" and its ARGB value
		/// in hex when no KnownColor has that value.
		/// </summary>
		static string ColorText(Color color)
		{
			KnownColor known = new CF.Replacements.Drawing.Color(color).ToKnownColor();
			return known==0?"#" + color.ToArgb().ToString("X8"):known.ToString();
		}
		
		/// <summary>
		/// Reads back the "#" ARGB text that ColorText writes.
		/// </summary>
		static Color FromArgbText(string text)
		{
			return Color.FromArgb(int.Parse(text.Substring(1), NumberStyles.HexNumber));
		}
		
		/// <summary>
		/// Returns the existing child with this name, leaving its text untouched, or appends a new
		/// child holding DefaultElementValue.
		/// </summary>
		protected XmlElement InitElement(string ElementName, string DefaultElementValue)
		{
			XmlElement elem = m_rootStylesElement[ElementName] as XmlElement;
			if (elem==null) {
				elem = StyleSettings.AddElementTo(m_rootStylesElement, ElementName, DefaultElementValue);
			}
			return elem;
		}
		
		public StyleClass Style
		{
			get { return m_style; }
		}
		
		public StrokeColor StrokeColor {
			get { return m_style[typeof(StrokeColor)] as StrokeColor; }
			set { 
				if (m_StrokeColorElement==null)
					m_StrokeColorElement=InitElement("StrokeColor", new CF.Replacements.Drawing.Color(StrokeColor.Value).ToKnownColor().ToString());
				// The colour is stored as the name of its KnownColor, which InitStyle reads back
				// through Color.FromName, or as ARGB text when it has none.
				m_StrokeColorElement.InnerText = ColorText(value.Value);
				m_style.Add(value);
			}
		}
		
		public StrokeWidth StrokeWidth {
			get { return m_style[typeof(StrokeWidth)] as StrokeWidth; }
			set {
				if (m_StrokeWidthElement==null)
					m_StrokeWidthElement=InitElement("StrokeWidth", StrokeWidth.Value.ToString());
				// Hairlines are written as "0" so that InitStyle rebuilds them as
				// StrokeWidth.Hairline.
				m_StrokeWidthElement.InnerText = value.IsHairline?"0":value.Value.ToString();
				m_style.Add(value);
			}
		}
		
		public StrokePattern StrokePattern {
			get { return m_style[typeof(StrokePattern)] as StrokePattern; }
			set {
				if (m_StrokePatternElement==null)
					m_StrokePatternElement=InitElement("StrokePattern", StrokePattern.Name);
				m_StrokePatternElement.InnerText = value.Name;
				m_style.Add(value);
			}
		}
		
		public FillColor FillColor {
			get { return m_style[typeof(FillColor)] as FillColor; }
			set {
				if (m_FillColorElement==null)
					m_FillColorElement=InitElement("FillColor", FillColor.Value.ToString());
				// A fill that IsNone is stored as Transparent. Any other fill is stored as its
				// KnownColor name, or as ARGB text when it has none.
				m_FillColorElement.InnerText = value.IsNone?KnownColor.Transparent.ToString():ColorText(value.Value);
				m_style.Add(value);
			}
		}
		
		public FillOpacity FillOpacity {
			get { return m_style[typeof(FillOpacity)] as FillOpacity; }
			set {
				if (m_FillOpacityElement==null)
					m_FillOpacityElement=InitElement("FillOpacity", FillOpacity.Value.ToString());
				m_FillOpacityElement.InnerText = value.Value.ToString();
				m_style.Add(value);
			}
		}
		
		public string Name {
			get { return m_name; }
		}
	}
}
