/*
 * Holds a 2D affine transform as six floats and edits it in place by prepending or appending
 * rotations, scales, shears, translations and other matrices, then maps point and vector arrays
 * through it. Points are treated as row vectors: x' = x*m[0] + y*m[2] + m[4] and y' = x*m[1] +
 * y*m[3] + m[5]. Prepend puts the new operation before the existing transform, so it acts on
 * points first, while Append puts it after. An order value other than these two leaves the matrix
 * unchanged. Multiply and the TransformPoints overloads read through per-instance scratch fields
 * that are filled just before use.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Apex.Render  {
    public sealed class RealMatrixF {
        /// <summary>
        /// Element order is m11, m12, m21, m22, dx, dy, starting as identity. Rotate, RotateAt,
        /// Shear, Multiply and Invert replace this array with a new one, while Scale, Translate and
        /// Reset write into it.
        /// </summary>
        private float[] m = new float[] {1,0,0,1,0,0};

        public RealMatrixF() { }
        public RealMatrixF(float m11, float m12, float m21, float m22, float dx, float dy) {
            m[0] = m11;
            m[1] = m12;
            m[2] = m21;
            m[3] = m22;
            m[4] = dx;
            m[5] = dy;
        }

        /// <summary>
        /// Returns the live array, not a copy: writes through it change the matrix, and an array
        /// fetched earlier keeps following Scale, Translate and Reset but not the operations that
        /// replace the array.
        /// </summary>
        public float[] Elements {
            get { return m; }
        }
        public bool IsIdentity {
            get {
                // Exact float comparison, so a matrix that only comes close to identity after
                // rounding reports false.
                if (m[0] == 1 && m[1] == 0 && m[2] == 0 && m[3] == 1 && m[4] == 0 && m[5] == 0)
                    return true;
                return false;
            }
        }
        public bool IsInvertible {
            get {
                // Determinant of the linear 2x2 part; the translation has no effect on
                // invertibility.
                float det = m[0]*m[3] - m[2]*m[1];
                if (det != 0) return true;
                else return false;
            }
        }
        public float OffsetX {
            get { return m[4]; }
        }
        public float OffsetY {
            get { return m[5]; }
        }
        public RealMatrixF Clone() {
            return new RealMatrixF(m[0], m[1], m[2], m[3], m[4], m[5]);
        }
        /// <summary>
        /// Element-wise exact comparison; the == operator is not overloaded and still compares
        /// references.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is RealMatrixF) {
                float[] Elem = ((RealMatrixF)obj).Elements;
                if
               (m[0] == Elem[0] &&
                m[1] == Elem[1] &&
                m[2] == Elem[2] &&
                m[3] == Elem[3] &&
                m[4] == Elem[4] &&
                m[5] == Elem[5])
                    return true;
                else return false;
            }
            else return false;
        }
        /// <summary>
        /// Truncates each element to int, shifts it right by its index and XORs the results;
        /// identity gives 1, since m[0] contributes 1&gt;&gt;0 = 1 and m[3] contributes 1&gt;&gt;3
        /// = 0. Equal matrices always hash alike, and elements between -1 and 1 contribute nothing.
        /// </summary>
        public override int GetHashCode() {
            int Int = 0;
            int HashCode = 0;
            for (int i = 0; i < 6; i++) {
                Int = (int)m[i];
                HashCode = HashCode ^ (Int >> i);
            }
            return HashCode;
        }
        /// <summary>
        /// The new array is built from the old values before it is assigned. When the determinant
        /// is zero the matrix is left unchanged with no error. Example: {2,0,0,2,4,6} has det 4 and
        /// inverts to {0.5,0,0,0.5,-2,-3}, since (-2*4+0*6)/4 = -2 and (0*4-2*6)/4 = -3.
        /// </summary>
        public void Invert() {
            float det = m[0]*m[3] - m[2]*m[1];

            if (det != 0)
                m = new float[6] {
                         m[3] / det,
                        -m[1] / det,
                        -m[2] / det,
                         m[0] / det,
                (-m[3] * m[4] + m[2] * m[5]) / det,
                ( m[1] * m[4] - m[0] * m[5]) / det
                };
        }
        /// <summary>
        /// The given matrix acts on points before this one.
        /// </summary>
        public void Multiply(RealMatrixF matrix) {
            Multiply(matrix, MatrixOrder.Prepend);
        }
        float mult_m0;
        float mult_m1;
        float mult_m2;
        float mult_m3;
        float mult_m4;
        float mult_m5;
        /// <summary>
        /// Copies the current elements into the scratch fields that Multiply reads for both
        /// operands.
        /// </summary>
        private void Setmults() {
            mult_m0 = m[0];
            mult_m1 = m[1];
            mult_m2 = m[2];
            mult_m3 = m[3];
            mult_m4 = m[4];
            mult_m5 = m[5];

        }
        /// <summary>
        /// Both operands are snapshotted first and the result array is built whole before
        /// assignment, so multiplying a matrix by itself reads only old values. Prepend computes
        /// matrix times this and Append computes this times matrix, in row-vector form.
        /// </summary>
        public void Multiply(RealMatrixF matrix, MatrixOrder order) {
            Setmults();
            matrix.Setmults();

            switch (order) {
                default: return;
                case (MatrixOrder.Prepend):
                    m = new float[6] {
                               matrix.mult_m0 * mult_m0 + matrix.mult_m1 * mult_m2,
                               matrix.mult_m0 * mult_m1 + matrix.mult_m1 * mult_m3,
                               matrix.mult_m2 * mult_m0 + matrix.mult_m3 * mult_m2,
                               matrix.mult_m2 * mult_m1 + matrix.mult_m3 * mult_m3,
                               matrix.mult_m4 * mult_m0 + matrix.mult_m5 * mult_m2 + mult_m4,
                               matrix.mult_m4 * mult_m1 + matrix.mult_m5 * mult_m3 + mult_m5
                             };
                    break;
                case (MatrixOrder.Append):
                    m = new float[6] {
                         mult_m0 * matrix.mult_m0 + mult_m1 * matrix.mult_m2,
                         mult_m0 * matrix.mult_m1 + mult_m1 * matrix.mult_m3,
                         mult_m2 * matrix.mult_m0 + mult_m3 * matrix.mult_m2,
                         mult_m2 * matrix.mult_m1 + mult_m3 * matrix.mult_m3,
                         mult_m4 * matrix.mult_m0 + mult_m5 * matrix.mult_m2 + matrix.mult_m4,
                         mult_m4 * matrix.mult_m1 + mult_m5 * matrix.mult_m3 + matrix.mult_m5
                             };
                    break;
            }
        }
        public void Reset() {
            m[0] = 1.0f;
            m[1] = 0.0f;
            m[2] = 0.0f;
            m[3] = 1.0f;
            m[4] = 0.0f;
            m[5] = 0.0f;
        }
        public void Rotate(float angle) {
            Rotate(angle, MatrixOrder.Prepend);
        }
        public void Rotate(float angle, MatrixOrder order) {
            // The angle arrives in degrees; 90 gives cos close to 0 and sin 1 after float
            // rounding.
            angle = angle * (float)(Math.PI / 180.0);
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);

            switch (order) {
                default: return;
                // Prepend left-multiplies by [cos sin; -sin cos], touching only the linear rows,
                // so the translation stays as it is.
                case (MatrixOrder.Prepend):
                    m = new float[6] {
                               cos * m[0] + sin * m[2],
                               cos * m[1] + sin * m[3],
                              -sin * m[0] + cos * m[2],
                              -sin * m[1] + cos * m[3],
                               m[4],
                               m[5]
                             };
                    break;
                // Append right-multiplies, so the existing translation is rotated along with the
                // axes.
                case (MatrixOrder.Append):
                    m = new float[6] {
                               m[0] * cos + m[1] * -sin,
                               m[0] * sin + m[1] *  cos,
                               m[2] * cos + m[3] * -sin,
                               m[2] * sin + m[3] *  cos,
                               m[4] * cos + m[5] * -sin,
                               m[4] * sin + m[5] *  cos
                             };
                    break;
            }
        }
        public void RotateAt(float angle, PointF point) {
            RotateAt(angle, point, MatrixOrder.Prepend);
        }
        public void RotateAt(float angle, PointF point, MatrixOrder order) {
            angle = angle * (float)(Math.PI / 180.0);
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);
            // dx and dy bring the pivot back onto itself after rotation: point.X*cos - point.Y*sin
            // + dx equals point.X, and likewise for Y, so the rotation turns about point.
            float dx = -point.X * cos + point.Y * sin + point.X;
            float dy = -point.X * sin - point.Y * cos + point.Y;

            switch (order) {
                default: return;
                case (MatrixOrder.Prepend):
                    m = new float[6] {
                               cos * m[0] + sin * m[2],
                               cos * m[1] + sin * m[3],
                              -sin * m[0] + cos * m[2],
                              -sin * m[1] + cos * m[3],
                              dx * m[0] + dy * m[2] + m[4],
                              dx * m[1] + dy * m[3] + m[5]
                                             };
                    break;
                case (MatrixOrder.Append):
                    m = new float[6] {
                               m[0] * cos + m[1] * -sin,
                               m[0] * sin + m[1] *  cos,
                               m[2] * cos + m[3] * -sin,
                               m[2] * sin + m[3] *  cos,
                               m[4] * cos + m[5] * -sin + dx,
                               m[4] * sin + m[5] *  cos + dy
                                              };
                    break;
            }
        }
        public void Scale(float scaleX, float scaleY) {
            Scale(scaleX, scaleY, MatrixOrder.Prepend);
        }
        public void Scale(float scaleX, float scaleY, MatrixOrder order) {
            switch (order) {
                default: return;
                // Prepend scales the input axes, the x row by scaleX and the y row by scaleY, and
                // leaves the translation alone.
                case (MatrixOrder.Prepend):
                    m[0] = m[0] * scaleX;
                    m[1] = m[1] * scaleX;
                    m[2] = m[2] * scaleY;
                    m[3] = m[3] * scaleY;
                    break;
                // Append scales each output column, translation included, so an offset of (4,6)
                // scaled by (2,3) becomes (8,18).
                case (MatrixOrder.Append):
                    m[0] = m[0] * scaleX;
                    m[1] = m[1] * scaleY;
                    m[2] = m[2] * scaleX;
                    m[3] = m[3] * scaleY;
                    m[4] = m[4] * scaleX;
                    m[5] = m[5] * scaleY;
                    break;
            }
        }
        public void Shear(float shearX, float shearY) {
            Shear(shearX, shearY, MatrixOrder.Prepend);
        }
        public void Shear(float shearX, float shearY, MatrixOrder order) {
            switch (order) {
                default: return;
                // Prepend applies the shear [1 shearY; shearX 1] to points first and keeps the
                // translation.
                case (MatrixOrder.Prepend):
                    m = new float[6] {
                               m[0]                 + shearY * m[2],
                               m[1]                 + shearY * m[3],
                               shearX       * m[0] +               m[2],
                               shearX       * m[1] +               m[3],
                               m[4],
                               m[5]
                                 };
                    break;
                // Append shears the result, so the translation is sheared too.
                case (MatrixOrder.Append):
                    m = new float[6] {
                                       m[0] +     m[1] * shearX,
                               m[0] * shearY +               m[1],
                                       m[2] +     m[3] * shearX,
                               m[2] * shearY +               m[3],
                                       m[4] +     m[5] * shearX,
                               m[4] * shearY +               m[5]
                                 };
                    break;
            }
        }
        /// <summary>
        /// Scratch fields shared by the TransformPoints overloads; Settforms refills the element
        /// copies at the start of each call.
        /// </summary>
        float tform_x;
        float tform_y;
        float tform_m0;
        float tform_m1;
        float tform_m2;
        float tform_m3;
        float tform_m4;
        float tform_m5;
        int tform_length;
        private void Settforms() {
            tform_m0 = m[0];
            tform_m1 = m[1];
            tform_m2 = m[2];
            tform_m3 = m[3];
            tform_m4 = m[4];
            tform_m5 = m[5];
        }
        /// <summary>
        /// Transforms every point in place; the (int) cast truncates toward zero, so 2.7 becomes 2
        /// and -2.7 becomes -2.
        /// </summary>
        public void TransformPoints(Point[] pts) {
            Settforms();
            tform_length = pts.Length;
            for (int i = 0; i < tform_length; i++) {
                tform_x = pts[i].X;
                tform_y = pts[i].Y;

                pts[i].X = (int)(tform_x * tform_m0 + tform_y * tform_m2 + tform_m4);
                pts[i].Y = (int)(tform_x * tform_m1 + tform_y * tform_m3 + tform_m5);
            }

        }
        /// <summary>
        /// Transforms only the first numberToTransform points; zero or less changes nothing, and a
        /// count above the array length throws after the earlier points were already changed.
        /// </summary>
        public void TransformPoints(Point[] pts, int numberToTransform) {
            Settforms();
            for (int i = 0; i < numberToTransform; i++) {
                tform_x = pts[i].X;
                tform_y = pts[i].Y;

                pts[i].X = (int)(tform_x * tform_m0 + tform_y * tform_m2 + tform_m4);
                pts[i].Y = (int)(tform_x * tform_m1 + tform_y * tform_m3 + tform_m5);
            }
        }
        /// <summary>
        /// Same mapping on float points, with no rounding.
        /// </summary>
        public void TransformPoints(PointF[] pts) {
            Settforms();
            tform_length = pts.Length;
            for (int i = 0; i < tform_length; i++) {
                tform_x = pts[i].X;
                tform_y = pts[i].Y;

                pts[i].X = tform_x * tform_m0 + tform_y * tform_m2 + tform_m4;
                pts[i].Y = tform_x * tform_m1 + tform_y * tform_m3 + tform_m5;
            }
        }
        public void TransformPoints(PointF[] pts, int numberToTransform) {
            Settforms();
            for (int i = 0; i < numberToTransform; i++) {
                tform_x = pts[i].X;
                tform_y = pts[i].Y;

                pts[i].X = tform_x * tform_m0 + tform_y * tform_m2 + tform_m4;
                pts[i].Y = tform_x * tform_m1 + tform_y * tform_m3 + tform_m5;
            }
        }
        /// <summary>
        /// Vectors use only the linear part: translation is left out because an offset between two
        /// points does not move with the origin. Results are truncated to int.
        /// </summary>
        public void TransformVectors(Point[] pts) {
            for (int i = 0; i < pts.Length; i++) {
                float x = pts[i].X;
                float y = pts[i].Y;

                pts[i].X = (int)(x * m[0] + y * m[2]);
                pts[i].Y = (int)(x * m[1] + y * m[3]);
            }
        }
        /// <summary>
        /// Float form of the vector mapping; it reads m directly rather than the scratch fields.
        /// </summary>
        public void TransformVectors(PointF[] pts) {
            for (int i = 0; i < pts.Length; i++) {
                float x = pts[i].X;
                float y = pts[i].Y;

                pts[i].X = (x * m[0] + y * m[2]);
                pts[i].Y = (x * m[1] + y * m[3]);
            }
        }
        public void Translate(float offsetX, float offsetY) {
            Translate(offsetX, offsetY, MatrixOrder.Prepend);
        }
        public void Translate(float offsetX, float offsetY, MatrixOrder order) {
            switch (order) {
                default: return;
                case (MatrixOrder.Prepend):
                    // Prepend passes the offset through the linear part, so the shift happens in
                    // input coordinates: under a scale of 2 an offset of 3 moves points by 6.
                    m[4] = offsetX * m[0] + offsetY * m[2] + m[4];
                    m[5] = offsetX * m[1] + offsetY * m[3] + m[5];
                    break;
                case (MatrixOrder.Append):
                    // Append adds the offset directly in output coordinates.
                    m[4] = m[4] + offsetX;
                    m[5] = m[5] + offsetY;
                    break;
            }
        }

        public void VectorTransformPoints(Point[] pts) { }
    }
}
