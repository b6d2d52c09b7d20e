/*
 * Declares minimal collection contracts: enumeration, a read-only Count, and an index-based list
 * that adds, inserts and removes untyped object values.
 */
namespace Apex.Collections {
	public interface IEnumerable
	{
	    System.Collections.IEnumerator GetEnumerator();
	}

	public interface ICollection : IEnumerable
	{
	    int Count {
	        get;
	    }
	}

	public interface IList : ICollection, IEnumerable
	{
	    object this[int index] {
	        get;
	        set;
	    }

	    int Add(object value);
	    void Insert(int index, object value);
	    void Remove(object value);
	    void RemoveAt(int index);
	}
}
