/*
 * Collection of vertices built on Apex.Collections.Set, with Add and AddRange passing through to
 * the base. The geometry members give fixed answers: zero area, not empty, not simple, an all-zero
 * extent, and transforms that leave it as it is.
 */
using System;
using Apex.Collections;

namespace TelleZo
{
	/// <summary>
	/// Unordered collection of unique vertices.
	/// </summary>
	[Serializable]
	internal class VertexSet : Apex.Collections.Set, IVertexCollection
	{
		#region Constructors
		public VertexSet()
		{
		}
		public VertexSet(IVertexCollection vertices)
			: base(vertices)
		{
		}
		#endregion

		#region IVertexCollection Members

		public void Add(IVertex vertex)
		{
			base.Add(vertex);
		}

		public void AddRange(IVertexCollection vertices)
		{
			base.AddRange(vertices);
		}

		#endregion

		#region IGeometry Members

		public double Area
		{
			get { return 0.0; }
		}

		public bool IsEmpty
		{
			get { return false; }
		}

		public bool IsSimple 
		{
			get { return false; }
		}

		IVertexCollection IGeometry.VertexSet
		{
			// Returned as is, so the vertex set of a set is the set itself.
			get { return this; }
		}

		public void GetExtent(out double minX, out double minY, out double maxX, out double maxY)
		{
			// Reports a zero extent at the origin whatever the contents, and ExtentUnion below
			// leaves a running box unchanged.
			minX = minY = maxX = maxY = 0.0;
		}

		public void ExtentUnion(ref double minX, ref double minY, ref double maxX, ref double maxY)
		{
			// -- Do nothing.
		}

		public void Translate(Vector2D vector)
		{
			// -- Do nothing.
		}

		public void Rotate(Angle rotation)
		{
			// -- Do nothing.
		}

		public void RotateAt(Angle rotation, Point2D center)
		{
			// -- Do nothing.
		}

		public void Scale(Vector2D vector)
		{
			// -- Do nothing.
		}

		public void ScaleAt(Vector2D vector, Point2D center)
		{
			// -- Do nothing.
		}

		#endregion

		#region IGeometry Events

		/// <summary>
		/// Handlers are kept in the shared Geometry.EventHandlers store, keyed by this instance.
		/// </summary>
		public event EventHandler Changed
		{
			add
			{
				Geometry.EventHandlers.AddHandler(this, value);
			}
			remove
			{
				Geometry.EventHandlers.RemoveHandler(this, value);
			}
		}

		#endregion
	}
}
