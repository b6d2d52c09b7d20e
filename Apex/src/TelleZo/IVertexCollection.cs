using System;
using System.Collections;

namespace TelleZo
{
	/// <summary>
	/// Provides a collection of vertices that is itself a geometric object.
	/// </summary>
	public interface IVertexCollection : IGeometry, ICollection
	{
		/// <summary>
		/// Adds a vertex to the collection.
		/// </summary>
		void Add(IVertex vertex);
		/// <summary>
		/// Adds the vertices of another collection to the collection.
		/// </summary>
		void AddRange(IVertexCollection vertices);
	}
}
