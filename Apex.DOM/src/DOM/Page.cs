using System;
using TelleZo;
using System.Drawing;
using SGCore = Apex.SceneGraph.Core;
using Apex.SceneGraph;
using Apex.Areas;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Apex.DOM
{
    [Serializable()] 
	public class Page : INamedObject, ISerializable, IChild
	{
        private Page()
        {
			m_layers = new Layers(this);
			m_entity = new TelleZo.Entity();
			m_areacodes = new AreaCodeCollection();
			m_comments = new StringCollection();
        }
       
        /// <summary>
        /// Page constructor
        /// </summary>
        /// <param name="PageName">Name of the page Constructed</param>
        public Page(string PageName) : this()
		{
			Name = PageName;
		}

		#region Serialization
 
		protected Page(SerializationInfo info, StreamingContext context)
        {
            m_areacodes = info.GetValue("m_areacodes", typeof(AreaCodeCollection)) as AreaCodeCollection;
            m_layers = info.GetValue("m_layers", typeof(Layers)) as Layers;
            m_entity = info.GetValue("m_entity", typeof(TelleZo.Entity)) as TelleZo.Entity;
            m_name = info.GetString("m_name");
            m_parent = info.GetValue("m_parent", typeof(object));
            m_unit = (GraphicsUnit)info.GetValue("m_unit", typeof(GraphicsUnit));
            m_scale = info.GetSingle("m_scale");
            m_sizeinunits = (SizeF)info.GetValue("m_sizeinunits", typeof(SizeF));
            m_comments = info.GetValue("m_comments", typeof(StringCollection)) as StringCollection;
        }
        
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_areacodes", m_areacodes, m_areacodes.GetType());
            info.AddValue("m_layers", m_layers, m_layers.GetType());
            info.AddValue("m_entity", m_entity, m_entity.GetType());
            info.AddValue("m_name", m_name);
            info.AddValue("m_parent", m_parent);
            info.AddValue("m_unit", m_unit, m_unit.GetType());
            info.AddValue("m_scale", m_scale);
            info.AddValue("m_sizeinunits", m_sizeinunits, m_sizeinunits.GetType());
            info.AddValue("m_comments", m_comments, m_comments.GetType());
        }

        #endregion

        #region public

		[XmlIgnore()]
		public TelleZo.Entity PageNode 
		{
			get 
			{
				return m_entity;
			}
		}

        /// <summary>
        /// Gets the collection of layers contained in the page.
        /// </summary>
        public Layers Layers
        {
            get
            {
                return m_layers;
            }
        }
        
        /// <summary>
        /// Gets the collection of area-codes contained in the page.
        /// </summary>
        public AreaCodeCollection AreaCodes 
		{
			get 
			{
				return m_areacodes;
			}
		}
        
		[XmlAttribute()] 
        public string Name 
        {
			get 
			{
				return m_name;
			}
			set
			{
				m_name = value;
				m_entity.Name = value;
			}					
        }


        [XmlAttribute()] 
        public string FullName
        {
			get 
			{
				return m_name;
			}
			set 
			{
				m_name = value;
			}	
        }		

        object IChild.Parent  
        {
            get 
            {
               return  m_parent;
            }
        }

		[XmlIgnore()] 
		public Document OwnerDocument 
		{
			get 
			{
				return m_parent as Document;
			}
			set
			{
				m_parent = value;
			}
		}


		/// <summary>
		/// Unit modifier for the distance in a page's world. World's unit is always the mostprecise representation
		/// in a world.
		/// </summary>
		/// <remarks>A modification to this value raises a WorldDataChanged event.</remarks>
		public GraphicsUnit Unit
		{
			get
			{
				return m_unit;
			}
			set
			{
				if (m_unit == value) return;
				m_unit = value;
				OnWorldDataChanged();
			}
		}

        
		/// <summary>
		/// World unit to WorldStan distance scale
		/// </summary>
		/// <remarks>A modification to this value raises a WorldDataChanged event.</remarks>
		public float WorldToUnitScale 
		{
			get 
			{
				return m_scale;
			}
			set 
			{
				if (m_scale == value) return;
				m_scale = value;
				OnWorldDataChanged();
			}
		}


        /// <summary>
        /// Sheet size in term of the Unit.
        /// </summary>
        /// <remarks>A modification to this value raises a WorldDataChanged event.</remarks>
        public SizeF SizeInUnits 
        {
			get 
			{
				return m_sizeinunits;
			}
			set 
			{
				if (m_sizeinunits == value) return;
				m_sizeinunits = value;
				OnWorldDataChanged();
			}
		}

        /// <summary>
        /// Gets or sets the world standard unit
        /// </summary>
        public LinearUnits WorldStandardUnits
		{
			get
			{
				return m_WorldStandardUnits;
			}
			set
			{
				m_WorldStandardUnits = value;
			}
		}

		public string Comment  
        {
            get 
            {
                return this.Comments.Count == 0 ? "" : this.Comments[0];
            }
            set 
            {
                if (this.Comments.Count == 0)
                    this.Comments.Add(value);
                else
                    this.Comments[0] = value;
            }
        }

        public StringCollection Comments
        {
            get
            {
                return m_comments;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        #endregion public

        #region protected
        protected void OnWorldDataChanged()
		{
			if( WorldDataChanged != null )  
			{
				WorldDataChanged( this, new EventArgs() );
			}
		}

        ///<summary>
        /// Occurs after any of the world data changed
        ///</summary>
        public event EventHandler WorldDataChanged;

        #endregion

        #region private

		private GraphicsUnit               m_unit = GraphicsUnit.World;
		private float                      m_scale;
		private SizeF                      m_sizeinunits = SizeF.Empty;
        
		[NonSerialized()] private LinearUnits      m_WorldStandardUnits = LinearUnits.Meters;
		private StringCollection           m_comments;

        /// <summary>
        /// Explicitly constructs new layer in the page.
        /// </summary>
        /// <returns></returns>
        /// <remarks>Must only be used by importer to prevent tons of default layers be created every time
        /// a page is added.</remarks>
        public Layer NewLayer()
        {
            Layer layer = new Layer();
            m_layers.Add(layer);
            return layer;
        }
		#endregion

		#region Fields
		private Layers m_layers;
		private AreaCodeCollection m_areacodes;
		private TelleZo.Entity m_entity; //the Node which will hold in the scenegraph
		private string m_name;
		private object m_parent; //owner Document
		#endregion Fields


	}
}
