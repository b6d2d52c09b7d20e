namespace Apex.Render
{
	using SceneGraph;

	/// <summary>
	/// Specifies view space to work with, for view grid related functions in the class GridLineCollection.
	/// </summary>
	public enum Space
	{
		/// <summary>
		/// Local space; i.e. world coordinates.
		/// </summary>
		Local = 0,
		/// <summary>
		/// Eye space; i.e. world space translated by the view origin.
		/// </summary>
		Eye = 1,
		/// <summary>
		/// Normalized eye space; i.e. eye space with x and y normalized to screen size.
		/// </summary>
		Normalized,
		/// <summary>
		/// Device (screen/printer) space; i.e. pixel/document coordinates.
		/// </summary>
		Device,
		/// <summary>
		/// Alias of <see cref="Local"/>.
		/// </summary>
		World = Local,
		/// <summary>
		/// Alias of <see cref="Eye"/>; the space after the local view transform.
		/// </summary>
		Projection = Eye,
		/// <summary>
		/// Alias of <see cref="Normalized"/>; the space after the projection.
		/// </summary>
		Viewport = Normalized,
		/// <summary>
		/// Alias of <see cref="Device"/>.
		/// </summary>
		Output = Device
	}
}
