/*
 * Declares an IList that raises a Changed event whose handlers get the sender and
 * CollectionCountEventArgs; hidden from COM.
 */
using System.Runtime.InteropServices;
using System.Collections;

namespace Apex.DOM
{
	public delegate void CollectionCountChangeEventHandler(object sender, CollectionCountEventArgs e);

	[ComVisible(false)]

	public interface ICollectionWithChangeEvent : IList
	{
		event CollectionCountChangeEventHandler Changed;
	}
}
