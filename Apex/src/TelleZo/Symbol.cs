using System;

namespace TelleZo
{
	using Apex.SceneGraph;

	/// <summary>
	/// Represents base points and graphical representions for symbols as drawn
	/// in plan views using <see cref="SymbolInsert"/> insert entities.
	/// </summary>
	[Serializable]
	public class Symbol : Entity
	{
		/// <summary>
		/// Initializes a new instance of the Symbol class.
		/// </summary>
		public Symbol() : this(string.Empty, TelleZo.Geometry.Empty, new StyleClass(), Point2D.Origin)
		{
		}
		/// <summary>
		/// Initializes a new instance of the Symbol class using the specified parameters.
		/// </summary>
		/// <param name="name"><see cref="Entity.Name">Name</see> of the symbol.</param>
		/// <param name="geometry"><see cref="Entity.Geometry">Geometry</see> (graphical representation) of the symbol.</param>
		/// <param name="style"><see cref="Entity.Style"/> of the symbol.</param>
		/// <param name="basePoint"><see cref="BasePoint"/> of the symbol.</param>
		public Symbol(string name, IGeometry geometry, StyleClass style, Point2D basePoint) : base(style, geometry==null?TelleZo.Geometry.Empty:geometry, 0)
		{
			Name = name;
			m_BasePoint = basePoint;
		}
		/// <summary>
		/// Gets or sets the base point of the symbol.
		/// </summary>
		public Point2D BasePoint
		{
			get { return m_BasePoint; }
			set
			{
				if (value != m_BasePoint)
				{
					m_BasePoint = value;
					OnChanged();
				}
			}
		}
		private Point2D m_BasePoint;
	}
}
