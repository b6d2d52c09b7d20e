/*
 * Extends the down-and-drag view input so the Delete key backs out the last segment of a shape
 * being drawn by undoing document commands. Every other key goes to the base handler.
 */
using System.Windows.Forms;

using Apex;
using Apex.SceneGraph;
using TelleZo;


using Apex.Views;
using Apex.Views.DrawingTools;
using Apex.Views.ViewIO;

using static Apex.Views.ViewIO.WindowViewInput;

namespace PlusDraw
{
	public class PlusDrawWindowViewInput : WindowViewInputDownAndDrag
	{
		public PlusDrawWindowViewInput(IFrameWindowChildView ActiveView, IDimensionEntry DimEntry)
			: base(ActiveView, DimEntry)
		{
		}

		/// <summary>
		/// Acts only when the rubber-band geometry is a NewShapeTool. With the rubber line showing,
		/// a segment with length takes one undo, and a zero-length one with geometry present takes
		/// three.
		/// </summary>
		public void RemoveLastLineSegment()
		{
			if(m_rubberingGeo is NewShapeTool)
			{
				NewShapeTool shapeTool = (NewShapeTool)m_rubberingGeo;
				if(shapeTool.RubberLineVisible == true)
				{
					if(shapeTool.CurrentSegment.Length != 0)
					{
						m_document.Commands.UnDo();
					}
					else
					{
						if(shapeTool.ActiveEntity.Geometry.Count > 0)
						{
							m_document.Commands.UnDo();
							m_document.Commands.UnDo();
							m_document.Commands.UnDo();
						}
					}
				}
				else if(shapeTool.LastSegment != null)
				{
					if(shapeTool.ActiveEntity.Geometry.Count > 0)
					{
						// With the rubber line hidden, undo happens only when the first geometry
						// is a Line whose Current is set.
						if(shapeTool.ActiveEntity.Geometry[0] is Line)
						{
							Line l = (Line)shapeTool.ActiveEntity.Geometry[0];
							if(l.Current != null)
							{
								// Delete the segment
								m_document.Commands.UnDo();
								// Delete the grip point for the segment
								m_document.Commands.UnDo();
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Delete is handled here and never reaches the base handler.
		/// </summary>
		override protected void ViewIO_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Delete:
				{
					RemoveLastLineSegment();
					break;
				}

				default:
				{
					base.ViewIO_KeyDown (sender, e);
					break;
				}
			}
		}
	}
}
