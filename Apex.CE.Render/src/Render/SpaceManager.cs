/*
 * Chains three affine matrices, local view, projection and viewport, to carry points and vectors
 * between the Local, Projection, Viewport and Device spaces. Transform is their product in that
 * order, recomputed at once on each change when AutoComputeTransform is true, or on the next read
 * otherwise. The projection maps a world rectangle onto a -1..1 square, and the viewport maps that
 * square onto a device rectangle with y flipped. The local view can be saved and restored through
 * a stack.
 */
using System;
using System.Collections;
using System.Drawing;
using TelleZo;

namespace Apex.Render {
    public class SpaceManager {
        /// <summary>
        /// Flips y and shifts by one, turning the -1..1 square into 0..2 with y pointing down,
        /// ready to be scaled by half the viewport size.
        /// </summary>
        static readonly RealMatrixF m_FlipMove =
            new RealMatrixF(
                                         1.0f, 0.0f,
                                         0.0f, -1.0f,
                                            1f,    1f);

        RealMatrixF m_Transform;
        RealMatrixF m_LocalView;
        Stack       m_LocalViewStack;
        RealMatrixF m_Projection;
        RealMatrixF m_Viewport;

        /// <summary>
        /// Set when a matrix changed while automatic recomputation is off; the Transform getter
        /// clears it after recomputing.
        /// </summary>
        bool m_HasChanged = false;
        bool m_AutoComputeTransform = true;

        public SpaceManager() {
            Reset();
        }

        void Reset() {
            m_Transform = new RealMatrixF();
            m_LocalView = new RealMatrixF();
            m_LocalViewStack = new Stack();
            m_Projection = new RealMatrixF();
            m_Viewport = new RealMatrixF();
        }

        /// <summary>
        /// Only the setters, TransformLocalView and PopLocalView reach this; changes made directly
        /// on a matrix returned by a getter go unnoticed until one of them runs.
        /// </summary>
        void HasChanged() {
            if (AutoComputeTransform) {
                m_Transform = TransformCompute();
                m_HasChanged = false;
            } else {
                m_HasChanged = true;
            }
        }

        public bool AutoComputeTransform {
            get { return m_AutoComputeTransform; }
            set { m_AutoComputeTransform = value; }
        }

        RealMatrixF TransformCompute() {
            // Clones the local view so the stored matrix stays untouched, then appends projection
            // and viewport, so points pass through the local view first.
            RealMatrixF Transform = m_LocalView.Clone();
            Transform.Multiply(m_Projection, System.Drawing.Drawing2D.MatrixOrder.Append);
            Transform.Multiply(m_Viewport, System.Drawing.Drawing2D.MatrixOrder.Append);
            return Transform;
        }

        public RealMatrixF Transform {
            get { 
                if (m_HasChanged) {
                    m_Transform = TransformCompute();
                    m_HasChanged = false;
                }
                return  m_Transform; 
            }
        }

        public RealMatrixF LocalView {
            get { return m_LocalView; }
            set {
                m_LocalView = value;
                HasChanged();
            }
        }

        public Stack LocalViewStack {
            get { return m_LocalViewStack; }
        }
        public RealMatrixF Projection {
            get { return m_Projection; }
            set {
                m_Projection = value;
                HasChanged();
            }
        }

        public RealMatrixF Viewport {
            get { return m_Viewport; }
            set {
                m_Viewport = value;
                HasChanged();
            }
        }

        /// <summary>
        /// Maps the rectangle onto -1..1 on both axes. Example: left 0 and right 10 give scale 0.2
        /// and offset -1, so x 0 goes to -1 and x 10 to 1. A zero width or height divides by zero
        /// and gives non-finite entries.
        /// </summary>
        public void SetProjectionAsRect(RealRectangle projection) {
            Projection = new RealMatrixF(
                (float)(2 / projection.Width), 0.0f,
                0.0f, (float)(2 / projection.Height),
                (float)(-(projection.Right + projection.Left)/projection.Width),
                (float)(-(projection.Top + projection.Bottom)/projection.Height)
             );
        }

        /// <summary>
        /// viewport.Width / 2 is integer division before the float cast, so a width of 201 scales
        /// by 100. Example: for a 200 by 100 viewport at (0,0), projection point (-1,1) lands at
        /// (0,0) and (1,-1) at (200,100).
        /// </summary>
        public void SetViewportAsRect(Rectangle viewport) {
            RealMatrixF viewportMatrix = m_FlipMove.Clone();
            viewportMatrix.Multiply(
               new RealMatrixF(
                (float)(viewport.Width / 2), 0.0f,
                0.0f, (float)(viewport.Height / 2),
                viewport.X, viewport.Y
               ), System.Drawing.Drawing2D.MatrixOrder.Append
               );
            Viewport = viewportMatrix;
        }

        /// <summary>
        /// Each step is prepended to the current local view, so points get the translation first,
        /// then the rotation in degrees, then the scale, then the earlier local view. The matrix is
        /// edited in place, which leaves clones already on the stack unchanged.
        /// </summary>
        public void TransformLocalView(double scale, double rotation, double dx, double dy) {
            m_LocalView.Scale((float)scale, (float)scale);
            m_LocalView.Rotate((float)rotation);
            m_LocalView.Translate((float)dx, (float)dy);
            HasChanged();
        }      

