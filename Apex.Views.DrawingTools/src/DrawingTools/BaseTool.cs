/*
 * Gives a drawing tool its page, that page's document and the application, exposes the page's
 * rubber layer for pointer previews, and marks itself finished before telling Finish subscribers.
 */
using System;
using Apex.DOM;
using TelleZo;

namespace Apex.Views.DrawingTools
{
	public abstract class BaseTool: IDisposable
	{
		protected Application m_application;
		protected Document m_document;
		protected Page m_page;
		protected bool m_finished;
		protected bool disposed = false;
		

		public event System.EventHandler Finish;


		public BaseTool(Page Page)
		{
			m_page = Page;
			// The document comes from the page, so the constructor needs a non-null page.
			m_document = m_page.OwnerDocument;
			m_application = Application.theApp;
		}
		~BaseTool ()
		{	
			Dispose(false);
		}
		public void Dispose()
		{	
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Both the finalizer and Dispose come here and only drop references.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{	
			m_application = null;
			m_document = null;
			m_page = null;
			disposed = true;
		}
		
		
		public bool Finished
		{
			get
			{
				return m_finished;
			}
		}
		public Layer RubberLayer
		{
			get
			{
				return m_page.Layers[HardLayer.Rubber];
			}
		}
		
		public abstract void RubberMove(Vector2D Vector);
		public abstract void RubberMove(Point2D EndPoint);

		protected void OnFinish(EventArgs e)
		{
			// Set first, so handlers already read Finished as true.
			m_finished = true;
			if( Finish != null)
				Finish(this, e);
		}		
	}
}
