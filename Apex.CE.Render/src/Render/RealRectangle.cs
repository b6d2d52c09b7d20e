/*
 * Axis-aligned rectangle stored by its four edges as doubles; Height is Top minus Bottom, so it is
 * positive when y grows upward.
 */
using System;

namespace Apex.Render {
    /// <summary>
    /// Represents a 2D rectangle with reals as coordinates.
    /// </summary>
    public struct RealRectangle {
        public double Left;
        public double Bottom;
        public double Right;
        public double Top;

        public RealRectangle(double left, double bottom, double right, double top) {
            this.Left = left;
            this.Bottom = bottom;
            this.Right = right;
            this.Top = top;
        }

        /// <summary>
        /// Width and Height keep their sign when the edges are reversed, while the Real forms give
        /// the magnitudes.
        /// </summary>
        public double Width { get { return Right-Left; } }
        public double Height { get { return Top-Bottom; } }
        public double RealWidth { get { return Math.Abs(Width); }}
        public double RealHeight { get { return Math.Abs(Height); }}
    }
}
