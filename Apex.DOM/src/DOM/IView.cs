/*
 * Declares closing, focusing and reading a view's outer and client sizes.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace Apex.DOM
{
    [ComVisible(false)]
    public interface IView 
	{
		void Close();
		bool Focus();

		Size Size
		{
			get;
		}

		Size ClientSize
		{
			get;
		}
	}
}
