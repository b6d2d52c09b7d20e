/*
 * Tests replacement framework members through their public calls and, for internal types such as
 * Base64Table and CryptographicException, through reflection on the assembly that holds
 * Repl.Convert. Each test pins down edge cases rather than typical use: conversion in the current
 * culture, base64 padding and range checks, case rules of enum parsing, piece counts of Split,
 * member lookup by kind and binding flags, truncation of a native string buffer, and refusal of
 * unmapped special folders. Culture is the only shared state changed, and it is restored in a
 * finally block.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;
using Repl = Apex.CF.Replacements;

namespace PlusDraw.Tests.CF
{
    // The replacements of framework members that .NET CF lacked (Apex.CF/src/Replacements and
    // System/Security/Cryptography). IO.BinaryReader/BinaryWriter only hold the framework object
    // they are given, so they have no rule to test. Environment.GetFolderPath for a mapped folder
    // is tested through the host in HostCallersTests. Win32API's StringPtr buffer is tested here too.
    public class ReplacementsTests
    {
        [Fact]
        public void ConvertChangesTypeInTheCurrentCultureAndEncodesBase64()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as decimal separator, so "1,5" only gives 1.5 if ChangeType
            // parses in the thread's current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5, Repl.Convert.ChangeType("1,5", typeof(double)));
                Assert.Equal(2.25, Repl.Convert.ChangeType("2,25", TypeCode.Double));
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
            Assert.Equal((byte)200, Repl.Convert.ToByte("200"));
            Assert.Equal((short)-300, Repl.Convert.ToInt16("-300"));
            Assert.Equal((sbyte)-5, Repl.Convert.ToSByte("-5"));
            // 256 is one past the byte range 0 to 255, so it must overflow rather than wrap to 0.
            Assert.Throws<OverflowException>(() => Repl.Convert.ToByte("256"));

            // Three bytes fill exactly four base64 characters, one byte yields two characters plus
            // "==", and four bytes yield eight characters ending in "==".
            Assert.Equal("AQID", Repl.Convert.ToBase64String(new byte[] { 1, 2, 3 }));
            Assert.Equal("AQ==", Repl.Convert.ToBase64String(new byte[] { 1 }));
            Assert.Equal("AQIDBA==", Repl.Convert.ToBase64String(new byte[] { 1, 2, 3, 4 }));
            // Offset 1 and length 2 skip the 9 and encode 255 and 239. Their bits 11111111
            // 11101111 split into 111111, 111110 and 1111 padded to 111100, which are table
            // indices 63, 62 and 60, giving "/+8" plus one "=".
            Assert.Equal("/+8=", Repl.Convert.ToBase64String(new byte[] { 9, 255, 239 }, 1, 2));
            Assert.Equal("", Repl.Convert.ToBase64String(new byte[0]));
            // Offset 2 plus length 3 reaches index 5 of a four-byte array, so the range is
            // refused, as is a negative offset.
            Assert.Throws<ArgumentOutOfRangeException>(() => Repl.Convert.ToBase64String(new byte[4], 2, 3));
            Assert.Throws<ArgumentOutOfRangeException>(() => Repl.Convert.ToBase64String(new byte[4], -1, 2));
            Assert.Throws<ArgumentNullException>(() => Repl.Convert.ToBase64String(null));
        }

        [Fact]
        public void Base64TableDecodesWhatItEncodes()
        {
            // Base64Table is not public, so its static tables are read through non-public static
            // properties of the type found by name.
            System.Type table = typeof(Repl.Convert).Assembly.GetType("System.Security.Cryptography.Base64Table");
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            byte[] encode = (byte[])table.GetProperty("EncodeTable", flags).GetValue(null, null);
            byte[] decode = (byte[])table.GetProperty("DecodeTable", flags).GetValue(null, null);
            Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/", Encoding.ASCII.GetString(encode));
            // Decoding must invert encoding for every one of the 64 indices.
            for (int i = 0; i < 64; i++)
                Assert.Equal(i, decode[encode[i]]);
            // The highest encoded character, 'z', is 122, so indices 0 to 122 give a table of 123
            // entries. '=' maps to 255, outside the 0 to 63 digit range.
            Assert.Equal(123, decode.Length);
            Assert.Equal(255, decode['=']);
        }

        [Fact]
        public void CryptographicExceptionFormatsItsMessageAndKeepsItsCode()
        {
            System.Type t = typeof(Repl.Convert).Assembly.GetType("System.Security.Cryptography.CryptographicException");
            // The message constructor is expected to treat its first argument as a format string
            // filled with the following arguments.
            Exception e = (Exception)Activator.CreateInstance(t, "bad {0} size", "key");
            Assert.Equal("bad key size", e.Message);
            // HResult is read as a public field. A fixed default code is expected from the message
            // constructor, while the integer constructor must keep 42 as given.
            Assert.Equal(unchecked((int)0x80131430), t.GetField("HResult").GetValue(e));
            Assert.Equal(42, t.GetField("HResult").GetValue(Activator.CreateInstance(t, 42)));
        }

        [Fact]
        public void EnumParsesByNameAndListsNames()
        {
            Assert.Equal(DayOfWeek.Monday, Repl.Enum.Parse(typeof(DayOfWeek), "Monday"));
            Assert.Equal(DayOfWeek.Friday, Repl.Enum.Parse(typeof(DayOfWeek), "fRIDAY", true));
            // Without the ignore-case flag, parsing matches the exact case, so "monday" is
            // refused. An unknown name fails even with the flag, and int is refused because it is
            // not an enum.
            Assert.Throws<ArgumentException>(() => Repl.Enum.Parse(typeof(DayOfWeek), "monday"));
            Assert.Throws<ArgumentException>(() => Repl.Enum.Parse(typeof(DayOfWeek), "Funday", true));
            Assert.Throws<ArgumentException>(() => Repl.Enum.Parse(typeof(int), "MaxValue"));

            // The names must match the framework's own list, including its order.
            Assert.Equal(System.Enum.GetNames(typeof(DayOfWeek)), Repl.Enum.GetNames(typeof(DayOfWeek)));
            Assert.Throws<ArgumentNullException>(() => Repl.Enum.GetNames(null));
            Assert.Throws<ArgumentException>(() => Repl.Enum.GetNames(typeof(int)));
        }

        [Fact]
        public void StringSplitCapsThePiecesAndKeepsTheRestWhole()
        {
            Repl.String s = new Repl.String("a,b,c,d");
            // A count of 2 gives the first piece and leaves the rest, commas included, as one
            // piece. A count above the number of pieces gives all four pieces, and a count of 1
            // gives the whole string.
            Assert.Equal(new[] { "a", "b,c,d" }, s.Split(new[] { ',' }, 2));
            Assert.Equal(new[] { "a", "b", "c", "d" }, s.Split(new[] { ',' }, 10));
            Assert.Equal(new[] { "a,b,c,d" }, s.Split(new[] { ',' }, 1));
            // A count of 0 gives no pieces at all, and a negative count throws.
            Assert.Empty(s.Split(new[] { ',' }, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => s.Split(new[] { ',' }, -1));
            // Null separators split on whitespace, here a tab and the ideographic space U+3000.
            Assert.Equal(new[] { "a", "b", "c" }, new Repl.String("a\tb\u3000c").Split(null, 3));
        }

        /// <summary>
        /// Fixture types: Marked carries the Serializable attribute and Unmarked does not. Derived
        /// adds an overload M(int) to the inherited M(), a field F, an event E with empty
        /// accessors, and a public nested type N, while Q is declared only in Base.
        /// </summary>
        [Serializable] class Marked { }
        class Unmarked : IDisposable { public void Dispose() { } }
        delegate void Handler();
        class Base
        {
            public int Q { get { return 0; } }
            public void M() { }
        }
        class Derived : Base
        {
            public int F;
            public event EventHandler E { add { } remove { } }
            public Derived() { }
            public void M(int i) { }
            public class N { }
        }

        [Fact]
        public void TypeAnswersReflectionQueries()
        {
            Assert.True(new Repl.Type(typeof(Marked)).IsSerializable);
            // Enums, delegates and ArrayList must count as serializable, alongside types that
            // carry the attribute.
            Assert.True(new Repl.Type(typeof(DayOfWeek)).IsSerializable);
            Assert.True(new Repl.Type(typeof(Handler)).IsSerializable);
            Assert.True(new Repl.Type(typeof(ArrayList)).IsSerializable);
            Assert.False(new Repl.Type(typeof(Unmarked)).IsSerializable);

            Repl.Type stream = new Repl.Type(typeof(MemoryStream));
            Assert.Equal(typeof(IDisposable), stream.GetInterface("System.IDisposable"));
            // The interface is found by full name or by short name, and a name the type does not
            // implement gives null.
            Assert.Equal(typeof(IDisposable), stream.GetInterface("IDisposable"));
            Assert.Equal(typeof(System.ComponentModel.IComponent),
                new Repl.Type(typeof(System.ComponentModel.Component)).GetInterface("System.ComponentModel.IComponent"));
            Assert.Null(stream.GetInterface("System.ICloneable"));

            Repl.Type derived = new Repl.Type(typeof(Derived));
            BindingFlags pub = BindingFlags.Public | BindingFlags.Instance;
            // Only Derived's own parameterless constructor matches.
            Assert.Single(derived.GetMember(".ctor", MemberTypes.Constructor, pub));
            // The mask also allows methods, but only the field F carries that name.
            Assert.Single(derived.GetMember("F", MemberTypes.Field | MemberTypes.Method, pub));
            Assert.Single(derived.GetMember("E", MemberTypes.Event, pub));
            // E is an event with custom accessors and no backing field, so a field or property
            // search for it finds nothing.
            Assert.Empty(derived.GetMember("E", MemberTypes.Field | MemberTypes.Property, pub));
            // Derived.M(int) and the inherited Base.M() both match, giving 2.
            Assert.Equal(2, derived.GetMember("M", MemberTypes.Method, pub).Length);
            // Nested types are found with Public alone, without the Instance flag.
            Assert.Single(derived.GetMember("N", MemberTypes.NestedType, BindingFlags.Public));
            // Properties are looked for up the base types even when only declared ones are asked for.
            Assert.Single(derived.GetMember("Q", MemberTypes.Property, pub | BindingFlags.DeclaredOnly));
            // DeclaredOnly removes the inherited Base.M(), leaving Derived.M(int).
            Assert.Single(derived.GetMember("M", MemberTypes.Method, pub | BindingFlags.DeclaredOnly));

            Assert.Equal(1, new Repl.Type(typeof(int[])).GetArrayRank());
            Assert.Equal(3, new Repl.Type(typeof(int[,,])).GetArrayRank());
            // GetArrayRank gives the rank of the outer array: int[][,] is a one-dimensional array
            // of two-dimensional arrays (rank 1), and int[,][] is two-dimensional (rank 2). Both
            // are checked against the framework.
            Assert.Equal(typeof(int[][,]).GetArrayRank(), new Repl.Type(typeof(int[][,])).GetArrayRank());
            Assert.Equal(typeof(int[,][]).GetArrayRank(), new Repl.Type(typeof(int[,][])).GetArrayRank());
        }

        [Fact]
        public void StringPtrBufferShorterThanTheStringEndsWithANull()
        {
            Apex.CF.Win32API.StringPtr p = new Apex.CF.Win32API.StringPtr("abcdef");
            // A buffer of 4 characters keeps three characters plus the terminating null, so
            // "abcdef" reads back as "abc".
            p.SetBufferLength(4);
            Assert.Equal("abc", p.AsString);
            // Enlarging the buffer afterwards must not bring back "def"; the text stays "abc".
            p.SetBufferLength(10);
            Assert.Equal("abc", p.AsString);
            p.Dispose();
        }

        [Fact]
        public void EnvironmentRefusesFoldersItDoesNotMap()
        {
            // Personal and MyDocuments name the same enum value, and a folder outside the mapped
            // set is expected to throw NotImplementedException.
            Assert.Equal(Repl.Environment.SpecialFolder.Personal, Repl.Environment.SpecialFolder.MyDocuments);
            Assert.Throws<NotImplementedException>(() => Repl.Environment.GetFolderPath(Repl.Environment.SpecialFolder.ApplicationData));
        }
    }
}
