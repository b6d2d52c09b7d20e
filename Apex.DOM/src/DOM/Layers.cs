/*
 * Holds a page's layers in order and keeps the page's scene node in step, adding or removing each
 * layer's entity along with the list entry. CollectionChanged is raised after every insert or
 * remove. On deserialization the stored layers are re-added through InternalAdd only, which
 * restores OwnerPage without adding the entities to the page node again. Looking up a missing hard
 * layer by the HardLayer indexer creates and adds it.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Runtime.Serialization;

namespace Apex.DOM
{
    [Serializable()] 
	public class Layers : System.Collections.CollectionBase, IChild, ISerializable, IDeserializationCallback
	{
        public Layers(Object Parent) 
		{
			m_parent = Parent;
		}

        #region Serialization

        protected Layers(SerializationInfo info, StreamingContext context)
        {
            m_parent = info.GetValue("m_parent", typeof(object));
            // The list is held until OnDeserialization, because objects in a deserialized graph
            // may not be fully rebuilt while this constructor runs.
            m_serializedInnerList = info.GetValue("theList", typeof(ArrayList)) as IEnumerable;
        }
    
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_parent", m_parent);
            info.AddValue("theList", this.InnerList, this.InnerList.GetType());
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Each List.Add here also raises CollectionChanged through OnInsertComplete.
            foreach(Layer layer in m_serializedInnerList)
            {
                InternalAdd(layer);
            }
        }
        #endregion

        #region Protected

        /// <summary>
        /// Finds a hard layer by comparing its name with hardLayer.ToString(), which is the name
        /// the Layer(HardLayer) constructor gives it.
        /// </summary>
        private Layer SearchForHardLayer(HardLayer hardLayer)
        {
            foreach (Layer layer in this)
            {
                if (layer.IsHard)
                {
                    if (layer.Name == hardLayer.ToString())
                        return layer;
                }
            }
            return null;
        }
        
        protected override void OnInsertComplete(int index, object Value)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, Value));
            }
        }
        
        protected override void OnRemoveComplete(int index, object Value)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, Value));
            }
        }

        #endregion

        #region public
            
        /// <summary>
		/// Inserts the Layer at the end of the Page.
		/// </summary>
		/// <param name="ExistingLayer"></param>
		/// <returns>The index of the added layer.</returns>
        public int Add(Layer ExistingLayer)
        {
            // Requires the parent to be a Page. The entity is attached to the page node before the
            // list entry is made.
            Parent.PageNode.Add(ExistingLayer.LayerNode);
            if (ExistingLayer.IsHard)
            {
                // A hard layer's style is replaced with the application's default style stored
                // under the layer's name.
                ExistingLayer.LayerNode.Style = Application.theApp.DefaultStyles[ExistingLayer.Name].Style;
            }
            return InternalAdd(ExistingLayer);
        }

		/// <summary>
		/// cheap internal add to prevent adding the entity twice in scenegraph during deserialization 
		/// </summary>
		private int InternalAdd(Layer ExistingLayer)
		{
			ExistingLayer.OwnerPage = Parent;
			return List.Add(ExistingLayer);
		}

                
		public void Remove(Layer Layer) 
		{
			if (!(List.Contains(Layer))) 
			{
				throw new System.ApplicationException("Layer does not exist.");
			}
			// Throws for an absent layer; otherwise the entity is detached from the page node
			// before the list entry is removed.
			Parent.PageNode.Remove(Layer.LayerNode);
			List.Remove(Layer);
		}
        
		public bool Contains(Layer ExistingLayer) 
		{
			return List.Contains(ExistingLayer);
		}
        
		public bool Contains(HardLayer hardLayer) 
		{
			if (SearchForHardLayer(hardLayer) != null) 
			{
				return true;
			}
			return false;
		}
        
		public Layer this[int Index]  
		{
			get  
			{
				if (Index > Count - 1 || Index < 0) {
					return null;
				}
				else 
				{
					return (Layer)List[Index];
				}
			}
		}


		public Layer this[string Name] 
		{
			get  
			{
				// Returns the first layer with a matching Name, or null.
				foreach (Layer Lyr in this)  
				{
					if (Lyr.Name == Name) 
					{
						return Lyr;
					}
				}
				return null;
			}
		}
        
		public Layer this[HardLayer hardLayer] 
		{
			get  
			{
				// Reading this indexer can add a layer, which updates the page node and raises
				// CollectionChanged.
				Layer ReturnVal = this.SearchForHardLayer(hardLayer);
				if (ReturnVal == null) 
				{
					ReturnVal = new Layer(hardLayer);
					Add(ReturnVal);
				}
				return ReturnVal;
			}
		}
        
		object IChild.Parent  
		{
			get  
			{
				return this.m_parent;
			}
        
		}

		public Page Parent  
		{
			get  
			{
				return m_parent as Page;
			}
		}

        public event CollectionChangeEventHandler CollectionChanged;
        #endregion

		#region private fields
		private object m_parent;
		/// <summary>
		/// Set only by the deserialization constructor and read once in OnDeserialization.
		/// </summary>
		private IEnumerable m_serializedInnerList; 
		#endregion

	}
}
