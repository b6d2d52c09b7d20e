/*
 * Represents an area code placed in a drawing. It copies a template AreaCode's settings and links
 * to a scene Entity whose geometry gives its perimeter and its open or closed status. Status and
 * Perimeter pass each ILine in the entity's geometry to a callback through AllGeometries. The
 * callbacks update the shared fields m_status or m_lengths, so each read recomputes the value.
 */
using System;
using TelleZo;
using Apex.SceneGraph;
using Apex.SceneGraph.Core;
using Apex.CF;

namespace Apex.Areas
{
	[Serializable]
	public class AreaDefined : AreaCode
	{
		private AreaDefinedStatus m_status;
		private double m_lengths;
		private Entity m_entity;

		public AreaDefined(string Code) : base(Code)
		{
		}

		public AreaDefined(AreaCode AreaCodeSource) : base(AreaCodeSource.AreaCodeKey)
		{
			this.AreaDescription = AreaCodeSource.AreaDescription;
			this.AreaName = AreaCodeSource.AreaName;
			this.AreaType = AreaCodeSource.AreaType;
			this.AutoPostArea = AreaCodeSource.AutoPostArea;
			this.AutoPostName = AreaCodeSource.AutoPostName;
			this.BreakdownType = AreaCodeSource.BreakdownType;
			this.CalcType = AreaCodeSource.CalcType;
			this.DimensionType = AreaCodeSource.DimensionType;
			this.IncludeSubTotal = AreaCodeSource.IncludeSubTotal;
			this.Multiplier = AreaCodeSource.Multiplier;
			// A missing template style becomes an empty StyleClass, so Style is non-null after
			// this constructor; otherwise the template's Clone result is used.
			this.Style = AreaCodeSource.Style == null ? new StyleClass() : AreaCodeSource.Style.Clone() as StyleClass;
			this.SubtractAreaCodeKey = AreaCodeSource.SubtractAreaCodeKey;
			this.Height = AreaCodeSource.Height;
		}

		public Entity AreaCodeNode
		{
			get { return m_entity; }
			// Gives the entity this code's Style. Assigning null throws NullReferenceException on
			// the next line.
			set
			{
				m_entity = value;
				m_entity.Style = Style;
			}
		}

		public AreaDefinedStatus Status
		{
			get
			{
				// While Drawing, the geometry is not checked. Otherwise the status resets to
				// Closed, and any line that is not closed turns it to Open.
				if (m_status == AreaDefinedStatus.Drawing)
					return AreaDefinedStatus.Drawing;

				m_status = AreaDefinedStatus.Closed;
				this.AllGeometries(
					new GeoCallBack(CheckStatuses));
				return m_status;
			}
			set { m_status = value; }
		}

		public double Perimeter
		{
			get
			{
				// Reset on every read, since CalcPerimeter adds into this field.
				m_lengths = 0;
				this.AllGeometries(new GeoCallBack(CalcPerimeter));
				return m_lengths;
			}
		}

		public void ResetStatus()
		{
			m_status = AreaDefinedStatus.Closed;
		}

		private void CheckStatuses(ILine line)
		{
			if (m_status == AreaDefinedStatus.Open)
				return;

			if (!line.IsClosed)
				m_status = AreaDefinedStatus.Open;
		}

		private void CalcPerimeter(ILine line)
		{
			m_lengths += line.Length;
		}

		private delegate void GeoCallBack(ILine line);

		/// <summary>
		/// Does nothing without an entity, so Perimeter then reads 0 and Status reads Closed unless
		/// Drawing is set. Geometry that is not an ILine is skipped.
		/// </summary>
		private void AllGeometries(GeoCallBack CallBack)
		{
			if (AreaCodeNode == null) return;

			ILine geometry;
			foreach (GeometryNode node in AreaCodeNode.Geometry)
			{
				geometry = node.Geometry as ILine;
				if (geometry != null) 
					CallBack(geometry);
			}
		}
	}

	public enum AreaDefinedStatus
	{
		Closed,
		Open,
		Drawing
	}
}
