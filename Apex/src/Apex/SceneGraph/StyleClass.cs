using System;
using Apex.SceneGraph.Core;

namespace Apex.SceneGraph
{
	/// <summary>
	/// Groups a set of <see cref="DrawingAttribute">drawing attributes</see> for convenient sharing.
	/// </summary>
	/// <remarks>
	/// StyleClass objects are collected in the <see cref="TelleZo.Drawing.StyleClasses"/> property of an <see cref="TelleZo.Drawing"/>.
	/// A StyleClass object containing an instance of a DrawingAttribute, will override all preceding presentational attributes as
	/// specified by the display list <see cref="TelleZo.Drawing.DrawEntity"/> method.
	/// The attribute are inherited according to the style class hierarchy rules for CAD style classes.
	/// </remarks>
	[Serializable]
	public class StyleClass : AttributeSet
	{
		/// <summary>
		/// Initializes a new instance of the StyleClass class.
		/// </summary>
		public StyleClass()
		{
		}
		/// <summary>
		/// Initializes a new instance of the StyleClass class with the specified style name.
		/// </summary>
		/// <param name="styleName">Determines the StyleClass <see cref="AttributeSet.Name">name</see>.</param>
		public StyleClass(string styleName)
		{
			Name = styleName;
		}
		/// <summary>
		/// Initializes a new instance of the StyleClass class with a specified range of drawing attributes.
		/// </summary>
		/// <param name="attributes">Drawing attributes to add to the style class.</param>
		public StyleClass(DrawingAttribute[] attributes)
		{
			foreach (DrawingAttribute attribute in attributes)
				Add(attribute);
		}
		/// <summary>
		/// Initializes a new instance of the StyleClass class with specified style name, and with base class.
		/// </summary>
		/// <param name="styleName"></param>
		/// <param name="baseClass"></param>
		public StyleClass(string styleName, StyleClass baseClass) : this(styleName)
		{
			Base = baseClass;
		}
		/// <summary>
		/// Initializes a new instance of the StyleClass class as a copy of another instance.
		/// </summary>
		/// <param name="source">Source <b>StyleClass</b> object to copy from.</param>
		public StyleClass(StyleClass source) : base(source)
		{
		}
		/// <summary>
		/// Gets or sets the base class from which the attributes are inherited if not defined in this instance.
		/// </summary>
		public StyleClass Base
		{
			get { return Count == 0 ? null : this[0] as StyleClass; }
			set { if (Base != null) RemoveAt(0); if (value != null) Insert(0, value); }
		}
		/// <summary>
		/// Creates a deep-copy of the style class instance;
		/// i.e. a copy of the style class instance with cloned versions of the contained attribute objects.
		/// </summary>
		/// <returns>A clone of the style class instance.</returns>
		public override object Clone()
		{
			return new StyleClass(this);
		}
		internal object GetNetAttribute(Type attributeType)
		{
			object a = this[attributeType];
			if (a == null)
			{
				StyleClass sc = Base;
				if (sc != null)
					a = sc.GetNetAttribute(attributeType);
				else
					a = DrawingAttribute.GetDefault(attributeType);
			}
			return a;
		}
		internal AttributeSet NetAttributes
		{
			get
			{
				if (Base == null)
					return new AttributeSet(this);
				else
					return Base.NetAttributes.AddSet(this);
			}
		}
	}
}
