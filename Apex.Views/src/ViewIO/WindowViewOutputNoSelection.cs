/*
 * With nothing selected, a left press grabs the vertex nearest the cursor within the drawing's
 * default tolerance. Once the cursor moves farther than Pixel2WorldTolerance from that vertex, a
 * single move tool is created and started on it; the end-vertex tool is used when Shift is held.
 * m_clickedV and m_moveVertexTool carry this state between press, move and release, and any
 * release goes to ButtonUpHandler.
 */
using TelleZo;
using Apex.Views.DrawingTools;
using System.Windows.Forms;
using System.Drawing;
using Apex.CF.Replacements.Windows.Forms;

namespace Apex.Views.ViewIO
{
	public class WindowViewOutputNoSelection : WindowViewOutput
	{
		protected internal WindowViewOutputNoSelection(IFrameWindowChildView ActiveView, IDimensionEntry DimEntry) : base(ActiveView, DimEntry)
		{
		}
		public override void ButtonDownHandler()
		{
			// A parameterless press while a vertex is held acts as a release instead.
			if ((m_clickedV != null)) {
				ButtonUpHandler();
				return;
			}
			System.Drawing.Point cursor = m_view.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position);
			ButtonDownHandler(cursor.X, cursor.Y);
		}
		public void ButtonDownHandler(int x, int y)
		{
			// Cleared first so a press that hits no vertex leaves nothing held and skips the base
			// press handling.
			m_clickedV = null;
			m_clickedV = m_view.FindVertexNear(new Vertex(m_view.ControlToWorldPoint(x, y)), m_application.DrawingEnvironment.DefaultTolerance);
			if ((m_clickedV != null)) {
				base.ButtonDownHandler();
			}
		}
		public override void MoveCursor(Angle angle)
		{
			// After base handling moves the cursor, the new position is passed to MoveHandler so
			// the drag threshold is checked.
			if ((m_clickedV != null && m_moveVertexTool == null)) {
				base.MoveCursor(angle);
				System.Drawing.Point cursor = m_view.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position);
				MoveHandler(cursor.X, cursor.Y);
				return;
			}
			base.MoveCursor(angle);
		}
		public override void MoveHandler(int x, int y)
		{
			if ((m_moveVertexTool == null)) {
				// Assumes m_clickedV is set; the tool is built only once, so later moves go
				// straight to the base handler.
				if ((m_clickedV.Position.Distance(m_view.ControlToWorldPoint(x, y)) > Pixel2WorldTolerance)) {
					if (((Apex.CF.Replacements.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)) {
						this.m_moveVertexTool = new MoveEndVertexTool(m_page);
					} else {
						this.m_moveVertexTool = new MoveVertexTool(m_page);
					}
					m_moveVertexTool.POBSnapTolerance = Pixel2WorldTolerance;
					m_moveVertexTool.StartMove(m_clickedV);
				}
			}
			base.MoveHandler(x, y);
		}
		protected override void WindowViewIO_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button == System.Windows.Forms.MouseButtons.Left)) {
				ButtonDownHandler(e.X, e.Y);
			}
		}
		protected override void WindowViewIO_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (((m_clickedV != null && e.Button == System.Windows.Forms.MouseButtons.Left))) {
				MoveHandler(e.X, e.Y);
			}
		}
		protected override void WindowViewIO_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ButtonUpHandler();
		}
		protected override void ViewIO_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			base.ViewIO_KeyDown(sender, e);
		}
	}
}
