namespace Apex.SceneGraph
{
	/// <summary>
	/// Specifies a set of custom line patterns, for compatibility with common CAD packages.
	/// </summary>
	public enum KnownLinePattern
	{
		/// <summary>
		/// Continuous line style.
		/// </summary>
		Continuous = 0,
		/// <summary>
		/// Dashed line.
		/// </summary>
		Dashed,
		/// <summary>
		/// Dashed line (length of strokes = 0.5 * Dashed length)
		/// </summary>
		Dashed2,
		/// <summary>
		/// Dashed line (length of strokes = 2 * Dashed length)
		/// </summary>
		DashedX2,
		/// <summary>
		/// Dot line.
		/// </summary>
		Dot,
		/// <summary>
		/// Dot line (length of strokes = 0.5 * Dot length)
		/// </summary>
		Dot2,
		/// <summary>
		/// Dot line (length of strokes = 2 * Dot length)
		/// </summary>
		DotX2,
		/// <summary>
		/// Dash-dot line.
		/// </summary>
		Dashdot,
		/// <summary>
		/// Dash-dot line (length of strokes = 0.5 * Dashdot length).
		/// </summary>
		Dashdot2,
		/// <summary>
		/// Dash-dot line (length of strokes = 2 * Dashdot length).
		/// </summary>
		DashdotX2,
		/// <summary>
		/// Border2.
		/// </summary>
		Border2,
		/// <summary>
		/// Alias of <see cref="Continuous"/>.
		/// </summary>
		Solid = Continuous,
		/// <summary>
		/// Alias of <see cref="Dashed"/>.
		/// </summary>
		Dash = Dashed,
		/// <summary>
		/// Dash3 line.
		/// </summary>
		Dash3 = Border2 + 1,
		/// <summary>
		/// Dash3 line with wider spaces.
		/// </summary>
		Dash3Space,
		/// <summary>
		/// Dot2 line with wider spaces.
		/// </summary>
		Dot2Space,
		/// <summary>
		/// Dot line with wider spaces.
		/// </summary>
		DotSpace,
		/// <summary>
		/// Hidden line.
		/// </summary>
		Hidden,
		/// <summary>
		/// Hidden line with wider spaces.
		/// </summary>
		HiddenSpace,
		/// <summary>
		/// Hidden line (length of strokes = 2 * Hidden length).
		/// </summary>
		HiddenX2
	}
}
