/*
 * Wraps a TelleZo.Entity that stands for the layer in the scene graph. Setting the name,
 * visibility, color or opacity writes the value onto that entity, and its style receives the
 * matching style entries. A hard layer is named from its HardLayer value and refuses any later
 * rename. The owning page is set by Layers when the layer is added.
 */
using System;
using TelleZo;

namespace Apex.DOM
{
	[Serializable()] 
	public class Layer : IChild, INamedObject 
	{
		#region private fields
		private object m_parent;
		private string m_name;
		private HardLayer m_hardLayer;
		private bool m_IshardLayer;
		private System.Drawing.Color m_color;
		private TelleZo.Entity m_entity;
		/// <summary>
		/// Defaults to fully opaque, but no opacity entry is written to the entity's style until
		/// the Opacity setter runs.
		/// </summary>
		private byte m_opacity=255;
		#endregion

		#region ctors
		public Layer() 
		{
			m_entity = new TelleZo.Entity();
		}
        
		/// <summary>
		/// The chained constructor sets Name while m_IshardLayer is still false, so the name is
		/// assigned once and only then locked.
		/// </summary>
		public Layer(HardLayer HardLayer) : this(HardLayer.ToString()) 
		{
			m_hardLayer = HardLayer;
			m_IshardLayer = true;
		}
        
		public Layer(string LayerName) : this() 
		{
			Name = LayerName;
		}
		#endregion

		#region public properties
		public virtual TelleZo.Entity LayerNode 
		{
			get 
			{
				return m_entity;
			}
		}
        
		public Page OwnerPage 
		{
			get 
			{
				// Returns null when the parent is unset.
				return m_parent as Page;
			}
			set 
			{
				m_parent = value;
			}
		}

		object IChild.Parent 
		{
			get 
			{
				return m_parent;
			}
		}

		public string Name 
		{
			get 
			{
				return m_name;
			}
			set 
			{
				if (m_IshardLayer) 
				{
					throw new System.ApplicationException("Name properties cannot be changed for Hard Layers");
				}
				m_name = value;
				this.m_entity.Name = m_name;
			}
		}
       
		public string FullName 
		{
			get 
			{
				return m_name;
			}
			set 
			{
				// Goes through Name, so hard layers reject it too.
				Name = value;
			}
		}
        
		public bool IsHard 
		{
			get 
			{
				return m_IshardLayer;
			}
		}

		public bool Visible 
		{
			get 
			{
				Apex.SceneGraph.Visibility visibility = m_entity.Style[typeof(Apex.SceneGraph.Visibility)] as Apex.SceneGraph.Visibility;
                
				// A missing Visibility entry gives null, which differs from False, so a layer with
				// no entry counts as visible.
				if (visibility != Apex.SceneGraph.Visibility.False) 
				{
					return true;
				}
				return false;
			}
			set 
			{
				m_entity.Style.Add(value ? Apex.SceneGraph.Visibility.True : Apex.SceneGraph.Visibility.False);
			}
		}

		public System.Drawing.Color Color 
		{
			get 
			{
				// With no color set, the page's StrokeColor is read once and cached in m_color, so
				// later reads ignore changes to the page style.
				if (m_color.IsEmpty && this.OwnerPage != null) 
				{
					Apex.SceneGraph.StrokeColor stroke 
						= OwnerPage.PageNode.Style[typeof(Apex.SceneGraph.StrokeColor)] as Apex.SceneGraph.StrokeColor;
					m_color = stroke.Value;
				}
				return m_color;
			}
			set 
			{
				// A single color is applied to stroke, hatch and fill alike.
				m_entity.Style.Add(new Apex.SceneGraph.StrokeColor(value));
				m_entity.Style.Add(new Apex.SceneGraph.HatchColor(value));
			    m_entity.Style.Add(new Apex.SceneGraph.FillColor(value));
				m_color = value;
			}
		}

		public byte Opacity
		{
			get 
			{
				return m_opacity;
			}
			set 
			{
				// One value sets both stroke and fill opacity.
				m_entity.Style.Add(new Apex.SceneGraph.StrokeOpacity(value));
				m_entity.Style.Add(new Apex.SceneGraph.FillOpacity(value));
				m_opacity = value;

			}
		}
		public HardLayer HardLayer 
		{
			get 
			{
				return m_hardLayer;
			}
		}
		#endregion

		public override string ToString() 
		{
			return this.Name;
		}
	}
}
