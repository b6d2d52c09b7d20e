/*
 * Text laid along a line: the line is fixed at construction, its vertices are exposed as the
 * text's own, and it is the single sub-geometry.
 */
using System;
using System.Collections;

namespace TelleZo
{
	[Serializable]
	public class TextLine : Geometry 
	{
		private string m_Text;
		private readonly ILine m_Line;

		public TextLine(string text, ILine line)
		{
			m_Text = text;
			m_Line = line;
		}

		public virtual string Text
		{
			get { return m_Text; }
			set 
			{
				// Changed is raised only when the string actually differs.
				if (value != m_Text)
				{
					m_Text = value;
					OnChanged();
				}
			}
		}

		public virtual ILine Line
		{
			get { return m_Line; }
		}

		#region Geometry Overrides

		public override IVertexCollection VertexSet
		{
			get { return m_Line.VertexSet; }
		}

		protected override ICollection SubGeometry
		{
			get { return new ILine[] { m_Line }; }
		}

		#endregion
	}
}
