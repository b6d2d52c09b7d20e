/*
 * Text anchored at one vertex with a rotation and a scale factor that starts at 1. Every
 * constructor funnels into the first, with 0 as the default rotation, and the rotation is stored
 * after Angle's degree conversion. The vertex supplies the vertex set and is the only
 * sub-geometry.
 */
using System;
using System.Collections;

namespace TelleZo
{
	public class TextVertex : Geometry
	{
		private string m_Text;
		private IVertex m_V;
		private float m_Angle;
		private float m_Scale = 1f;

		public TextVertex(string text, IVertex v, float rotation)
		{
			m_Text = text;
			m_V = v;
			m_Angle = Convert.ToSingle(Angle.ToArcDeg(Angle.Deg(rotation)));
		}

		public TextVertex(string text, IVertex v)
			: this(text, v, 0.0f)
		{
		}

		public TextVertex(string text, Point2D p, float rotation)
			: this(text, new Vertex(p), rotation)
		{
		}

		public TextVertex(string text, Point2D p)
			: this(text, p, 0.0f)
		{
		}

		public TextVertex(string text, double x, double y, float rotation)
			: this(text, new Vertex(x, y), rotation)
		{
		}

		public TextVertex(string text, double x, double y)
			: this(text, x, y, 0.0f)
		{
		}

		public override IVertexCollection VertexSet
		{
			get { return m_V.VertexSet; }
		}

		public override void Rotate(Angle rotation)
		{
			base.Rotate(rotation);
		}

		public string Text
		{
			get { return m_Text; }
			set 
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Caller attempted to set Text = null. Use String.Empty instead.");
				}

				if (value != m_Text)
				{
					m_Text = value; 
					OnChanged();
				}
			}
		}

		public IVertex V
		{
			get { return m_V; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Caller attempted to set V = null.");
				}

				// Identity decides, not position: swapping in a different vertex at the same point
				// still reports a replacement with both the old and new vertex.
				if(!object.ReferenceEquals(value, m_V))
				{
					IVertex v = m_V;

					m_V = value;
					OnReplacedSubGeometry(v, value);
				}
			}
		}

		public float Rotation
		{
			get { return m_Angle; }
			set 
			{
				float rotation;

				rotation = Convert.ToSingle(Angle.ToArcDeg(Angle.Deg(value)));
				// The converted value is what gets compared, so a set that converts to the stored
				// angle raises no Changed event.
				if (rotation != m_Angle)
				{
					m_Angle = rotation;
					OnChanged();
				}
			}
		}

		protected override ICollection SubGeometry
		{
			get { return new IVertex[] { m_V }; }
		}
	}
}
