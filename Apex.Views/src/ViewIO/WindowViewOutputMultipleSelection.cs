/*
 * Overrides the three mouse handlers with empty bodies, so pressing, moving or releasing the mouse
 * in the view does nothing while several items are selected. Keyboard and other input handling is
 * inherited unchanged from WindowViewOutput.
 */
using System.Windows.Forms;
using TelleZo;
using Apex.CF.Replacements.Windows.Forms;

namespace Apex.Views.ViewIO
{
	public class WindowViewOutputMultipleSelection : WindowViewOutput
	{
		/// <summary>
		/// Passes the view and dimension entry straight to the base constructor; this class adds no
		/// state of its own.
		/// </summary>
		protected internal WindowViewOutputMultipleSelection(IFrameWindowChildView ActiveView, IDimensionEntry DimEntry) : base(ActiveView, DimEntry)
		{
		}
		/// <summary>
		/// WindowViewOutputMultipleSelection responds to all events, but defines none of them
		/// </summary>
		protected override void WindowViewIO_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		/// <summary>
		/// WindowViewOutputMultipleSelection responds to all events, but defines none of them
		/// </summary>
		protected override void WindowViewIO_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		/// <summary>
		/// WindowViewOutputMultipleSelection responds to all events, but defines none of them
		/// </summary>
		protected override void WindowViewIO_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
	}
}
