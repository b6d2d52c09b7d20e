/*
 * Holds a framework BinaryWriter passed to its constructor, which no other member uses.
 */
using System.IO;

namespace Apex.CF.Replacements.IO
{
    public class BinaryWriter
	{
		private System.IO.BinaryWriter MyBinaryWriter;

		public BinaryWriter(System.IO.BinaryWriter writer)
		{
			MyBinaryWriter = writer;
		}
	}
}
