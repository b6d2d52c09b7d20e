/*
 * Gives a read-only Name and a settable FullName; hidden from COM.
 */
using System.Runtime.InteropServices;

namespace Apex.DOM
{
	[ComVisible(false)]
	public interface INamedObject
	{
		string Name
		{
			get;
		}
		string FullName
		{
			get;
			set;
		}
	}
}
