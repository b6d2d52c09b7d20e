using System;

namespace Apex.SceneGraph
{
	/// <summary>
	/// Specifies a set of compass-based alignment constants.
	/// </summary>
	[Flags()]
	public enum Alignment
	{
		/// <summary>
		/// No alignment.
		/// </summary>
		None = 0,
		/// <summary>
		/// Top left corner.
		/// </summary>
		TopLeft = 5,
		/// <summary>
		/// Top right corner.
		/// </summary>
		TopRight = 6,
		/// <summary>
		/// Top center.
		/// </summary>
		Top = 7,
		/// <summary>
		/// Bottom left corner.
		/// </summary>
		BottomLeft = 9,
		/// <summary>
		/// Bottom right corner.
		/// </summary>
		BottomRight = 10,
		/// <summary>
		/// Bottom center.
		/// </summary>
		Bottom = 11,
		/// <summary>
		/// Middle left.
		/// </summary>
		Left = 13,
		/// <summary>
		/// Middle right.
		/// </summary>
		Right = 14,
		/// <summary>
		/// Center.
		/// </summary>
		Center = 15,
		/// <summary>
		/// Alias of <see cref="Center"/>.
		/// </summary>
		MiddleCenter = Center
	}
}
