using System;
using TelleZo;
using Apex.SceneGraph;

namespace Apex.DOM
{
    [Serializable()] 
	public class Pages : System.Collections.CollectionBase, IChild  
	{
		#region Construction
		public Pages(object Parent) 
		{
			m_parent = Parent;
		}
        #endregion

        #region public

		/// <summary>
		/// Inserts the page into Page collection
		/// </summary>
        public Page Add(Page ExistingPage) 
        {
			List.Add(ExistingPage);
			Parent.DocumentNode.Add(ExistingPage.PageNode);
			ExistingPage.PageNode.Style = Parent.DocumentNode.Style;
			ExistingPage.OwnerDocument = Parent;
			return ExistingPage;
		}

		/// <summary>
		/// Adds a new page to the collection. Pagenumber will be assigned.
		/// </summary>
		public Page Add()
        {
			return Add(new Page("Page " + (Count+1).ToString()));
		}

		/// <summary>
		/// Removes the page in the specified index
		/// </summary>
		public void Remove(int Index) 
		{
			if (Index > Count - 1 || Index < 0) 
			{
				throw new System.ApplicationException("Page does not exist.");
			}
			//remove page from scenegraph tree
			Parent.DocumentNode.Remove(this[Index].PageNode);
			List.RemoveAt(Index);
		}
        
        /// <summary>
        /// Removes the specified page from collection
        /// </summary>
		public void Remove(Page Page) 
		{
			if (!(List.Contains(Page))) 
			{
				throw new System.ApplicationException("Page does not exist.");
			}
			Parent.DocumentNode.Remove(Page.PageNode);
			List.Remove(Page);
		}
        public Page Insert(int index, Page ExistingPage)
        {
            List.Insert(index, ExistingPage);
            Parent.DocumentNode.Insert(index, ExistingPage.PageNode);

            ExistingPage.PageNode.Style = Parent.DocumentNode.Style;
            ExistingPage.OwnerDocument = this.Parent;
            return ExistingPage;

        }

        /// <summary>
        /// Gets the page based on its index
        /// </summary>
        /// <param name="Index"></param>
        /// <returns>Null if Index is out of bound</returns>
		public Page this[int Index] 
		{
			get 
			{
				if (Index > Count - 1 || Index < 0) 
				{
					return null;
				}
				return (Page)List[Index];
			}
		}
        #endregion

        #region private fields
        private object m_parent;
		#endregion

		#region IChild Members
		object IChild.Parent 
		{
			get 
			{
				return m_parent;
			}
		}
		public Document Parent 
		{
			get 
			{
				return m_parent as Document;
			}
		}
		#endregion
	}
}
