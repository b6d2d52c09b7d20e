/*
 * Keeps a frame window's view list in step with its owning document's view list. Adding a view
 * here also adds it to the document. Removing one only removes it from the document, and this list
 * drops it when the document's CollectionChanged event reports the removal. A Refresh event clears
 * this list and may dispose the window. m_ClearOnly suppresses those event reactions while this
 * list is being emptied.
 */
using System;
using System.ComponentModel;

namespace Apex.DOM
{
	public class WindowViews: Views
	{
		private CollectionChangeEventHandler m_collChgEvent;
		private DocumentViews m_docViews;
		private bool m_ClearOnly = false;

		public WindowViews(IFrameWindow Parent):base(Parent)
		{
			m_collChgEvent = new CollectionChangeEventHandler(this.OnDocumentViewsRemoved);
			this.Document = Parent.OwnerDocument;
		}
		
		public Document Document
		{
			get
			{
				return Parent.OwnerDocument;
			}
			// Moves the subscription to the new document's view list, so only one list's change
			// events reach this collection.
			set
			{
				if (m_docViews != null)
				{
					m_docViews.CollectionChanged -= m_collChgEvent;
				}
				m_docViews = value.Views;
				m_docViews.CollectionChanged += m_collChgEvent;
			}
		}
		
		public override IView Add(IView view)
		{
			base.Add(view);

			if (!Document.Views.Contains(view))
			{
				Document.Views.Add(view);
			}
			return view;
		}

		public override void Remove(int Index)
		{
			Document.Views.Remove(this[Index]);
		}
		public override void Remove(IView view)
		{
			Document.Views.Remove(view);
		}

		public IFrameWindow Parent
		{
			get
			{
				return m_parent as IFrameWindow;
			}
		}
	
		/// <summary>
		/// The flag stops the Remove events raised below from calling base.Remove, so this list is
		/// not changed while it is being enumerated; the base clear then empties it once.
		/// </summary>
		protected override void OnClear()
		{
			if (!m_ClearOnly)
			{
				m_ClearOnly = true;
				foreach (IView view in this)
				{
					Document.Views.Remove(view);
				}
				m_ClearOnly = false;
				base.OnClear ();
			}
		}

		private void ClearCollectionOnly()
		{
			m_ClearOnly = true;
			base.Clear();
			m_ClearOnly = false;
		}

		/// <summary>
		/// A Remove event drops the view here only if this list holds it. A Refresh event empties
		/// this list without touching the document.
		/// </summary>
		private void OnDocumentViewsRemoved(object views, CollectionChangeEventArgs e)
		{
			IView view = e.Element as IView;

			if (!m_ClearOnly && 
				e.Action == CollectionChangeAction.Remove && 
				this.Contains(view))
			{
				base.Remove(view);
			}
			else if (e.Action == CollectionChangeAction.Refresh)
			{
				ClearCollectionOnly();
				// Disposes the parent window unless it is already terminating or it is the only
				// frame window.
				if (!Parent.Terminating && Application.theApp.FrameWindows.Count!=1)
					Parent.Dispose();
			}
		}
	}
}
