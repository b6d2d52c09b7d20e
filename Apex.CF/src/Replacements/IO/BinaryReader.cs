/*
 * Holds a framework BinaryReader passed to its constructor, which no other member uses.
 */
using System.IO;

namespace Apex.CF.Replacements.IO
{
	public class BinaryReader
	{
		private System.IO.BinaryReader MyBinaryReader;

		public BinaryReader(System.IO.BinaryReader reader)
		{
			MyBinaryReader = reader;
		}
	}
}
