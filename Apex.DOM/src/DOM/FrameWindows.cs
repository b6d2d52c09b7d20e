/*
 * Keeps an ordered list of frame windows under a parent object. Each add or remove renumbers the
 * windows of the affected window's document and then raises Changed with the count from before the
 * change. Both Remove overloads throw if the window is absent, while both indexers return null
 * instead of throwing. Clearing the list first clears every window's Views.
 */
using System;
using System.Collections;

namespace Apex.DOM
{
	[Serializable()] 
	public class FrameWindows : CollectionBase, ICollectionWithChangeEvent 
	{
		public FrameWindows(Object Parent)
		{
			m_parent = Parent;
		}

		public static Application  Application
		{
			get
			{
				return Apex.DOM.Application.theApp;
			}
		}

		public Object Parent
		{
			get
			{
				return m_parent;
			}
		}

		public IFrameWindow Add(IFrameWindow ExistingFrameWindow)
		{
			List.Add(ExistingFrameWindow);
			UpdateFrameWindowWindowNumbers(ExistingFrameWindow.OwnerDocument);
			// Count already includes the new window, so Count - 1 is the count before the add.
			OnOpenWindowChange(Count - 1);
			return ExistingFrameWindow;
		}
        
		public void Remove(int Index) 
		{
			if (Index > Count - 1 || Index < 0) 
			{
				throw new System.ApplicationException("Window object does not exist.");
			}
			IFrameWindow window = (IFrameWindow)List[Index];
			List.RemoveAt(Index);
			UpdateFrameWindowWindowNumbers(window.OwnerDocument);
			// The window is already gone from the list, so Count + 1 is the count before the
			// removal.
			OnOpenWindowChange(Count + 1);
		}


		public void Remove(IFrameWindow window)
		{
			if (!(List.Contains(window)))
			{
				throw new System.ApplicationException("Window object does not exist.");
			}

			List.Remove(window);
			UpdateFrameWindowWindowNumbers(window.OwnerDocument);
			OnOpenWindowChange(Count + 1);
		}


		public IFrameWindow this[int Index]  
		{
			get  
			{
				if (Index > Count - 1 || Index < 0) 
				{
					return null;
				}
				return (IFrameWindow)List[Index];
			}
		}


		public IFrameWindow this[string Name] 
		{
			get  
			{
				IFrameWindow ReturnVal = null;
				// Returns the first window whose Name matches, or null if none does.
				foreach (IFrameWindow Win in this)  
				{
					if (Win.Name == Name) 
					{
						ReturnVal = Win;
						break;
					}
				}
				return ReturnVal;
			}
		}


		protected override void OnClear() 
		{
			for (int cnt = 0; cnt < Count; cnt++) 
			{
				((IFrameWindow)List[cnt]).Views.Clear();
			}
		}


		/// <summary>
		/// Numbers only the windows owned by ThisDoc, in list order. A lone window gets 0, while
		/// several are numbered from 1; for example, three windows get 1, 2 and 3.
		/// </summary>
		private void UpdateFrameWindowWindowNumbers(Document ThisDoc) 
		{
			//'Create an array of the FrameWindows for ThisDoc
			IFrameWindow[] ArrayOfFrameWindows = new IFrameWindow[Count];
			int ArrayCount = 0;
			foreach (IFrameWindow Win in this) 
			{
				//'Check to see if this Frame Window Belongs to this document
				if (Win.OwnerDocument == ThisDoc) 
				{
					//'Add to Array
					ArrayOfFrameWindows[ArrayCount++] = Win;
				}
			}
			//' If number of windows greater than 1 start windownumbers at 1
			int CountStart = (ArrayCount > 1 ? 1 : 0);
			for (int Count2 = 0; Count2 < ArrayCount; Count2++)
				ArrayOfFrameWindows[Count2].WindowNumber = Count2 + CountStart;
		}
        
        
		public event CollectionCountChangeEventHandler Changed;

		public void OnOpenWindowChange(int OldCount) 
		{
			if (Changed != null) 
			{
				Changed(this, new CollectionCountEventArgs(OldCount));
			}
		}
        
		private Object m_parent = null;
	}
}
