/*
 * Defines an area code record whose plain fields serialize to XML, while its drawing style lives
 * in a StyleClass that the serializer skips. LineColor, LineWidth and LinePattern expose that
 * style as simple serializable values. Each getter reads one stroke entry from Style and falls
 * back to a default when Style or the entry is missing. Each setter creates Style on demand and
 * then adds a new entry.
 */
using TelleZo;
using Apex.CF;
using Apex.SceneGraph;
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Apex.Areas
{
	[XmlInclude(typeof(AreaCodeHierarchy))]
	[Serializable]
	public class AreaCode
	{
		[XmlAttribute] public string AreaCodeKey;
		[XmlAttribute] public string AreaName;
		[XmlAttribute] public string AreaDescription;
		public AreaCalcType CalcType;
		public string SubtractAreaCodeKey;
		public LinearUnits DimensionType;
		public AreaUnits AreaType;
		public double Multiplier;
		public bool AutoPostName;
		public bool AutoPostArea;
		public BreakdownType BreakdownType;
		public bool IncludeSubTotal;
		public double Height;

		[XmlIgnore] //StyleClass can't serialize
		public StyleClass Style;

		public string LineColor
		{
			get
			{
				if (Style == null)
					return Color.Black.Name;

				StrokeColor stroke = Style[typeof(StrokeColor)] as StrokeColor;
				// Falls back to black when the style has no stroke colour, so the getter always
				// returns a colour name.
				return (stroke == null ? Color.Black : stroke.Value).Name;
			}
			set
			{
				if (Style == null)
					Style = new StyleClass();

				Color color = Apex.CF.Replacements.Drawing.Color.FromName(value);
				Style.Add(new StrokeColor(color));
			}
		}

		public float LineWidth
		{
			get
			{
				if (Style == null)
					return 0;

				StrokeWidth lineWidth = Style[typeof(StrokeWidth)] as StrokeWidth;
				// A hairline stroke reads as width 0, and the setter stores 0 as a hairline, so
				// the two directions agree.
				return lineWidth == null || lineWidth.IsHairline ? 0F : lineWidth.Value;
			}
			set
			{
				if (Style == null)
					Style = new StyleClass();

				Style.Add(value == 0F ? StrokeWidth.Hairline : new StrokeWidth(value));
			}
		}

		public KnownLinePattern LinePattern
		{
			get
			{
				if (Style == null)
					return KnownLinePattern.Continuous;

				StrokePattern lineStyle = Style[typeof(StrokePattern)] as StrokePattern;
				// The pattern's name is parsed back into the enum, so stroke pattern names have to
				// match KnownLinePattern member names.
				return lineStyle == null ?
					KnownLinePattern.Continuous :
					(KnownLinePattern)Apex.CF.Replacements.Enum.Parse(typeof(KnownLinePattern), lineStyle.Name);
			}
			set
			{
				if (Style == null)
					Style = new StyleClass();

				Style.Add(StrokePattern.Item(value));
			}
		}

		/// <summary>
		/// XmlSerializer needs a parameterless constructor to create instances while deserializing.
		/// </summary>
		public AreaCode()
		{
		}

		public AreaCode(string Code)
		{
			this.AreaCodeKey = Code;
		}

		public override string ToString()
		{
			return AreaCodeKey;
		}
	}
}
