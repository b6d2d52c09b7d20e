using System;
using System.Collections;

namespace TelleZo
{
	/// <summary>
	/// A list of lines (segments, poly lines and lines).
	/// </summary>
	[Serializable]
	public class LineList : CollectionBase
	{
		public int Add(ILine line)
		{
			return List.Add(line);
		}

		public ILine this[int index]
		{
			get { return (ILine) List[index]; }
		}
	}
}
