/*
 * Contract for a dimension-entry input. It is opened with a first typed digit or a full digit
 * string for a view, and can be hidden. The managable form also returns the entered distance and
 * end point and takes additive and input-method settings.
 */
using System.Drawing;
using System.Runtime.InteropServices;
namespace Apex.Views
{
    [ComVisible(false)]
    public interface IDimensionEntry
    {
        void Show(char FirstDigit,Apex.Views.ViewIO.WindowViewIO CurrentView);
        void Hide();
        bool Active{get;}
        void InvalidateViewInput();

    }
    
    [ComVisible(false)]
    public interface IDimensionEntryManagable:IDimensionEntry
    {
        void Show(string AllDigits,Apex.Views.ViewIO.WindowViewIO CurrentView);
        void Show(string AllDigits,Apex.Views.ViewIO.WindowViewIO CurrentView,Point EndPoint);
        double Distance{get;}
        Point EndPoint{get;}
        Apex.Views.ViewIO.WindowViewIO CurrentView{get;}
        bool Additive{set;}
        eInputMethod InputMethod{set;}
    }

    /// <summary>
    /// Style in which typed distances are entered, set through InputMethod.
    /// </summary>
    public enum eInputMethod
    {
        Engineering = 0,
        Architectural = 1,
        Survey = 2
    }

}
