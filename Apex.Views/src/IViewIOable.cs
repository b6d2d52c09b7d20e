using System.Runtime.InteropServices;
namespace Apex.Views
{
    /// <summary>
    /// A window that has a current view input/output (the drawing input or the editing output).
    /// </summary>
    [ComVisible(false)]
    public interface IViewIOable
    {
        Apex.Views.ViewIO.WindowViewIO CurrentView{get;}
    }
}