        /// <summary>
        /// Saves a clone, so later in-place edits do not reach the saved copy.
        /// </summary>
        public void PushLocalView() {
            m_LocalViewStack.Push(m_LocalView.Clone());
        }

        /// <summary>
        /// Pops up to count entries and restores the last one popped; an empty stack stops the
        /// popping quietly, and a count of zero or an empty stack leaves the local view unchanged.
        /// Example: with A, B, C pushed in that order, count 2 restores B.
        /// </summary>
        public void PopLocalView(int count) {
            RealMatrixF localView = null;
            for (int i = 0; i < count; i++) {
                if (m_LocalViewStack.Count != 0){
                    localView = (RealMatrixF)m_LocalViewStack.Pop();
                }
            }

            if (localView != null) {
                LocalView = localView;
            }
        }

        /// <summary>
        /// Returns the matrix leading into targetSpace, or with inverted set the inverse of the
        /// matrix leading out of it. Non-inverted results are the live matrices, inverses are fresh
        /// clones, and a Space value outside the four cases gives identity.
        /// </summary>
        RealMatrixF GetTargetMatrix(Space targetSpace, bool inverted) {
            RealMatrixF targetMatrix = new RealMatrixF();

            switch (targetSpace) {
                case Space.Local:
                    if (inverted) {
                        if (LocalView.IsInvertible) {
                            targetMatrix = LocalView.Clone();
                            targetMatrix.Invert();
                        } else {
                            throw new InvalidOperationException("Can't invert the ModelView matrix.");
                        }
                    } else {
                        throw new InvalidOperationException("There is no transform before Local space.");
                    }
                break;
            
                case Space.Projection:
                    
                    if (inverted) {
                        if (Projection.IsInvertible) {
                            targetMatrix = Projection.Clone();
                            targetMatrix.Invert();
                        } else {
                            throw new InvalidOperationException("Can't invert the Projection matrix.");
                        }
                    } else { 
                        targetMatrix = LocalView;
                    }

                break;

                case Space.Viewport:

                    if (inverted) {
                        if (Viewport.IsInvertible) {
                            targetMatrix = Viewport.Clone();
                            targetMatrix.Invert();
                        } else {
                            throw new InvalidOperationException("Can't invert the ViewportTransform matrix.");
                        }
                    } else { 
                        targetMatrix = Projection;
                    }

                break;

                case Space.Device:
                    if (inverted) {
                        throw new InvalidOperationException("There is no transform after Device space.");
                    }
                    targetMatrix = Viewport;
                    break;
            }

            return targetMatrix;
        }

        /// <summary>
        /// Steps one space at a time and changes the array in place: forward steps apply the matrix
        /// leading into each next space, backward steps the inverse leading out of each earlier
        /// one. Local to Device applies local view, projection and viewport in turn. A singular
        /// matrix throws on a backward step, possibly after earlier steps already moved the points.
        /// </summary>
        public void TransformPoints(Space toSpace, Space fromSpace, PointF[] points) {
            if (fromSpace != toSpace) {
                Space space;
                if (fromSpace < toSpace) {
                    space = fromSpace + 1;
                    for (; space <= toSpace; space++) {
                        GetTargetMatrix(space, false).TransformPoints(points);
                    } 
                } else {
                    space = fromSpace - 1;
                    for (; space >= toSpace; space--) {
                        GetTargetMatrix(space, true).TransformPoints(points);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as TransformPoints, but translation is dropped at every step.
        /// </summary>
        public void TransformVectors(Space toSpace, Space fromSpace, PointF[] vectors) {
            if (fromSpace != toSpace) {
                Space space;
                if (fromSpace < toSpace) {
                    space = fromSpace + 1;
                    for (; space <= toSpace; space++) {
                        GetTargetMatrix(space, false).TransformVectors(vectors);
                    } 
                } else {
                    space = fromSpace - 1;
                    for (; space >= toSpace; space--) {
                        GetTargetMatrix(space, true).TransformVectors(vectors);
                    }
                }
            }
        }

        /// <summary>
        /// The same walks for the geometry's points and vectors, carried through PointF.
        /// </summary>
        public void TransformPoints(Space toSpace, Space fromSpace, Point2D[] points) {
            PointF[] pts = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
                pts[i] = new PointF((float)points[i].X, (float)points[i].Y);
            TransformPoints(toSpace, fromSpace, pts);
            for (int i = 0; i < points.Length; i++)
                points[i] = new Point2D(pts[i].X, pts[i].Y);
        }

        public void TransformVectors(Space toSpace, Space fromSpace, Vector2D[] vectors) {
            PointF[] pts = new PointF[vectors.Length];
            for (int i = 0; i < vectors.Length; i++)
                pts[i] = new PointF((float)vectors[i].X, (float)vectors[i].Y);
            TransformVectors(toSpace, fromSpace, pts);
            for (int i = 0; i < vectors.Length; i++)
                vectors[i] = new Vector2D(pts[i].X, pts[i].Y);
        }
    }
}
