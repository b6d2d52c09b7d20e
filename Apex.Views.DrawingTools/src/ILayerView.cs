/*
 * Declares a window view that exposes the layer it shows.
 */
namespace Apex.Views
{
   using System.Runtime.InteropServices;

	using Apex.DOM;
   using Apex.Views.DrawingTools;

	using TelleZo;
	
	[ComVisible(false)]
	public interface ILayerView : IWindowView
   {

      Apex.DOM.Layer ViewedLayer
      {
         get;
      }

   }
}
