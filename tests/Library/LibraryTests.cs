/*
 * Checks the library's conversion helpers against fixed inputs. ApexV2 maps legacy colour indices,
 * widths, line style names, COLORREF fill colours, hatch indices, font arguments and text vertices
 * to scene-graph style values. ConvertUnit converts between feet, inches and meters, and
 * DateTimeConversion converts between DateTime and day and second counts. ParsedOption splits
 * command-line arguments, and EntityStream writes an entity tree to a stream and reads it back. No
 * test shares state with another, so they can run in any order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Apex;
using Apex.SceneGraph;
using TelleZo;
using Xunit;

#pragma warning disable 618 // ApexV2 is marked Obsolete (warning only)

namespace PlusDraw.Tests.Library
{
    public class ApexV2Tests
    {
        [Fact]
        public void V2ColourIndicesMapToKnownColours()
        {
            // 0-7 the CAD basic colours, 256 ByLayer, 9000-9008 the extended ones
            Assert.Equal(KnownColor.Black, ApexV2.ToKnownColor(0));
            // Indices 1 and 5 are two points inside the basic range; index 7 is its last.
            Assert.Equal(KnownColor.Red, ApexV2.ToKnownColor(1));
            Assert.Equal(KnownColor.Blue, ApexV2.ToKnownColor(5));
            Assert.Equal(KnownColor.White, ApexV2.ToKnownColor(7));
            // ByLayer resolves to Black, the same as index 0.
            Assert.Equal(KnownColor.Black, ApexV2.ToKnownColor(256));
            Assert.Equal(KnownColor.Gray, ApexV2.ToKnownColor(9000));
            Assert.Equal(KnownColor.Teal, ApexV2.ToKnownColor(9006));
            Assert.Equal(KnownColor.Black, ApexV2.ToKnownColor(9008));
            // Each bad value sits one step outside an accepted range, which pins the edges of 0-7,
            // 256 and 9000-9008.
            foreach (int bad in new[] { -1, 8, 255, 257, 8999, 9009 })
                Assert.Throws<ArgumentOutOfRangeException>(() => ApexV2.ToKnownColor(bad));
            // Colours are compared by ARGB because a known Color such as Color.Red is not equal to
            // an unnamed Color with the same channels.
            Assert.Equal(Color.Red.ToArgb(), ApexV2.ToStrokeColor(1).Value.ToArgb());
            // An extended index returns the shared StrokeColors instance itself, not a new
            // StrokeColor.
            Assert.Same(ApexV2.ToStrokeColor(9002), StrokeColors.Green);
        }

        [Fact]
        public void WidthsPatternsAndFillsConvert()
        {
            // Width zero yields the shared Hairline instance rather than a zero-width stroke.
            Assert.Same(StrokeWidth.Hairline, ApexV2.ToStrokeWidth(0.0));
            Assert.Equal(0.5f, ApexV2.ToStrokeWidth(0.5).Value);

            // line style names match KnownLinePattern names, case-insensitively, aliases included
            Assert.Equal(KnownLinePattern.DashdotX2, ApexV2.ToStrokePattern("dashdotx2").ToKnownLinePattern());
            Assert.Equal(KnownLinePattern.Continuous, ApexV2.ToStrokePattern("SOLID").ToKnownLinePattern());
            // A name with no matching pattern throws instead of falling back to a default.
            Assert.Throws<ArgumentOutOfRangeException>(() => ApexV2.ToStrokePattern("Wavy"));

            // v2 fill colours are Win32 COLORREFs (0x00BBGGRR)
            Assert.Equal(Color.FromArgb(255, 0x12, 0x34, 0x56).ToArgb(), ApexV2.ToFillColor(0x563412).Value.ToArgb());
            // In 0xFF0000 only the blue byte is set, so the hatch colour is opaque blue.
            Assert.Equal(Color.Blue.ToArgb(), ApexV2.ToHatchColor(0xFF0000).Value.ToArgb());
            // Index -1 means no hatch at all; other indices map to HatchStyle values.
            Assert.True(ApexV2.ToHatchPattern(-1).IsNone);
            Assert.Equal(HatchStyle.Cross, ApexV2.ToHatchPattern(3).Value);
        }

        [Fact]
        public void TextFontsAndVerticesConvert()
        {
            string serif = FontFamily.GenericSerif.Name;
            // The arguments are weight, underline, italic and strikeout: weight 700 gives Bold,
            // and the flags 1, 0, 1 add Underline and Strikeout.
            TextFont f = ApexV2.ToTextFont(serif, 2.5, 700, 1, 0, 1);
            Assert.Equal(serif, f.Family.Name);
            Assert.Equal(2.5f, f.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Underline | FontStyle.Strikeout, f.Style);

            // An unknown face falls back to the generic sans-serif family; weight 400 adds no
            // Bold, and only the italic flag is set.
            TextFont g = ApexV2.ToTextFont("No Such Face", 1.0, 400, 0, 1, 0);
            Assert.Equal(FontFamily.GenericSansSerif.Name, g.Family.Name);
            Assert.Equal(FontStyle.Italic, g.Style);

            // A rotation of 370 degrees comes back as 10 (370 - 360), checked to 4 decimal places.
            TextVertex t = ApexV2.ToTextVertex(3.0, 4.0, "Kitchen", 370.0);
            Assert.Equal("Kitchen", t.Text);
            Assert.Equal(3.0, t.V.X);
            Assert.Equal(4.0, t.V.Y);
            Assert.Equal(10f, t.Rotation, 4);
        }
    }

    public class ConvertUnitTests
    {
        [Fact]
        public void LengthsConvertBetweenFeetInchesAndMeters()
        {
            Assert.Equal(24f, ConvertUnit.ToInch(2f, LinearUnits.Feet));
            // One meter is 39.3701 inches; the float overloads are checked to only 3 or 4 places.
            Assert.Equal(39.3701f, ConvertUnit.ToInch(1f, LinearUnits.Meters), 3);
            Assert.Equal(1.5f, ConvertUnit.ToFeet(18f, LinearUnits.Inches));
            Assert.Equal(3.28084f, ConvertUnit.ToFeet(1f, LinearUnits.Meters), 4);
            Assert.Equal(0.254f, ConvertUnit.ToMeter(10f, LinearUnits.Inches), 5);
            Assert.Equal(3.048f, ConvertUnit.ToMeter(10f, LinearUnits.Feet), 5);
            // An undefined source unit gives NaN rather than throwing.
            Assert.True(float.IsNaN(ConvertUnit.ToFeet(1f, LinearUnits.Undefined)));

            Assert.Equal(24.0, ConvertUnit.ToInch(2.0, LinearUnits.Feet));
            Assert.Equal(1.5, ConvertUnit.ToFeet(18.0, LinearUnits.Inches));
            Assert.Equal(0.254, ConvertUnit.ToMeter(10.0, LinearUnits.Inches), 6);
            Assert.Equal(3.048, ConvertUnit.ToMeter(10.0, LinearUnits.Feet), 6);
            // Meters to feet and back returns 1 to 6 places, so the two factors are inverses.
            Assert.Equal(1.0, ConvertUnit.ToMeter(ConvertUnit.ToFeet(1.0, LinearUnits.Meters), LinearUnits.Feet), 6);
            Assert.Equal(1.0, ConvertUnit.ToMeter(ConvertUnit.ToInch(1.0, LinearUnits.Meters), LinearUnits.Inches), 6);
            Assert.True(double.IsNaN(ConvertUnit.ToInch(1.0, LinearUnits.Undefined)));

            // To(target, value, source) picks the target's conversion
            Assert.Equal(36.0, ConvertUnit.To(LinearUnits.Inches, 3.0, LinearUnits.Feet));
            // 3.048 meters is 10 feet.
            Assert.Equal(10.0, ConvertUnit.To(LinearUnits.Feet, 3.048, LinearUnits.Meters), 5);
            Assert.Equal(0.3048, ConvertUnit.To(LinearUnits.Meters, 12.0, LinearUnits.Inches), 6);
            // An undefined target unit also gives NaN.
            Assert.True(double.IsNaN(ConvertUnit.To(LinearUnits.Undefined, 1.0, LinearUnits.Feet)));
        }
    }

    public class ApexDataSourceTests
    {
        [Fact]
        public void DatesAreDaysAndSecondsSince1600()
        {
            // The arguments are day 2 and second 65: two days after the epoch, at 00:01:05.
            Assert.Equal(new DateTime(1600, 1, 3, 0, 1, 5), DateTimeConversion.ToDateTime(2, 65));

            var when = new DateTime(2006, 7, 14, 13, 45, 30);
            uint date, time;
            // ToInt splits a DateTime into whole days since the epoch and seconds into the day; it
            // round-trips exactly because the time has whole seconds.
            DateTimeConversion.ToInt(when, out date, out time);
            Assert.Equal((uint)(when.Date - new DateTime(1600, 1, 1)).Days, date);
            // 13 * 3600 + 45 * 60 + 30 = 49530 seconds.
            Assert.Equal(13u * 3600 + 45 * 60 + 30, time);
            Assert.Equal(when, DateTimeConversion.ToDateTime(date, time));
        }

        [Fact]
        public void OptionsSplitAtTheFirstColon()
        {
            // Only the first colon splits the argument, so later colons stay in OptionData.
            var o = new ParsedOption("/b:123:name");
            Assert.Equal("/b", o.Option);
            Assert.Equal('b', o.SingleLetterOption);
            Assert.True(o.HasOptionData);
            Assert.Equal("123:name", o.OptionData);

            var flag = new ParsedOption("-x");
            Assert.Equal("-x", flag.Option);
            Assert.Equal('x', flag.SingleLetterOption);
            Assert.False(flag.HasOptionData);
            // With no colon, OptionData is null, not an empty string.
            Assert.Null(flag.OptionData);

            var dash = new ParsedOption("-");                              // a lone prefix: an option with no letter
            Assert.Equal("-", dash.Option);
            // A prefix with no letter after it gives '\0' as the letter.
            Assert.Equal('\0', dash.SingleLetterOption);

            var plain = new ParsedOption("C:/Sketches/My-Plan.ax2");     // a '/' or '-' inside is no prefix
            // Without a leading prefix, Option is null and the whole argument is in OptionData,
            // yet HasOptionData is false.
            Assert.Null(plain.Option);
            Assert.False(plain.HasOptionData);
            Assert.Equal("C:/Sketches/My-Plan.ax2", plain.OptionData);
        }
    }

    public class EntityStreamTests
    {
        [Fact]
        public void LoadReadsEntitiesAndRefusesOtherTypes()
        {
            var room = new Entity("Kitchen");
            room.Style.Add(new FillColor(Color.Red));
            room.Style.Add(HatchPattern.None);
            room.Style.Add(StrokeLineJoin.Round);
            room.Add(new Entity("Wall"));
            var file = new MemoryStream();
            // Load reads from a new stream over the written bytes, so reading starts at position
            // 0.
            EntityStream.Create(room, file);
            EntityStream back = EntityStream.Load(new MemoryStream(file.ToArray()));
            // The loaded stream's first item is the root entity, and indexing that item gives its
            // child.
            Assert.Equal("Kitchen", back[0].Name);
            Assert.Equal("Wall", back[0][0].Name);

            var other = new MemoryStream();                                // a stream of a type no entity holds
            new BinaryFormatter().Serialize(other, new Version(1, 2));
            other.Position = 0;
            // A BinaryFormatter stream holding some other type makes Load throw
            // SerializationException.
            Assert.Throws<SerializationException>(() => EntityStream.Load(other));
        }
    }
}
