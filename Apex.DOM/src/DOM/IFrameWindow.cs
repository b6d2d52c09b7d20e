/*
 * Contract for a frame window: its views, owning document, settings save, activation, close
 * callback and shutdown flag; cloneable, disposable and hidden from COM.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.DOM
{
	[ComVisible(false)]
	public interface IFrameWindow : ICloneable, IDisposable
	{
		WindowViews Views
		{
			get;
		}
		int WindowNumber
		{
			set;
		}

		Document OwnerDocument
		{
			get;
		}

		void SaveSettings ();

		FileCloseDelegate FileCloseMethod
		{
			get;
		}

		string Name
		{
			get;
		}

		void Activate();
		bool Terminating
		{
			get;
		}
	}
}
