using System;

namespace TelleZo
{
	/// <summary>
	/// Inserts a symbol into the drawing.
	/// </summary>
	[Serializable]
	public class SymbolInsert : InsertEntity
	{
		/// <summary>
		/// Initializes a new instance of the SymbolInsert class.
		/// </summary>
		public SymbolInsert() : this(null, Point2D.Origin)
		{
		}
		/// <summary>
		/// Initializes a new instance of the SymbolInsert class using the specified parameters.
		/// </summary>
		/// <param name="symbol"><see cref="Symbol"/> to insert.</param>
		/// <param name="position"><see cref="V"/> position for the placement of the insert.</param>
		public SymbolInsert(Symbol symbol, Point2D position) : this(symbol, new Vector2D(1, 1), Angle.Zero, new Vertex(position))
		{
		}
		/// <summary>
		/// Initializes a new instance of the SymbolInsert class using the specified parameters.
		/// </summary>
		/// <param name="symbol"><see cref="Symbol"/> to insert.</param>
		/// <param name="scale"><see cref="InsertEntity.Scale"/>, specifies how the insert is scaled when drawn.</param>
		/// <param name="rotation"><see cref="InsertEntity.Rotation"/>, specifies how the insert is rotated when drawn.</param>
		/// <param name="v"><see cref="V"/> position for the placement of the insert.</param>
		public SymbolInsert(Symbol symbol, Vector2D scale, Angle rotation, IVertex v) : base(scale, rotation, v)
		{
			if (symbol != null)
				Add(symbol);
		}
		/// <summary>
		/// Gets or sets the <see cref="Symbol"/> to insert.
		/// </summary>
		public Symbol Symbol
		{
			get { return Count == 0 ? null : (Symbol)this[0]; }
			set
			{
				if (value == null)
				{
					if (Count != 0) 
						RemoveAt(0);
				}
				else
				{
					if (Count == 0) 
						Add(value);
					else
						this[0] = value;
				}
			}
		}
		/// <summary>
		/// <see cref="IGeometry.GetExtent">IGeometry.GetExtent</see>
		/// </summary>
		public override void GetExtent(out double minX, out double minY, out double maxX, out double maxY)
		{
			GetLocalExtent(out minX, out minY, out maxX, out maxY);
			if (!double.IsInfinity(minX))
			{
				VertexList v = new VertexList(new Vertex[] { new Vertex(minX, minY), new Vertex(minX, maxY), new Vertex(maxX, minY), new Vertex(maxX, maxY) });
				v.Translate(-(Vector2D)Symbol.BasePoint);
				v.Scale(Scale);
				v.Rotate(Rotation);
				v.Translate((Vector2D)V.Position);
				v.GetExtent(out minX, out minY, out maxX, out maxY);
			}
		}
	}
}
