using System;

namespace Apex.CF.Win32API
{
/// <summary>
/// The fixed-length string structs keep their characters packed as UTF-16 code units in their
/// integer fields, four per UInt64 (two per UInt32), the first character in the low bits.
/// </summary>
internal class PackedChars
{
	public static char[] Unpack(UInt64[] words, int charCount)
	{
		char[] chars = new char[charCount];
		for (int i = 0; i < charCount; i++)
			chars[i] = (char)(words[i / 4] >> (16 * (i % 4)));
		return chars;
	}

	// Characters past the struct's length are dropped; missing ones are left as '\0'.
	public static UInt64[] Pack(char[] chars, int charCount)
	{
		UInt64[] words = new UInt64[(charCount + 3) / 4];
		for (int i = 0; i < charCount && i < chars.Length; i++)
			words[i / 4] |= (UInt64)chars[i] << (16 * (i % 4));
		return words;
	}
}

public partial struct String16Chars
{
	public char[] AsChars
	{	get { return PackedChars.Unpack(new UInt64[] { sz1, sz2, sz3, sz4 }, 16); }
		set
		{	UInt64[] words = PackedChars.Pack(value, 16);
			sz1 = words[0]; sz2 = words[1]; sz3 = words[2]; sz4 = words[3];
		}
	}

	public char this[int index]
	{	get { return AsChars[index]; }
		set
		{	char[] chars = AsChars;
			chars[index] = value;
			AsChars = chars;
		}
	}
}

public partial struct String8Chars
{
	public char[] AsChars
	{	get { return PackedChars.Unpack(new UInt64[] { sz1, sz2 }, 8); }
		set
		{	UInt64[] words = PackedChars.Pack(value, 8);
			sz1 = words[0]; sz2 = words[1];
		}
	}
}

public partial struct String4Chars
{
	public char[] AsChars
	{	get { return PackedChars.Unpack(new UInt64[] { sz1 }, 4); }
		set { sz1 = PackedChars.Pack(value, 4)[0]; }
	}
}

public partial struct String2Chars
{
	public char[] AsChars
	{	get { return PackedChars.Unpack(new UInt64[] { sz1 }, 2); }
		set { sz1 = (UInt32)PackedChars.Pack(value, 2)[0]; }
	}
}

}
