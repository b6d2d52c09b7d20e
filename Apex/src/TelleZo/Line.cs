using System;
using System.Collections;

namespace TelleZo
{
	/// <summary>
	/// The line a drawing tool puts into an entity: its <see cref="Current"/> geometry is a single
	/// segment, or a <see cref="PolyLine"/> once more segments are chained to it.
	/// </summary>
	[Serializable]
	public class Line : Geometry, ILine
	{
		private ILine m_Current;

		public Line(ILine current)
		{
			m_Current = current;
		}

		public ILine Current
		{
			get { return m_Current; }
			set
			{
				ILine line = m_Current;
				m_Current = value;
				OnReplacedSubGeometry(line, value);
			}
		}

		#region ILine Members

		public bool IsClosed
		{
			get { return m_Current.IsClosed; }
		}

		public IVertex V1
		{
			get { return m_Current.V1; }
			set { m_Current.V1 = value; }
		}

		public IVertex V2
		{
			get { return m_Current.V2; }
			set { m_Current.V2 = value; }
		}

		public double Length
		{
			get { return m_Current.Length; }
		}

		public Point2D Interpolate(double u)
		{
			return m_Current.Interpolate(u);
		}

		public IEnumerator GetEnumerator()
		{
			return new ILine[] { m_Current }.GetEnumerator();
		}

		#endregion

		#region Geometry Overrides

		public override double Area
		{
			get { return m_Current.Area; }
		}

		public override bool IsSimple
		{
			get { return m_Current.IsSimple; }
		}

		public override IVertexCollection VertexSet
		{
			get { return m_Current.VertexSet; }
		}

		protected override ICollection SubGeometry
		{
			get { return new ILine[] { m_Current }; }
		}

		#endregion
	}
}
