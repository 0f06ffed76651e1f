/*
 * Rectangle held as four integer edges, with Width and Height derived as right minus left and
 * bottom minus top. Nothing orders the edges, so a rectangle whose right is less than its left
 * keeps a negative width. Because it is a struct, Offset and the setters change only the copy they
 * are called on. Equals compares all four edges, and GetHashCode mixes the same four fields.
 */
using System;
using System.Runtime.CompilerServices;

namespace Layout
{
    internal struct Rect
    {
        private int left;
        private int right;
        private int top;
        private int bottom;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Offset(int dx, int dy)
        {
            // All edges move by the same amounts, so the size is kept: Left 2, Right 7 with dx 3
            // give 5 and 10, and the width stays 5.
            left += dx;
            right += dx;
            top += dy;
            bottom += dy;
        }

        ///<summary>
        /// Left
        ///</summary>
        public int Left
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.left;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.left = value;
            }
        }

        ///<summary>
        /// Right
        ///</summary>
        public int Right
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.right;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.right = value;
            }
        }

        ///<summary>
        /// Top
        ///</summary>
        public int Top
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.top;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.top = value;
            }
        }

        ///<summary>
        /// Bottom
        ///</summary>
        public int Bottom
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.bottom;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.bottom = value;
            }
        }

        ///<summary>
        /// Width
        ///</summary>
        public int Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Left 10 and Right 4 give -6; the value is not clamped.
                return right - left;
            }
        }

        ///<summary>
        /// Height
        ///</summary>
        public int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return bottom - top;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public Point ToPoint()
        {
            // Takes the Left and Top edges as the point's X and Y.
            Point point = default(Point);
            point.X = Left;
            point.Y = Top;
            return point;
        }

        public RectSize Size
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Built from Width and Height, so it carries their sign as computed.
                RectSize rect = default(RectSize);
                rect.Width = Width;
                rect.Height = Height;
                return rect;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect Intersect(Rect r1, Rect r2)
        {
            Rect rect = default(Rect);
            rect.Left = Math.Min(r1.Left, r2.Left);
            rect.Top = Math.Min(r1.Top, r2.Top);
            rect.Right = Math.Max(r1.Right, r2.Right);
            rect.Bottom = Math.Max(r1.Bottom, r2.Bottom);
            return rect;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object candidate)
        {
            // A null argument cannot be unboxed to Rect, so it is turned down here.
            if (candidate == null)
            {
                return false;
            }

            try
            {
                // Unboxing any object that is not a Rect throws InvalidCastException, which is
                // caught below so the method returns false.
                Rect rect = (Rect)candidate;
                // All four edges must match; two rectangles of the same size at different
                // positions are not equal.
                return this.bottom == rect.bottom && this.right == rect.right && this.left == rect.left && this.top == rect.top;
            }
            catch (InvalidCastException)
            {
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Left is shifted into the upper 16 bits and combined with the result of
            // HashHelper.LowWord on right; top and bottom are combined the same way, and the two
            // results are XORed. Rectangles that are equal use the same four fields, so they get
            // the same hash.
            return (this.left << 16 | HashHelper.LowWord(this.right)) ^ (this.top << 16 | HashHelper.LowWord(this.bottom));
        }
    }
}
