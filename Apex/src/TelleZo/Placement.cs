using System;

namespace TelleZo
{
	using Apex.SceneGraph;

	/// <summary>
	/// Specifies how and where a resource should be displayed.
	/// </summary>
	[Serializable]
	public class Placement : DrawingAttribute
	{
		/// <summary>
		/// Initializes a new instance of the Placement class with default anchoring and flip/rotate alignment settings.
		/// </summary>
		public Placement() : this(Alignment.None, TriState.Indeterminate, TriState.Indeterminate)
		{
		}
		/// <summary>
		/// Initializes a new instance of the Placement class with the specified anchoring and flip/rotate alignment settings.
		/// </summary>
		/// <param name="anchor">The anchor point.</param>
		/// <param name="autoFlip">The setting for automatic flip alignment.</param>
		/// <param name="autoRotate">The setting for automatic rotate alignment.</param>
		public Placement(Alignment anchor, TriState autoFlip, TriState autoRotate)
		{
			m_Anchor = anchor;
			m_AutoRotate = autoRotate;
			m_AutoFlip = autoFlip;
		}
		/// <summary>
		/// <see cref="DrawingAttribute.Clone"/>
		/// </summary>
		public override object Clone()
		{
			return MemberwiseClone();
		}
		/// <summary>
		/// Gets or sets the anchor point.
		/// </summary>
		public Alignment Anchor
		{
			get { return m_Anchor; }
			set
			{
				if (value != m_Anchor)
				{
					m_Anchor = value;
					OnChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the automatic rotate alignment setting.
		/// </summary>
		public TriState AutoRotate
		{
			get { return m_AutoRotate; }
			set
			{
				if (value != m_AutoRotate)
				{
					m_AutoRotate = value;
					OnChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the automatic flip alignment setting.
		/// </summary>
		public TriState AutoFlip
		{
			get { return m_AutoFlip; }
			set
			{
				if (value != m_AutoFlip)
				{
					m_AutoFlip = value;
					OnChanged();
				}
			}
		}
		/// <summary>
		/// Determines whether this placement is the default placement; i.e. no anchor, and indeterminate (or unspecified) rotate and flip alignment.
		/// </summary>
		public bool IsDefault
		{
			get { return m_Anchor == Alignment.None && m_AutoFlip == TriState.Indeterminate && m_AutoRotate == TriState.Indeterminate; }
		}
		/// <summary>
		/// Gets a placement with default placement values.
		/// </summary>
		public static Placement Default
		{
			get { return new Placement(); }
		}
		private Alignment m_Anchor;
		private TriState m_AutoFlip;
		private TriState m_AutoRotate;
	}
}
