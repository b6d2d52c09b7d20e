/*
 * Supplies shared empty enumerator and collection instances backed by zero-length object arrays.
 */
using System.Collections;

namespace Apex.Collections {
	public sealed class EmptyCollection {
		private EmptyCollection() { }

		public static readonly IEnumerator Enumerator = new object[]{}.GetEnumerator();

		public static readonly ICollection Instance = new object[]{};
	}
}
