/*
 * Symbol is a named TelleZo symbol with a default size and a unit, and its identity comes from
 * Name alone. HasGeometries asks GetExtent and reads an infinite value as having no geometry. The
 * explicit Apex.Collections members cast the untyped value and pass the call on to the base
 * class's typed list methods.
 */
namespace Apex.Symbols
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	
	using Apex;
	using Apex.Collections;
	using TelleZo;
	using Apex.SceneGraph;
	
	[Serializable]
	public class Symbol : TelleZo.Symbol, Apex.Collections.IList, Apex.Collections.ICollection, Apex.Collections.IEnumerable
	{
		public Vector2D DefaultSize;
		public LinearUnits Unit;
		
		public Symbol()
		{
		}
		
		public Symbol(string name)
		{
			Name = name;
		}
		
		public bool HasGeometries
		{
			get
			{
				double extent;
				// All four outputs share one variable, so only one bound is tested.
				GetExtent(out extent,out extent,out extent,out extent);
				return !double.IsInfinity(extent);
			}
		}
		
		public override string ToString()
		{
			return Name;
		}
		
		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}
		
		/// <summary>
		/// Two symbols with the same name are equal, which matches GetHashCode hashing only the
		/// name.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (obj is Symbol && Name == ((Symbol)obj).Name);
		}
		
		#region IList Members

		object Apex.Collections.IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				// A value that is not a Symbol throws InvalidCastException here.
				this[index] = (Symbol)value;
			}
		}

		#region IList Members

		void Apex.Collections.IList.Remove(object value)
		{
			Remove((Node)value);
		}

		int Apex.Collections.IList.Add(object value)
		{
			return Add((Node)value);
		}

		void Apex.Collections.IList.Insert(int index, object value)
		{
			Insert(index, (Node)value);
		}

		void Apex.Collections.IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator Apex.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region ICollection Members

		int Apex.Collections.ICollection.Count
		{
			get
			{
				return Count;
			}
		}

		#endregion

		#endregion
	}
}
