using System;
using System.Collections;

namespace TelleZo
{
	/// <summary>
	/// Provides methods and properties that expose basic geometric properties of an object.
	/// </summary>
	/// <seealso cref="Graphic.Geometry"/>
	public interface IGeometry
	{
		/// <summary>
		/// Gets the area of a polygonic object.
		/// </summary>
		double Area { get; }
		/// <summary>
		/// Gets whether the geometric object, graphic, is empty; i.e. it contain no geography. 
		/// </summary>
		/// <seealso cref="TelleZo.Geometry.Empty"/>
		/// <seealso cref="TelleZo.GeometryType.Empty"/>
		bool IsEmpty { get; }
		/// <summary>
		/// Gets whether the geometric object is simple; i.e. there is locally only one L<sub>1</sub> metric shortest path between
		/// any pair of points on the linear object.
		/// </summary>
		bool IsSimple { get; }
		/// <summary>
		/// Gets a collection of vertices that of the geometric object.
		/// </summary>
		IVertexCollection VertexSet { get; }
		/// <summary>
		/// Gets the geometric extents of the geometric object.
		/// </summary>
		/// <param name="minX">Minimum x-coordinate</param>
		/// <param name="minY">Minimum y-coordinate</param>
		/// <param name="maxX">Maximum x-coordinate</param>
		/// <param name="maxY">Maximum y-coordinate</param>
		void GetExtent(out double minX, out double minY, out double maxX, out double maxY);
		/// <summary>
		/// Sets the geometric extents of the geometric object to a union of the current extents and a specified set.
		/// </summary>
		/// <param name="minX">Minimum x-coordinate</param>
		/// <param name="minY">Minimum y-coordinate</param>
		/// <param name="maxX">Maximum x-coordinate</param>
		/// <param name="maxY">Maximum y-coordinate</param>
		void ExtentUnion(ref double minX, ref double minY, ref double maxX, ref double maxY);
		/// <summary>
		/// Translates the geometric object along a specified vector.
		/// </summary>
		/// <param name="vector">The vector determining the translation of the geometric object.</param>
		void Translate(Vector2D vector);
		/// <summary>
		/// Rotates the geometric object around its local origin.
		/// </summary>
		/// <param name="rotation">The angle determining the rotation of the geometric object.</param>
		void Rotate(Angle rotation);
		/// <summary>
		/// Rotates the geometric object around a specified point.
		/// </summary>
		/// <param name="rotation">The angle determining the rotation of the geometric object.</param>
		/// <param name="center">The center of the rotation.</param>
		void RotateAt(Angle rotation, Point2D center);
		/// <summary>
		/// Scales the geometric object along two orthogonal axis.
		/// </summary>
		/// <param name="vector">The vector determining the x- and y-axis scaling of the geometric object.</param>
		void Scale(Vector2D vector);
		/// <summary>
		/// Scales the geometric object along two orthogonal axis around a specified center.
		/// </summary>
		/// <param name="vector">The vector determining the x- and y-axis scaling of the object.</param>
		/// <param name="center">The center of the scaling.</param>
		void ScaleAt(Vector2D vector, Point2D center);
		/// <summary>
		/// Occurs when the geometric object changes.
		/// </summary>
		event EventHandler Changed;
	}
	/// <summary>
	/// Provides methods and properties that expose linear geometric properties of an object.
	/// </summary>
	public interface ILine : IGeometry, IEnumerable
	{
		/// <summary>
		/// Gets a value indicating whether the line is a closed figure.
		/// </summary>
		bool IsClosed { get; }
		/// <summary>
		/// Gets or sets the first vertex of the line.
		/// </summary>
		IVertex V1 { get; set; }
		/// <summary>
		/// Gets or sets the last vertex of the line.
		/// </summary>
		IVertex V2 { get; set; }
		/// <summary>
		/// Gets the length of the line.
		/// </summary>
		double Length { get; }
		/// <summary>
		/// Interpolates a point along the line.
		/// </summary>
		/// <param name="u">Interpolator.</param>
		/// <returns>A point the value of the interpolator times the length of the line from the beginning of the line.</returns>
		Point2D Interpolate(double u);
	}
	/// <summary>
	/// Provides methods and properties that expose linear geometric properties of an object in the form of a <b>IEnumerator</b>,
	/// since <see cref="TelleZo.ILine" /> extends <b>IEnumerable</b>.
	/// </summary>
	public interface ILineCollection : IGeometry
	{
		/// <summary>Specifies functionality for an enumerator for <see cref="ILineCollection"/> objects.</summary>
		/// <returns>
		/// An <see cref="TelleZo.ILineEnumerator" /> that implements the required methods for an <b>IEnumerator</b> using
		/// an <b>ILineCollection</b> as source for the collection.
		/// </returns>
		ILineEnumerator GetEnumerator();
		/// <summary>
		/// Gets the first line in the collection.
		/// </summary>
		ILine First { get; }
	}
	/// <summary>
	/// Provides directed, non-typed iteration over an <see cref="TelleZo.ILineCollection" />.
	/// </summary>
	/// <remarks>
	/// The semantics and contract of an <see cref="TelleZo.ILineEnumerator" /> is the same as for <b>IEnumerator</b> and can be considered
	/// its alter ego: it provides the ability to iterate through the contained members of a collection, but is type-neutral.
	/// For this purpose, it exposes the <see cref="TelleZo.ILineEnumerator.Current" /> property which returns a read-only reference to the line currently iterated.
	/// </remarks>
	public interface ILineEnumerator
	{
		/// <summary>
		/// Specifies a method for an enumerator to advance to the next member of the collection during iteration.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the enumerator was successfully advanced to the next member; <b>false</b> if the enumerator has passed the end
		/// of the collection.
		/// </returns>
		bool MoveNext();
		/// <summary>Gets the line at the current position of the enumerator.</summary>
		/// <value>The line at the current position of the enumerator.</value>
		ILine Current { get; }
	}
	/// <summary>
	/// Provides methods and properties that expose vertex geometric properties of an object.
	/// </summary>
	public interface IVertex : IGeometry
	{
		/// <summary>
		/// Gets or sets the x-component of the vertex.
		/// </summary>
		double X { get; set; }
		/// <summary>
		/// Gets or sets the y-component of the vertex.
		/// </summary>
		double Y { get; set; }
		/// <summary>
		/// Gets or sets the position of the vertex.
		/// </summary>
		Point2D Position { get; set; }
	}
}
