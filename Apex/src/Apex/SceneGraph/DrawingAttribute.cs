using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using Apex.SceneGraph.Core;

namespace Apex.SceneGraph
{
    /// <summary>
    /// Represents a base class for drawing attribute nodes.
    /// </summary>
    [Serializable]
    public abstract class DrawingAttribute : Node
    {
        public static object GetDefault( Type drawingAttributeType )
        {
            PropertyInfo pi = drawingAttributeType.GetProperty( "Default",
                BindingFlags.Public | BindingFlags.Static | BindingFlags.GetProperty );
            return pi.GetValue( null, null );
        }
    }

    /// <summary>
    /// Represents an RGB color and alpha-transparency value.
    /// </summary>
    [Serializable]
    public abstract class ColorAttribute : DrawingAttribute
    {
        public readonly Color Value;

        public bool IsNone
        {
            get { return Value.A == 0; }
        }
        
        /// <summary>
        /// Returns the string representation of the color.
        /// </summary>
        /// <returns>
        /// The string representation of the color value.
        /// </returns>
        public override string ToString()
        {
            return Value.ToString();
        }
        
        protected ColorAttribute()
        {
        }
        
        protected ColorAttribute( Color color )
        {
            Value = color;
        }

        protected ColorAttribute( KnownColor knownColor )
        {
            Value = Color.FromKnownColor( knownColor );
        }

    }

    /// <summary>
    /// Represents a fill color node.
    /// </summary>
    [Serializable]
    public class FillColor : ColorAttribute
    {
        public FillColor( Color color )
            : base( color )
        { }

        public FillColor( KnownColor knownColor )
            : base( knownColor )
        { }

        public static implicit operator FillColor( Color color )
        {
            return new FillColor( color );
        }

        public override void Accept( NodeVisitor nodeVisitor )
        {
            nodeVisitor.VisitFillColor( this );
        }

        public static new readonly FillColor None = new FillColor( Color.Transparent );
    }

    /// <summary>
    /// Represents the background opacity. The alpha channel value (transparency) of the fill color. 0 is transparent; 255 is fully opaque.
    /// </summary>
    [Serializable]
    public class FillOpacity : DrawingAttribute
    {
        public readonly byte Value;

        public FillOpacity( byte alphaValue )
        {
            Value = alphaValue;
        }

        public override void Accept( NodeVisitor nodeVisitor )
        {
            nodeVisitor.VisitFillOpacity( this );
        }
    }

    /// <summary>
    /// Implements a fill and shade color attribute node.
    /// </summary>
    [Serializable]
    public sealed class HatchColor : ColorAttribute
    {
		private HatchColor()
        { }   // For singleton None.

		public HatchColor( Color color )
            : base( color )
        { }

        public HatchColor( KnownColor knownColor )
            : base( knownColor )
        { }      

        public new static readonly HatchColor None = new HatchColor();

        public static implicit operator HatchColor( Color c )
        {
            return new HatchColor( c );
        }
        
        public override void Accept( NodeVisitor nodeVisitor )
        {
            nodeVisitor.VisitHatchColor( this );
        }
    }

    /// <summary>
    /// Supplies a pre-defined hatch selectee.
    /// </summary>
    [Serializable]
    public sealed class HatchPattern : DrawingAttribute
    {
		private HatchPattern()
        { }

		private HatchPattern( HatchStyle hatchStyle )
        {
            m_HatchStyle = hatchStyle;
        }

		/// <summary>
		/// Gets the static None instance.
		/// </summary>
        public static readonly HatchPattern None = new HatchPattern();

        private readonly HatchStyle m_HatchStyle;

        private static readonly HatchPattern[] Cache = new HatchPattern[(int) HatchStyle.SolidDiamond + 1];

        public HatchStyle Value
        {
            get
            {
                if( this.IsNone )
                    throw new NullReferenceException( "HatchPattern.None has no value." );
                
                return m_HatchStyle;
            }
        }

        public bool IsNone
        {
            get { return this.Equals( None ); }
        }

        /// <summary>
        /// Returns the string representation of the HatchStyle value.
        /// </summary>
        /// <returns>
        /// The format is "None" if HatchPattern.IsNone is true. 
        /// Else the HatchStyle friendly name.
        /// </returns>
        public override string ToString()
        {
            if( this.IsNone )
                return "None";
            
            return this.Value.ToString();
        }

        public override void Accept( NodeVisitor nodeVisitor )
        {
            nodeVisitor.VisitHatchPattern( this );
        }

        public static HatchPattern Item( int hatchValue )
        {
            if( hatchValue == -1 )
                return None;
            
            return Item( (HatchStyle) hatchValue );
        }

        public static HatchPattern Item( HatchStyle hatchStyle )
        {
            int ndx = (int) hatchStyle;
            HatchPattern result = Cache[ndx];
            
            if( result == null )
            {
                result = new HatchPattern( hatchStyle );
                Cache[ndx] = result;
            }

            return result;
        }
    }

    public sealed class InputEnabled : DrawingAttribute
    {
        public static implicit operator InputEnabled.Value( InputEnabled a )
        {
            return a.m_Value;
        }

        public static readonly InputEnabled All = new InputEnabled( Value.All );
        
        public static readonly InputEnabled None = new InputEnabled( Value.None );

        //-----------------------------------------------------------------------

        private InputEnabled( Value v )
        {
            m_Value = v;
        }

        private readonly Value m_Value;

        #region nested enum type

        /// <summary>
        /// Indicates the complete set of interactive GUI properties that an instance
        /// of a scene node might possess.
        /// </summary>
        [Serializable]
        [Flags]
        public enum Value : int
        {
            /// <summary>
            /// Indicates that the object is enabled for input.
            /// </summary> 
            All = 0,

            /// <summary>
            /// Indicates that the object is not enabled for input.
            /// </summary> 
            None = -1,
        }

        #endregion
    }
}
