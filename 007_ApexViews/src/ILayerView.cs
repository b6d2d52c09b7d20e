namespace Apex.Views
{
   using System.Runtime.InteropServices;

	using Apex.DOM;
	using Apex.View;
   using Apex.Views.DrawingTools;

	using Apex.Library;
	using TelleZo;
	using Apex.WindowsAndMessaging;	
	
	[ComVisible(false)]
	public interface ILayerView : IWindowView
   {

      Apex.DOM.Layer ViewedLayer
      {
         get;
      }

   }
}
