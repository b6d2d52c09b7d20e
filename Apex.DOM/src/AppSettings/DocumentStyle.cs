/*
 * Resolves drawing styles from a tree of XML style settings, and reads and writes the
 * dimension-label settings stored under a Dimensions element. Each style constructor walks down
 * from an inherited root element (Document, then LayerStyles, then the style's name), creating any
 * missing level, and copies whichever stroke and fill elements that level defines into inherited
 * fields. The order matters: elements are gathered, InitStyle runs, then FinalStyleElements keeps
 * only the elements the final level defines. DefaultStyles caches one style per name and builds
 * missing ones by reflection. Each dimension behaviour holds live XmlAttribute references, so its
 * properties parse or write the XML text on every access.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Xml;

using Apex.CF;
using Apex.DOM;
using Apex.SceneGraph;

namespace Apex.AppSettings
{
	/// <summary>
	/// Style whose root is the Document element, so its stroke and fill elements sit one level
	/// below the root it inherits.
	/// </summary>
	public class DocumentStyle : DefaultStyle
	{
		/// <summary>
		/// Elements found directly under this class's own root; null when that level does not
		/// define them.
		/// </summary>
		protected XmlElement m_localStrokeColorElement;
		protected XmlElement m_localStrokeWidthElement;
		protected XmlElement m_localStrokePatternElement;
		protected XmlElement m_localFillColorElement;
		protected XmlElement m_localFillOpacityElement;
		/// <summary>
		/// With callFinal false the inherited fields keep the Document-level elements, so a
		/// subclass can descend further and overlay them before finalising.
		/// </summary>
		internal DocumentStyle( string ObjectStyleName, bool callFinal) : base(ObjectStyleName)
		{
			this.ctorCommon();

			//Complete the sub-classes.
			if(callFinal)
			{
				this.FinalStyleElements();
			}
		}

		public DocumentStyle( string ObjectStyleName) : base(ObjectStyleName)
		{
			this.ctorCommon();
			this.FinalStyleElements();
		}

		/// <summary>
		/// The Document element is located or created before any elements are read, so
		/// InitStyleElements and InitStyle see Document-level settings.
		/// </summary>
		private void ctorCommon()
		{
			m_rootStylesElement = SetrootStylesElement("Document");
			this.InitStyleElements();
			this.InitStyle();
		}

		/// <summary>
		/// Looks up a child of the current root, not of a fixed node, so successive calls descend
		/// one level each time.
		/// </summary>
		protected  XmlElement SetrootStylesElement(string rootName)
		{
			XmlElement e = m_rootStylesElement[rootName];
			if(e == null)
			{
				e = StyleSettings.AddElementTo(m_rootStylesElement, rootName, null);
			}
			return e;
		}

		/// <summary>
		/// Only elements present at this level replace the inherited fields; absent ones leave
		/// whatever an earlier level loaded, for example a Document StrokeColor stays while a layer
		/// without one is being read.
		/// </summary>
		protected void InitStyleElements()
		{
			//Init only on defined elements.
			if((m_localStrokeColorElement = m_rootStylesElement["StrokeColor"])!=null)
			{
				this.m_StrokeColorElement = m_localStrokeColorElement;
			}
			if((m_localStrokeWidthElement = m_rootStylesElement["StrokeWidth"])!=null)
			{
				this.m_StrokeWidthElement = m_localStrokeWidthElement;
			}
			if((m_localStrokePatternElement = m_rootStylesElement["StrokePattern"])!=null)
			{
				this.m_StrokePatternElement = m_localStrokePatternElement;
			}
			if((m_localFillColorElement = m_rootStylesElement["FillColor"])!=null)
			{
				this.m_FillColorElement = m_localFillColorElement;
			}
			if((m_localFillOpacityElement = m_rootStylesElement["FillOpacity"])!=null)
			{
				this.m_FillOpacityElement = m_localFillOpacityElement;
			}
		}

		/// <summary>
		/// Unlike InitStyleElements this assigns unconditionally, so every element the current
		/// level lacks becomes null after construction.
		/// </summary>
		protected void FinalStyleElements()
		{
			//These elements will persist. Use null to default to document or layer in parent DocumentStyle
			this.m_StrokeColorElement = m_localStrokeColorElement;
			this.m_StrokeWidthElement = m_localStrokeWidthElement;
			this.m_StrokePatternElement = m_localStrokePatternElement;
			this.m_FillColorElement = m_localFillColorElement;
			this.m_FillOpacityElement = m_localFillOpacityElement;
		}


	}
	/// <summary>
	/// Skips DocumentStyle's finalisation, then nests under Document/LayerStyles/&lt;name&gt; and
	/// repeats the init sequence there.
	/// </summary>
	public class LayerStyle : DocumentStyle
	{
		public LayerStyle( string ObjectStyleName) : base(ObjectStyleName, false)
		{
			//Use sub class calling trick to hurry construction.
			this.m_rootStylesElement = SetrootStylesElement("LayerStyles");
			// Trace for "Wall": the root goes Document, LayerStyles, Wall; if Wall has no
			// StrokeColor, InitStyle still sees Document's element, but FinalStyleElements then
			// sets the field to null.
			this.m_rootStylesElement = SetrootStylesElement(ObjectStyleName);
			this.InitStyleElements();
			this.InitStyle();
			this.FinalStyleElements();
		}
	}

	/// <summary>
	/// Gives a black fill only when the layer element has no FillColor child of its own, so a
	/// stored setting always wins.
	/// </summary>
	public class DimensionStyle : LayerStyle
	{
		public DimensionStyle( string ObjectStyleName) : base(ObjectStyleName)
		{
			if(m_rootStylesElement["FillColor"]==null)
			{
				this.FillColor = new FillColor(KnownColor.Black);
			}
		}
	}
	/// <summary>
	/// Defaults both fill and stroke to red, each only when its element is absent at this style's
	/// level.
	/// </summary>
	public class RubberStyle : LayerStyle
	{
		public RubberStyle( string ObjectStyleName) : base(ObjectStyleName)
		{
			if(m_rootStylesElement["FillColor"]==null)
			{
				this.FillColor = new FillColor(KnownColor.Red);
			}
			if(m_rootStylesElement["StrokeColor"]==null)
			{
				this.StrokeColor = new StrokeColor(KnownColor.Red);
			}
		}
	}

	/// <summary>
	/// Defaults only the stroke to red when the style's element does not define it.
	/// </summary>
	public class SelectedStyle : LayerStyle
	{
		public SelectedStyle( string ObjectStyleName) : base(ObjectStyleName)
		{
			if(m_rootStylesElement["StrokeColor"]==null)
			{
				this.StrokeColor = new StrokeColor(KnownColor.Red);
			}
		}
	}

	//========================================================================
	/// <summary>
	/// A collection of document layerstyles.
	/// </summary>
	//========================================================================
	public class DefaultStyles : CollectionBase
	{
		/// <summary>
		/// Linear search by Name; a miss builds the style, adds it to the list, and returns that
		/// same instance on later lookups.
		/// </summary>
		public DefaultStyle this[string ObjectStyleName]
		{
			get
			{
				foreach( DefaultStyle s in base.List)
				{
					if(s.Name==ObjectStyleName)
					{
						return s;
					}
				}

				//If the styles don't override this class, then use a generic DefaultStyle
				DefaultStyle style = null;
				// A name-based lookup: "Dimension" resolves to DimensionStyle and "Rubber" to
				// RubberStyle, while "Wall" finds no WallStyle and falls through to a plain
				// LayerStyle.
				Type t = System.Type.GetType("Apex.AppSettings." + ObjectStyleName + "Style");
				if(t!=null)
				{
					// The found type must take the style name as its single constructor argument.
					style = Apex.CF.Replacements.Activator.CreateInstance(t, new object[] { ObjectStyleName }) as DefaultStyle;
				}
				else
				{
					//Special cases.
					style = new LayerStyle(ObjectStyleName);
				}

				base.List.Add(style);
				return style;
			}
		}
	}
	///=========================================================================
	/// <summary>
	/// Contruct a dimension behavior setting.
	/// </summary>
	///========================================================================
	public class DimensionBehaviorBase
	{
		//Construction-time.
		protected XMLAppSettings dimSettings;
		/// <summary>
		/// The Dimensions element; each subclass adds its own child under it.
		/// </summary>
		protected XmlElement root;

		//Shared element
		protected XmlAttribute m_UnitAttribute;
		/// <summary>
		/// Set by subclass constructors through GetFormat, GetAlignment and GetOrientation; the
		/// properties below use them.
		/// </summary>
		protected XmlAttribute m_SuffixAttribute;
		protected XmlAttribute m_DecimalPlacesAttribute;
		protected XmlAttribute m_StripTrailingZerosThreshold;
		protected XmlAttribute m_AlignmentAttribute;
		protected XmlAttribute m_OrientationAttribute;

		/// <summary>
		/// Each instance builds its own XMLAppSettings; the comment and Dimensions element are
		/// appended only when the node is missing.
		/// </summary>
		internal DimensionBehaviorBase()
		{
			dimSettings = new XMLAppSettings();
			root = dimSettings.GetXmlNode("Dimensions") as XmlElement;
			if(root==null)
			{
				dimSettings.AppendComment("Behaviors for dimension labels.");
				root = dimSettings.AppendElement("Dimensions");
			}
		}
		//Contruction-time
		protected void GetFormat(XmlElement subElement, out XmlAttribute Unit, out XmlAttribute Suffix, out XmlAttribute Decimals, out XmlAttribute Threshold)
		{
			// Reuses an existing Format child or adds one, so repeated construction does not
			// duplicate it.
			if(subElement["Format"]==null)
			{
				subElement = dimSettings.AddElementTo(subElement, "Format");
			}
			else
				subElement = subElement["Format"];

			// Defaults are given as text: meters, one decimal place and a zero threshold.
			Unit = dimSettings.GetAttributeNode(subElement, "Unit", TelleZo.LinearUnits.Meters.ToString());
			// The default suffix is the first entry of the application's meter suffix list.
			Suffix = dimSettings.GetAttributeNode(subElement, "Suffix", Apex.DOM.Application.theApp.UnitSettings.GetSuffixList(TelleZo.LinearUnits.Meters)[0].ToString());
			Decimals = dimSettings.GetAttributeNode(subElement, "DecimalPlaces", "1");
			Threshold = dimSettings.GetAttributeNode(subElement, "StripTrailingZerosThreshold", "0");
		}

		protected XmlAttribute GetAlignment(XmlElement subElement)
		{
			return dimSettings.GetAttributeNode(subElement, "Alignment", Apex.SceneGraph.Alignment.MiddleCenter.ToString());
		}

		protected XmlAttribute GetOrientation(XmlElement subElement)
		{
			return dimSettings.GetAttributeNode(subElement, "Orientation", DimensionOrientation.Auto.ToString());
		}
	
		//Access time
		public Apex.SceneGraph.Alignment Alignment
		{
			get
			{
				return (Alignment)Enum.Parse(typeof(Alignment), m_AlignmentAttribute.Value);
			}
			set
			{
				m_AlignmentAttribute.Value = value.ToString();
			}
		}
		public DimensionOrientation Orientation
		{
			get
			{
				return (DimensionOrientation)Enum.Parse(typeof(DimensionOrientation), m_OrientationAttribute.Value);
			}
			set
			{
				m_OrientationAttribute.Value = value.ToString();
			}
		}

		public float StripTrailingZerosThreshold
		{
			// A fixed en-US culture keeps the stored decimal separator a period on every machine
			// locale, so "0.5" reads back as 0.5.
			get{return float.Parse(m_StripTrailingZerosThreshold.Value, CultureInfo.CreateSpecificCulture("en-US"));}
			set{m_StripTrailingZerosThreshold.Value = value.ToString(CultureInfo.CreateSpecificCulture("en-US"));}
		}
		public TelleZo.LinearUnits Unit
		{
			get{return (TelleZo.LinearUnits)Enum.Parse(typeof(TelleZo.LinearUnits),m_UnitAttribute.Value);}
			set{m_UnitAttribute.Value = value.ToString();}
		}
		public string Suffix
		{
			get{return m_SuffixAttribute.Value;}
			set{m_SuffixAttribute.Value = value;}
		}
		public int DecimalPlaces
		{
			// Parsed with the current culture; text that is not an integer throws.
			get{return int.Parse(m_DecimalPlacesAttribute.Value);}
			set{m_DecimalPlacesAttribute.Value = value.ToString();}
		}
		/// <summary>
		/// With DecimalPlaces 2 and Suffix "m" this yields "{0:#.@@}m"; a negative DecimalPlaces
		/// makes the string constructor throw.
		/// </summary>
		public string MakeFormat()
		{
			return "{0:#." + new string('@', DecimalPlaces) + "}" + Suffix;
		}
	}

	/// <summary>
	/// Settings under Dimensions/Initial, with its Placement stored as an Alignment name.
	/// </summary>
	public class InitialDimensionBehavior : DimensionBehaviorBase
	{
		private XmlElement subElement;
		private XmlAttribute m_PlacementAttribute;

		internal InitialDimensionBehavior()
		{
			//Contruction-time
			if((subElement = root["Initial"])==null)
			{
				subElement = dimSettings.AddElementTo(root, "Initial");
			}

			// Placement is read before the shared attributes, and defaults to BottomRight here.
			m_PlacementAttribute = dimSettings.GetAttributeNode(subElement, "Placement", Apex.SceneGraph.Alignment.BottomRight.ToString());
			m_AlignmentAttribute = GetAlignment(subElement);
			m_OrientationAttribute = GetOrientation(subElement);
			GetFormat(subElement, out m_UnitAttribute, out m_SuffixAttribute, out m_DecimalPlacesAttribute, out m_StripTrailingZerosThreshold);
		}
		//Access times
		public Apex.SceneGraph.Alignment Placement
		{
			get{return (Alignment)Enum.Parse(typeof(Alignment), m_PlacementAttribute.Value);}
			set{m_PlacementAttribute.Value = value.ToString();}
		}
	}

	/// <summary>
	/// Settings under Dimensions/Final; Placement here holds a DimensionPlacement name, defaulting
	/// to Manual.
	/// </summary>
	public class FinalDimensionBehavior : DimensionBehaviorBase
	{
		private XmlElement subElement;
		private XmlAttribute m_PlacementAttribute;
		internal FinalDimensionBehavior()
		{
			//Construction-time
			if((subElement = root["Final"])==null)
			{
				subElement = dimSettings.AddElementTo(root, "Final");
			}
			m_PlacementAttribute = dimSettings.GetAttributeNode(subElement, "Placement", DimensionPlacement.Manual.ToString());
			m_AlignmentAttribute = GetAlignment(subElement);
			m_OrientationAttribute = GetOrientation(subElement);
			GetFormat(subElement, out m_UnitAttribute, out m_SuffixAttribute, out m_DecimalPlacesAttribute, out m_StripTrailingZerosThreshold);
		}
		//Access time
		public DimensionPlacement Placement
		{
			get{return (DimensionPlacement)Enum.Parse(typeof(DimensionPlacement), m_PlacementAttribute.Value);}
			set{m_PlacementAttribute.Value = value.ToString();}
		}
	}

	/// <summary>
	/// Pairs the Initial and Final settings; both are built eagerly when this object is created.
	/// </summary>
	public class DimensionBehavior
	{
		private InitialDimensionBehavior m_initDimBehavior;
		private FinalDimensionBehavior m_finalDimBehavior;
		internal DimensionBehavior()
		{
			m_initDimBehavior = new InitialDimensionBehavior();
			m_finalDimBehavior = new FinalDimensionBehavior();
		}
		public InitialDimensionBehavior Initial
		{
			get{return m_initDimBehavior;}
		}
		public FinalDimensionBehavior Final
		{
			get{return m_finalDimBehavior;}
		}
	}
}
