/*
 * Declares the callback signature for line events raised by a line tool.
 */
namespace Apex.Views.DrawingTools
{
   using TelleZo;
   
   public delegate void LineEventHandler(LineTool sender, LineEventArgs e);

}
