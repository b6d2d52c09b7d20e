using System;
using System.Collections;
using Apex.SceneGraph.Core;

namespace TelleZo
{
	/// <summary>
	/// The geometries of an entity. A geometry may sit in several sets at once; the set does not
	/// own it. Enumeration yields a <see cref="GeometryNode"/> for each geometry.
	/// </summary>
	[Serializable]
	public class GeometrySet : Geometry, IEnumerable
	{
		private readonly ArrayList m_Geometries = new ArrayList();

		public GeometrySet()
		{
		}

		public int Count
		{
			get { return m_Geometries.Count; }
		}

		public IGeometry this[int index]
		{
			get { return (IGeometry) m_Geometries[index]; }
		}

		public virtual int Add(IGeometry geometry)
		{
			int index = m_Geometries.Add(geometry);
			OnAddedSubGeometry(geometry);
			return index;
		}

		public void Remove(IGeometry geometry)
		{
			int index = m_Geometries.IndexOf(geometry);
			if (index != -1)
			{
				m_Geometries.RemoveAt(index);
				OnRemovedSubGeometry(geometry);
			}
		}

		public bool Contains(IGeometry geometry)
		{
			return m_Geometries.Contains(geometry);
		}

		public int IndexOf(IGeometry geometry)
		{
			return m_Geometries.IndexOf(geometry);
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList nodes = new ArrayList(m_Geometries.Count);
			foreach (IGeometry geometry in m_Geometries)
				nodes.Add(new GeometryNode(geometry));
			return nodes.GetEnumerator();
		}

		#region Geometry Overrides

		public override IVertexCollection VertexSet
		{
			get
			{
				VertexSet vertices = new VertexSet();
				foreach (IGeometry geometry in m_Geometries)
					vertices.AddRange(geometry.VertexSet);
				return vertices;
			}
		}

		protected override ICollection SubGeometry
		{
			get { return m_Geometries; }
		}

		#endregion

		/// <summary>
		/// Finds the vertex or line segment (as the filter allows) nearest to p and closer than
		/// distance, which is then tightened to the distance found.
		/// </summary>
		/// <returns>
		/// The geometry path of the hit, leaf first (e.g. segment, poly line, line), or null.
		/// A line holding a single segment is left out of the path.
		/// </returns>
		internal IList FindNearest(Point2D p, ref double distance, GeometryFlag filter)
		{
			IList nearest = null;
			Apex.Collections.PreorderEnumerator preorder = new Apex.Collections.PreorderEnumerator(this);
			while (preorder.MoveNext())
			{
				double d;
				object current = preorder.Current;
				if ((filter & GeometryFlag.Point) != 0 && current is IVertex)
					d = p.Distance(((IVertex) current).Position);
				else if ((filter & GeometryFlag.LineSegment) != 0 && current is LineSegment)
					d = ((LineSegment) current).Distance(p);
				else
					continue;

				if (d < distance)
				{
					distance = d;
					nearest = new ArrayList();
					IList path = preorder.CurrentPath;
					for (int i = 0; i < path.Count; i++)
					{
						object g = path[i];
						Line line = g as Line;
						if (g is IGeometry && g != this && (line == null || line.Current is PolyLine))
							nearest.Add(g);
					}
				}
			}
			return nearest;
		}

		/// <summary>
		/// The empty geometry set of entities created without geometry.
		/// </summary>
		internal sealed class EmptySet : GeometrySet
		{
			public static readonly EmptySet Instance = new EmptySet();

			private EmptySet()
			{
			}

			public override int Add(IGeometry geometry)
			{
				throw new NotSupportedException("The empty geometry set cannot be changed.");
			}
		}
	}
}
