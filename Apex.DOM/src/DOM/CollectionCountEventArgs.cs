/*
 * Event data carrying a collection's count from before a change.
 */
namespace Apex.DOM {
	using System;

	public class CollectionCountEventArgs : EventArgs{
		private readonly int oldcount;
		public CollectionCountEventArgs(int OldCount){
			oldcount = OldCount;
		}
		public int OldCount{
			get { return oldcount; }
		}
	}
}
