namespace Apex.Views
{
   using System.Runtime.InteropServices;

	using Apex.DOM;
   using Apex.Views.DrawingTools;

	using TelleZo;
	
	/// <summary>
	/// A base interface for implementing any view within Apex.
	/// </summary>
	[ComVisible(false)]
	public interface IWindowView : Apex.DOM.IView
   {

		void SetActiveViewAndDocument();

      void EnableInput(LineTool linetool);
      void DisableInput();

	}
}
