/*
 * Holds one element's drawing settings, each backed by a stored value and a bit in Flags. A getter
 * returns the stored value only while its bit is set and otherwise falls back to the matching
 * public Initial field, so clearing a bit makes an attribute follow the default without losing
 * what was stored. Setters always write the stored value and never touch Flags. Copying reads the
 * effective values through the getters and sets every bit on the target.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Apex.SceneGraph;

namespace Apex.Render {
    /// <summary>
    /// Represents the set of drawing characteristics that can be overriden or 
    /// inherited throughout an element.
    /// </summary>
    [System.Serializable]
    public class RenderAttributes: ICloneable {
        #region Fields
        /// <summary>
        /// Bit mask choosing which stored values are in force; each getter tests (Flags &amp; bit)
        /// == bit, so every bit of the tested flag must be present.
        /// </summary>
        private AttributeFlags m_Flags;

        /// <summary>
        /// Stored values, read only through the flag-checking getters. The Initial fields below are
        /// per instance and writable, so changing one moves that instance's fallback.
        /// </summary>
        private Color m_FillColor;
        private byte  m_FillOpacity;
        private string m_FontName;
        private double m_FontSize;
        private FontStyle m_FontStyle;
        private Color m_HatchColor;
        private HatchStyle m_HatchPattern;
        private SmoothingMode m_SmoothingMode;
        private Color m_StrokeColor;
        private byte  m_StrokeOpacity;
        private LineJoin m_StrokeLineJoin;
        private double m_StrokeWidth;
        private KnownLinePattern m_StrokePattern;
        private Alignment m_TextAlignment;
        private bool m_Visibility;

        /// <summary>
        /// Represents the initial value for the FillColor attribute.
        /// </summary>
        public Color InitialFillColor = Color.Black;
        /// <summary>
        /// Represents the initial value for the FillOpacity attribute.
        /// </summary>
        public byte InitialFillOpacity = 255;
        /// <summary>
        /// Represents the initial value for the FontName attribute.
        /// </summary>
        public string InitialFontName = "Tahoma";
        /// <summary>
        /// Represents the initial value for the FontSize attribute.
        /// </summary>
        public double InitialFontSize = 5;
        /// <summary>
        /// Represents the initial value for the FontStyle attribute.
        /// </summary>
        public FontStyle InitialFontStyle = FontStyle.Regular;
        /// <summary>
        /// Represents the initial value for the HatchColor attribute.
        /// </summary>
        public Color InitialHatchColor = Color.Transparent;
        /// <summary>
        /// Represents the initial value for the HatchPattern attribute.
        /// </summary>
        public HatchStyle InitialHatchPattern = HatchStyle.Horizontal;
        /// <summary>
        /// Represents the initial value for the SmoothingMode attribute.
        /// </summary>
        public SmoothingMode InitialSmoothingMode = SmoothingMode.Default;
        /// <summary>
        /// Represents the initial value for the StrokeColor attribute.
        /// </summary>
        public Color InitialStrokeColor = Color.Black;
        /// <summary>
        /// Represents the initial value for the StrokeOpacity attribute.
        /// </summary>
        public byte InitialStrokeOpacity = 255;
        /// <summary>
        /// Represents the initial value for the StrokeLineJoin attribute.
        /// </summary>
        public LineJoin InitialStrokeLineJoin = LineJoin.Miter;
        /// <summary>
        /// Represents the initial value for the StrokeWidth attribute.
        /// </summary>
        public double InitialStrokeWidth = float.Epsilon;
        /// <summary>
        /// Represents the initial value for the StrokePattern attribute.
        /// </summary>
        public KnownLinePattern InitialStrokePattern = KnownLinePattern.Solid;
        /// <summary>
        /// Represents the initial value for the TextAlignment attribute.
        /// </summary>
        public Alignment InitialTextAlignment = Alignment.BottomLeft;
        /// <summary>
        /// Represents the initial value for the Visibility attribute.
        /// </summary>
        public bool InitialVisibility = true;
        #endregion
    
        #region Constructors

        /// <summary>
        /// Field initializers run before this body, so each stored value starts equal to its
        /// Initial field and every flag is set.
        /// </summary>
        public RenderAttributes() {
            m_Flags = AttributeFlags.All;
            m_FillColor = InitialFillColor;
            m_FillOpacity = InitialFillOpacity;
            m_FontName = InitialFontName;
            m_FontSize = InitialFontSize;
            m_FontStyle = InitialFontStyle;
            m_HatchColor = InitialHatchColor;
            m_HatchPattern = InitialHatchPattern;
            m_SmoothingMode = InitialSmoothingMode;
            m_StrokeColor = InitialStrokeColor;
            m_StrokeOpacity = InitialStrokeOpacity;
            m_StrokeLineJoin = InitialStrokeLineJoin;
            m_StrokeWidth = InitialStrokeWidth;
            m_StrokePattern = InitialStrokePattern;
            m_TextAlignment = InitialTextAlignment;
            m_Visibility = InitialVisibility;

        }

        /// <summary>
        /// Builds through Copy, so the new object takes the source's effective values; its Initial
        /// fields keep the class defaults, since only the stored values are copied.
        /// </summary>
        public RenderAttributes(RenderAttributes copy) {
            Copy(copy);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns a new RenderAttributes built by the copy constructor, typed as object to match
        /// ICloneable.
        /// </summary>
        public object Clone() {
            return new RenderAttributes(this);
        }

        #endregion

        /// <summary>
        /// Overwrites every stored value with the source's effective value, so an attribute that
        /// fell back to a default in the source becomes an explicit stored value here. Flags is set
        /// to All first and the source's own flags are not carried over; a null source throws on
        /// the first read.
        /// </summary>
        public void Copy(RenderAttributes copy) {
            this.Flags = AttributeFlags.All;

            this.FillColor = copy.FillColor;
            this.FillOpacity = copy.FillOpacity;
            this.FontName = copy.FontName;
            this.FontSize = copy.FontSize;
            this.FontStyle = copy.FontStyle;
            this.HatchColor = copy.HatchColor;
            this.HatchPattern = copy.HatchPattern;
            this.SmoothingMode = copy.SmoothingMode;
            this.StrokeColor = copy.StrokeColor;
            this.StrokeLineJoin = copy.StrokeLineJoin;
            this.StrokeOpacity = copy.StrokeOpacity;
            this.StrokePattern = copy.StrokePattern;
            this.StrokeWidth = copy.StrokeWidth;
            this.TextAlignment = copy.TextAlignment;
            this.Visibility = copy.Visibility;
        }

        /// <summary>
        /// Setting Flags leaves stored values alone, so a bit can be cleared and set again later to
        /// bring back the earlier value.
        /// </summary>
        public AttributeFlags Flags {
            get { return m_Flags; }
            set { m_Flags = value; }
        }

        public Color FillColor {
            // Example: with the FillColor bit cleared this returns InitialFillColor, black unless
            // changed on this instance, even after the setter stored red.
            get { return ((Flags & AttributeFlags.FillColor) == AttributeFlags.FillColor)  ? m_FillColor : InitialFillColor; }
            set { m_FillColor = value; }
        }

        public byte FillOpacity {
            get { return ((Flags & AttributeFlags.FillOpacity) == AttributeFlags.FillOpacity)  ? m_FillOpacity : InitialFillOpacity; }
            set { m_FillOpacity = value; }
        }

        public string FontName {
            get { return ((Flags & AttributeFlags.FontName) == AttributeFlags.FontName) ? m_FontName : InitialFontName; }
            set { m_FontName = value; }
        }

        public double FontSize {
            // Gated by the FontName bit rather than one of its own, so font name, size and style
            // are switched on or off together.
            get { return ((Flags & AttributeFlags.FontName) == AttributeFlags.FontName) ? m_FontSize : InitialFontSize; }
            set { m_FontSize  = value; }
        }

        public FontStyle FontStyle {
            // Also tied to the FontName bit, like FontSize.
            get { return ((Flags & AttributeFlags.FontName) == AttributeFlags.FontName) ? m_FontStyle : InitialFontStyle; }
            set { m_FontStyle = value; }
        }

        public Color HatchColor {
            get { return ((Flags & AttributeFlags.HatchColor) == AttributeFlags.HatchColor) ? m_HatchColor : InitialHatchColor; }
            set { m_HatchColor = value; }
        }

        public HatchStyle HatchPattern {
            get { return ((Flags & AttributeFlags.HatchPattern) == AttributeFlags.HatchPattern) ? m_HatchPattern : InitialHatchPattern; }
            set { m_HatchPattern = value; }
        }
        /// <summary>
        /// Unlike the other attributes, this one has no flag check and always returns the stored
        /// value.
        /// </summary>
        public SmoothingMode SmoothingMode {
            get { return m_SmoothingMode; }
            set { m_SmoothingMode = value; }
        }

        public Color StrokeColor {
            get { return ((Flags & AttributeFlags.StrokeColor) == AttributeFlags.StrokeColor) ? m_StrokeColor : InitialStrokeColor; }
            set { m_StrokeColor = value; }
        }

        public byte StrokeOpacity {
            get { return ((Flags & AttributeFlags.StrokeOpacity) == AttributeFlags.StrokeOpacity) ? m_StrokeOpacity : InitialStrokeOpacity; }
			set { m_StrokeOpacity = value; }
        }
        public LineJoin StrokeLineJoin {
            get { return ((Flags & AttributeFlags.StrokeLineJoin) == AttributeFlags.StrokeLineJoin) ? m_StrokeLineJoin : InitialStrokeLineJoin; }
            set { m_StrokeLineJoin = value; }
        }

        public double StrokeWidth {
            // The fallback InitialStrokeWidth is float.Epsilon, the smallest positive single
            // value, so the default width is tiny but above zero.
            get { return  ((Flags & AttributeFlags.StrokeWidth) == AttributeFlags.StrokeWidth) ? m_StrokeWidth : InitialStrokeWidth; }
            set { m_StrokeWidth = value; }
        }

        public KnownLinePattern StrokePattern {
            get { return ((Flags & AttributeFlags.StrokePattern) == AttributeFlags.StrokePattern) ? m_StrokePattern : InitialStrokePattern; }
            set { m_StrokePattern = value; }
        }

        public Alignment TextAlignment {
            get { return ((Flags & AttributeFlags.TextAlignment) == AttributeFlags.TextAlignment) ? m_TextAlignment : InitialTextAlignment; }
            set { m_TextAlignment = value; }
        }

        public bool Visibility {
            // With the Visibility bit cleared this reports InitialVisibility, which is true unless
            // changed on the instance.
            get { return ((Flags & AttributeFlags.Visibility) == AttributeFlags.Visibility) ? m_Visibility : InitialVisibility; }
            set { m_Visibility = value; }
        }
    }
}
