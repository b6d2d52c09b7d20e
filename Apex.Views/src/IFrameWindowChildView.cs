/*
 * A page view owned by a frame window, exposing its parent window, plan view and symbol insertion
 * point.
 */
using System.Runtime.InteropServices;
using TelleZo;
using Apex.DOM;

namespace Apex.Views
{
    /// <summary>
    /// Summary description for IFrameWindowChildView.
    /// </summary>
    [ComVisible(false) ]
    public interface IFrameWindowChildView:IPageView
    {
        FrameWindow ParentWindow{get;set;}
        PlanView PlanView{get;}
        Point2D SymbolInsertPoint{get;}
    }

}
