/*
 * Declares a window view that exposes the page it shows.
 */
namespace Apex.Views
{
   using System.Runtime.InteropServices;

	using Apex.DOM;
   using Apex.Views.DrawingTools;

	using TelleZo;
	
	
	[ComVisible(false)]
	public interface IPageView : IWindowView
   {

      Apex.DOM.Page ViewedPage
      {
         get;
      }

   }
}
