/*
 * Wraps a string to provide a Split overload that caps the number of pieces returned.
 */
using System;
using Apex.CF.Replacements.Runtime.InteropServices;

namespace Apex.CF.Replacements
{
    public class String
    {
		private static readonly char[] WhiteChars = new char[] {
                '\u0009', '\u000a', '\u000b', '\u000c', '\u000d', '\u0020',
		'\u00a0', '\u2000', '\u2001', '\u2002', '\u2003', '\u2004',
		'\u2005', '\u2006', '\u2007', '\u2008', '\u2009', '\u200a',
		'\u200b', '\u3000', '\ufeff'};

		private string m_WrappedString;

		public String(string wrappedString)
		{
			m_WrappedString = wrappedString;
		}

		public string[] Split(char[] separator, int count)
		{
			// A null separator splits on the whitespace set above.
			if (separator == null)
				separator = WhiteChars;

			if (count < 0)
				throw new ArgumentOutOfRangeException();

			if (count == 0)
				return (new string[0]);
		
			// A count of 1 returns the whole wrapped string without splitting.
			if (count == 1)
			{
				string [] returnStrings = new string[1];
				returnStrings[0] = m_WrappedString.ToString();
				return returnStrings;
			}

			// The last kept piece is the rest of the string with its separators, so
			// splitting "a,b,c,d" on ',' with count 2 gives "a" and "b,c,d".
			string[]  substrings = m_WrappedString.Split(separator);

			// If we need to adjust the size of the string array
			if (substrings.Length > count)
			{
				// The last string is the rest, from after the separator that ends the string before it
				int start = 0;
				for (int i = 0; i < count-1; i++)
				{
					start += substrings[i].Length + 1;
				}
				substrings[count-1] = m_WrappedString.Substring(start);

				// Resize array
				string[] keptSubstrings = new string[count];
				Array.Copy(substrings, 0, keptSubstrings, 0, count);
				substrings = keptSubstrings;
			}

			return (substrings);
		}
    }
}
