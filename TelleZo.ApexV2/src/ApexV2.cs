/*
 * Converts values from an older drawing format into the scene graph's stroke, fill, hatch, font
 * and text types: color indices, Win32 RGB integers, line style names, widths, font attributes and
 * text placement. All members are static and the class cannot be instantiated. ToStrokeColor
 * builds on ToKnownColor's index mapping. ToTextFont first searches a static list of fonts it has
 * already built; otherwise it picks a family from InstalledFontFamilies, an array held through a
 * weak reference and rebuilt whenever it has been collected.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Reflection;
using Apex.Numerics;
using Apex.SceneGraph;

namespace TelleZo
{
	/// <summary>
	/// ApexV2 implements static method useful for converting from ACAD 2000 format to
	/// Apex 3 format.
	/// </summary>
	[Obsolete("ApexV2 can't do version 2 of TelleZo properly. Hence, it's only useful for macros that ease the conversion from version 2 to version 3.", false)]
	public sealed class ApexV2
	{
        /// <summary>
        /// Held weakly so the garbage collector may reclaim the family array; InstalledFontFamilies
        /// rebuilds it when Target comes back null.
        /// </summary>
        static System.WeakReference m_InstalledFonts;
        // List of known colors in v2
        private static KnownColor[] ColorMap = new KnownColor[] {
                                                   KnownColor.Black,
                                                   KnownColor.Red,
                                                   KnownColor.Yellow,
                                                   KnownColor.Lime,
                                                   KnownColor.Aqua,
                                                   KnownColor.Blue,
                                                   KnownColor.Fuchsia,
                                                   KnownColor.White,
                                                   KnownColor.Black,
                                                   KnownColor.Gray,
                                                   KnownColor.Maroon,
                                                   KnownColor.Green,
                                                   KnownColor.Olive,
                                                   KnownColor.Navy,
                                                   KnownColor.Purple,
                                                   KnownColor.Teal,
                                                   KnownColor.Silver,
                                                   KnownColor.Black };

        /// <summary>
        /// Every TextFont created by ToTextFont is appended here, so identical requests return the
        /// same instance.
        /// </summary>
        private static ArrayList m_TextFonts = new ArrayList();

        /// <summary>
        /// Private so the type is used only through its static members.
        /// </summary>
        private ApexV2()
        {
        }

        #region Conversions
        public static KnownColor ToKnownColor(int v2Index)
        {
            // Accepted inputs are 0–7, 256 and 9000–9008. Anything else throws, for example 8, 255
            // or 9009.
            if (v2Index < 0 ||
                (v2Index != 256 && v2Index > 7 && v2Index < 9000) ||
                 v2Index > 9008)
            {
                // If not default, or ByLayer
                throw new ArgumentOutOfRangeException("Valid range for v2Index is [0,7; 256; 9000,9008]");
            }

            if (v2Index >= 9000)
            {
                // Shifts 9000–9008 onto slots 9–17; for example 9003 becomes 12, which is Olive.
                v2Index = v2Index - 9000 + 9;
            }
            else if (v2Index == 256)
            {
                // 256 uses slot 8, which is Black.
                v2Index = 8;
            }

            return ApexV2.ColorMap[v2Index];
        }

        public static ColorAttribute ToStrokeColor(int v2Color)
        {
            // Out-of-range indices throw in ToKnownColor before the palette lookup happens.
            return StrokeColors.Palette[ApexV2.ToKnownColor(v2Color)];
        }

        public static StrokeWidth ToStrokeWidth(double v2Width)
        {
            // Zero width maps to a hairline. Every other value, negatives included, is narrowed to
            // float unchanged.
            if (v2Width == 0.0)
            {
                return StrokeWidth.Hairline;
            }

            return new StrokeWidth((float)v2Width);
        }

        public static StrokePattern ToStrokePattern(String v2LineStyleName)
        {
            // Upper-casing both sides makes the match case-insensitive; a null name throws here.
            v2LineStyleName = v2LineStyleName.ToUpper();

            // Scans the enum's public fields so that a member whose name matches the style name
            // supplies the pattern.
            foreach (FieldInfo field in typeof(KnownLinePattern).GetFields())
            {
                if (v2LineStyleName == field.Name.ToUpper())
                {
                    KnownLinePattern p = (KnownLinePattern)field.GetValue(null);
                    return StrokePattern.Item(p);
                }
            }

            // Reached when no KnownLinePattern member has a matching name.
            throw new ArgumentOutOfRangeException("v2LineStyleName");
        }

        public static FillColor ToFillColor(int v2ColorRGB)
        {
            // The integer is read as a Win32 COLORREF with red in the low byte, so 0x0000FF gives
            // red and 0xFF0000 gives blue.
            System.Drawing.Color color = ColorTranslator.FromWin32(v2ColorRGB);
            
            return new FillColor(color);
        }

        public static HatchColor ToHatchColor(int v2ColorRGB)
        {
            System.Drawing.Color color = ColorTranslator.FromWin32(v2ColorRGB);

            return new HatchColor(color);
        }

        public static HatchPattern ToHatchPattern(int v2PatternCode)
        {
            // -1 means no hatch. Every other code gives a cross hatch, whatever its value.
            if (v2PatternCode == -1)
            {
                return HatchPattern.None;
            }

            return HatchPattern.Item(HatchStyle.Cross);
        }

        private static System.Drawing.FontFamily[] InstalledFontFamilies
        {
            get
            {
                System.Drawing.FontFamily[] fonts;

                // Three cases: the reference was never created, its target was collected, or the
                // cached array is still alive.
                if (m_InstalledFonts != null)
                {
                    fonts = m_InstalledFonts.Target as System.Drawing.FontFamily[];

                    if (fonts == null)
                    {
                        fonts = new System.Drawing.FontFamily[]
                        {
                            System.Drawing.FontFamily.GenericSansSerif,
                            System.Drawing.FontFamily.GenericSerif,
                            System.Drawing.FontFamily.GenericMonospace
                        };
                        // Reuses the existing WeakReference object and only replaces its target.
                        m_InstalledFonts.Target = fonts;
                    }
                }
                else
                {
                    fonts = new System.Drawing.FontFamily[]
                        {
                            System.Drawing.FontFamily.GenericSansSerif,
                            System.Drawing.FontFamily.GenericSerif,
                            System.Drawing.FontFamily.GenericMonospace
                        };
                    m_InstalledFonts = new System.WeakReference(fonts);
                }
                return fonts;
            }
        }

        public static TextFont ToTextFont(string fontName,
                                          double worldHeight,
                                          long weight, 
                                          byte underline,
                                          byte italic,
                                          byte strikeOut)
        {
            // The world height becomes the em size directly, narrowed to float.
            Single emSize = (Single)worldHeight;

            System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
            if (underline != 0)
            {
                style |= System.Drawing.FontStyle.Underline;
            }

            if (italic != 0)
            {
                style |= System.Drawing.FontStyle.Italic;
            }

            if (strikeOut != 0)
            {
                style |= System.Drawing.FontStyle.Strikeout;
            }

            // A weight of 700 or more counts as bold, so 400 stays regular and 700 is bold.
            if (weight >= 700)
            {
                style |= System.Drawing.FontStyle.Bold;
            }

            // A cached font is reused only when name, size and style all match exactly.
            foreach (TextFont Ft in m_TextFonts)
            {
                if (Ft.Name == fontName)
                {
                    if (Ft.Size == emSize)
                    {
                        if (Ft.Style == style)
                        {
                            return Ft;
                        }
                    }
                }
            }

            System.Drawing.FontFamily family = null;
            foreach (System.Drawing.FontFamily Ff in InstalledFontFamilies)
            {
                string installedFont = Ff.ToString();

                // FontFamily.ToString yields text of the form "[FontFamily: Name=...]". A
                // candidate matches only when fontName ends immediately before the closing ']',
                // and only the first occurrence of fontName is checked.
                int nameIndex = installedFont.IndexOf(fontName);

                if (nameIndex != -1)
                {
                    // exact match when followed by ']'
                    if (installedFont[nameIndex + fontName.Length] == ']')
                    {
                        family = Ff;
                        break;
                    }
                }
            }

            if (family == null)
            {
                // Unmatched names fall back to the generic sans-serif family.
                family = System.Drawing.FontFamily.GenericSansSerif;
            }

            TextFont Ft2 = new TextFont(family, emSize, style);

            // Cached so that later calls with the same name, size and style return this instance.
            m_TextFonts.Add(Ft2);

            return Ft2;
        }

        public static TextVertex ToTextVertex(double originX,
                                              double originY,
                                              string text,
                                              double angle)
        {
            // The angle is passed through Degrees.Normalize and narrowed to float. TextVertex
            // takes the text before the coordinates.
            return new TextVertex(text, originX, originY, (float)Degrees.Normalize(angle));
        }
        #endregion
    }
}
