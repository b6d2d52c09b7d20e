/*
 * Builds the Base64 encode and decode byte tables once, in the static constructor, and shares them
 * through read-only properties. An encoder indexes EncodeTable by a 6-bit value, and a decoder
 * indexes DecodeTable by a character code.
 */
using System.Resources;

namespace System.Security.Cryptography {
	[MonoTODO ("Put me in a separate file")]
	internal sealed class Base64Table {

		static private string ALPHABET = 
			"ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

		// convert to bytes once for all
		static private byte[] encodeTable;

		// convert to bytes once for all; 
		// indexed by char will have holes with invalid 255 value
		static private byte[] decodeTable;
		/// <summary>
		/// Runs once before first use, so both tables are complete before any property returns
		/// them.
		/// </summary>
		static Base64Table () 
		{
			int l = ALPHABET.Length;
			encodeTable = new byte[l];
			for (int i = 0; i < l; i++) {
				encodeTable[i] = (byte) ALPHABET [i];
			}
			// The size is 'z' + 1, which is 123 entries, because 'z' is the highest character code
			// in the alphabet. A character code above 122 is outside the array and throws, so
			// callers must check the range before indexing.
			decodeTable = new byte[ (byte) 'z' + 1];
			for (int j = 0; j < decodeTable.Length; j ++) {
				decodeTable [j] = 255;
			}
			for (int i = 0; i < l; i++) {
				char c = ALPHABET [i];
				// For example, 'A' maps to 0, 'a' to 26, '0' to 52 and '/' to 63, while '=' keeps
				// 255.
				decodeTable [c] = (byte) i;
			}
		}

		private Base64Table () {}

		/// <summary>
		/// Returns the shared array itself, so a caller that writes into it changes the table for
		/// every other user.
		/// </summary>
		static internal byte[] EncodeTable {
			get { return encodeTable; }
		}

		static internal byte[] DecodeTable {
			get { return decodeTable; }
		}
	}

}
