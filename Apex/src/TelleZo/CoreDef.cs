using System;

namespace TelleZo
{
	/// <summary>
	/// Determine the visibility flag of an object.
	/// </summary>
	[Serializable]
	public enum TriState
	{
		/// <summary>
		/// Object does not have the associated attribute or property.
		/// </summary>
		False,
		/// <summary>
		/// Object does have the associated attribute or property.
		/// </summary>
		True,
		/// <summary>
		/// Object does not have the associated attribute or property by default,
		/// but the attribute or property is inherited with value from a parent object.
		/// </summary>
		Indeterminate,
		/// <summary>
		/// Alias of <see cref="Indeterminate"/> which better describes the "state" of a boolean attribute,
		/// i.e. <em>unspecified</em> rather than <em>indeterminate</em>.
		/// </summary>
		Unspecified = Indeterminate,
		/// <summary>
		/// Alias of <see cref="True"/>.
		/// </summary>
		On = True,
		/// <summary>
		/// Alias of <see cref="False"/>.
		/// </summary>
		Off = False,
		/// <summary>
		/// Alias of <see cref="True"/>.
		/// </summary>
		Yes = True
	}
	/// <summary>
	/// Specifies a compass point; i.e. a position relative to the local origin;
	/// north, south, east or west.
	/// </summary>
	[Serializable]
	public enum CompassPoint
	{
		/// <summary>
		/// North compass point; corresponds to the location x = 0, (y &gt; 0) relative to the local origin.
		/// </summary>
		North,
		/// <summary>
		/// South compass point; corresponds to the location x = 0, (y &lt; 0) relative to the local origin.
		/// </summary>
		South,
		/// <summary>
		/// East compass point; corresponds to the location (x &gt; 0), y = 0 relative to the local origin.
		/// </summary>
		East,
		/// <summary>
		/// West compass point; corresponds to the location (x &lt; 0), y = 0 relative to the local origin.
		/// </summary>
		West
	}
	/// <summary>
	/// Specifies a set of contraints on fitting operations for a plan view.
	/// </summary>
	[Serializable, Flags()]
	public enum FitConstraint
	{
		/// <summary>
		/// No fit.
		/// </summary>
		None = 0,
		/// <summary>
		/// Fit preserves the center position of the world view.
		/// </summary>
		CenterInView = 1,
		/// <summary>
		/// Fit can zoom up the view, i.e. increase the screen scale.
		/// </summary>
		ZoomIn = 2,
		/// <summary>
		/// Fit can zoom down the view, i.e. decrease the screen scale.
		/// </summary>
		ZoomOut = 4,
		/// <summary>
		/// Fit can increase the world scale.
		/// </summary>
		ScaleIn = 8,
		/// <summary>
		/// Fit can decrease the world scale.
		/// </summary>
		ScaleOut = 16,
		/// <summary>
		/// Fit can zoom (<b>ZoomIn</b> and <b>ZoomOut</b> flags equal to the bitwise union of the specifying bitmasks).
		/// </summary>
		Zoom = ZoomIn | ZoomOut,
		/// <summary>
		/// Fit can scale (<b>ScaleIn</b> and <b>ScaleOut</b> flags equal to the bitwise union of the specifying bitmasks).
		/// </summary>
		Scale = ScaleIn | ScaleOut,
		/// <summary>
		/// Fit centers the drawing and scales it in both x and y (<b>CenterInView</b> and <b>Scale</b>).
		/// </summary>
		ScaleXY = CenterInView | Scale
	}
	/// <summary>
	/// Specifies a set of snap modes for cursor tracking.
	/// </summary>
	[Serializable, Flags()]
	public enum Snap
	{
		/// <summary>
		/// No snap; cursor is free to move anywhere.
		/// </summary>
		None = 0,
		/// <summary>
		/// The cursor can dock with a vertex (line endpoint).
		/// </summary>
		Endpoint = 1,
		/// <summary>
		/// The cursor can dock with the midpoint of a line.
		/// </summary>
		Midpoint = 2,
		/// <summary>
		/// The cursor can track along a guideline segment.
		/// </summary>
		Segment = 4,
		/// <summary>
		/// The cursor can track along guideline vectors.
		/// </summary>
		Guideline = 8,
		/// <summary>
		/// The cursor can dock with line endpoints and midpoints.
		/// </summary>
		AnyPoint = Endpoint | Midpoint,
		/// <summary>
		/// The cursor can be steered to an unrestricted angle, but must still track drawing lines.
		/// </summary>
		AnyLine = Segment | Guideline,
		/// <summary>
		/// Pops to the nearest drawing line (<b>Segment</b>).
		/// </summary>
		ProximitySnap = Segment,
		/// <summary>
		/// Pops along the guidelines of the drawing vertices (<b>Guideline</b>).
		/// </summary>
		PolarSnap = Guideline
	}
	/// <summary>
	/// Specifies a set of filters for vertex and/or line selection.
	/// </summary>
	[Serializable, Flags()]
	public enum SelectionFilter
	{
		/// <summary>
		/// Only vertices are selected.
		/// </summary>
		Vertex = GeometryFlag.Point,
		/// <summary>
		/// Only line segments are selected.
		/// </summary>
		LineSegment = GeometryFlag.LineSegment,
		/// <summary>
		/// Vertices and line segments are selected.
		/// </summary>
		AllGeometriesWType = Vertex | LineSegment
	}
	[Serializable, Flags()]
	internal enum GeometryFlag
	{
		Empty = 1,
		Point = 2,
		Line = 4,
		Ray = 8,
		LineSegment = 16,
		Arc = 32,
		Polygon = 64
	}
	/// <summary>
	/// Enumerates the known types of <see cref="TelleZo.IGeometry" /> graphics.
	/// </summary>
	[Serializable]
	public enum GeometryType
	{
		/// <summary>
		/// The geometry of the graphic is represented by an <see cref="TelleZo.Geometry.Empty" /> object, and thus contain no geometric information.
		/// </summary>
		Empty = 0,
		/// <summary>
		/// The geometry of the graphic is represented by a <see cref="TelleZo.Vertex" /> object.
		/// </summary>
		Point = 1,
		/// <summary>
		/// The geometry of the graphic is represented by a <see cref="TelleZo.Line" /> object.
		/// </summary>
		Line = 2,
		/// <summary>
		/// The geometry of the graphic is represented by a <see cref="TelleZo.Ray" /> object.
		/// </summary>
		Ray = 3,
		/// <summary>
		/// The geometry of the graphic is represented by a <see cref="TelleZo.LineSegment" /> object.
		/// </summary>
		LineSegment = 4,
		/// <summary>
		/// The geometry of the graphic is represented by an <see cref="TelleZo.Arc" /> object.
		/// </summary>
		Arc = 5,
		/// <summary>
		/// The geometry of the graphic is represented by an <see cref="TelleZo.Polygon" /> object.
		/// </summary>
		Polygon = 6
	}
	/// <summary>
	/// Represents the method that handles a change of the world view of a plan view.
	/// </summary>
	/// <param name="sender">The plan view whose world view changed.</param>
	/// <param name="e">Event data.</param>
	public delegate void WorldViewChangedHandler(PlanView sender, EventArgs e);
}
