namespace Apex.DOM
{
	/// <summary>
	/// The frame window a child view sits in (IFrameWindowChildView.ParentWindow); callers only hold it.
	/// </summary>
	public abstract class FrameWindow
	{
	}
}
