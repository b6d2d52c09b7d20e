/*
 * Mutable point geometry whose only state is its position. A position change raises
 * PositionChanged and then the general Changed notification, and the vertex serves as its own
 * one-element vertex set.
 */
using System;
using System.Runtime.CompilerServices;

namespace TelleZo
{
	[Serializable]
	public partial class Vertex : Geometry, IVertex
	{
		private Point2D m_Point;
		private PositionChangedHandler m_PositionChanged;

		public delegate void PositionChangedHandler(Vertex sender, EventArgs e);

		#region Constructors

		public Vertex()
		{
		}

		public Vertex(Point2D p)
		{
			m_Point = p;
		}

		#endregion

		#region Geometry Overrides

		public override IVertexCollection VertexSet
		{
			// A new single-element list is built on every read.
			get { return new VertexList(new IVertex[] { this }); }
		}

		/// <summary>
		/// A single point gives a zero-size extent at that point.
		/// </summary>
		public override void GetExtent(out double minX, out double minY, out double maxX, out double maxY)
		{
			Point2D p = this.Position;
			minX = maxX = p.X;
			minY = maxY = p.Y;
		}

		#endregion

		#region IVertex Members

		public double X
		{
			get { return this.Position.X; }
			// Goes through Position, so editing one coordinate raises the same events.
			set { this.Position = new Point2D(value, this.Y); }
		}

		public double Y
		{
			get { return this.Position.Y; }
			set { this.Position = new Point2D(this.X, value); }
		}

		public virtual Point2D Position
		{
			get { return m_Point;}
			set
			{
				// Assigning an equal point raises no events.
				if (value != m_Point)
				{
					m_Point = value;
					OnPositionChanged();
				}
			}
		}

		#endregion
		#region IVertex Events
		public event PositionChangedHandler PositionChanged
		{
			// Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
			// calls are serialized.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_PositionChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_PositionChanged -= value;
			}
		}
		#endregion

		protected void OnPositionChanged()
		{
			// PositionChanged subscribers run before the general change notification.
			if (m_PositionChanged != null)
				m_PositionChanged(this, EventArgs.Empty);

			OnChanged();
		}

		public override string ToString()
		{
			return String.Format("<VERTEX id={0} position={1}/>", this.GetHashCode(), this.Position);
		}
	}
}
