/*
 * Empty common base type for the geometry and segment delete tools.
 */
namespace Apex.Views.DrawingTools
{
	public class DeleteTool
	{
		public DeleteTool()
		{
		}
	}
}
