/*
 * Hit-tests a horizontal line segment of a given width, widened by a tolerance, for points near
 * it.
 */
using System.Drawing;

namespace LinearLine
{
	class HorizontalLine : IAlgebricShape
	{
		float _leftX;
		float _rightX;
		float _coordY;
		float _width;

		public HorizontalLine(PointF PointA, PointF PointB, float Width)
		{
			_leftX = System.Math.Min(PointA.X , PointB.X);
            _rightX = System.Math.Max(PointA.X, PointB.X);
            _coordY = PointA.Y;
			_width = Width;
		}

        /// <summary>
        /// True when X lies within the span widened by the tolerance on each side and the distance
        /// from the line's Y is at most width plus tolerance minus 1; for a line from X 0 to 10 at
        /// Y 5, with width 1 and tolerance 2, X from -2 to 12 and Y from 3 to 7 pass.
        /// </summary>
        public bool Contains(PointF ChkPoint, float Surounding)
        {
            if( isInHorizontalArea(ChkPoint, Surounding))
            {
                float SubAbs = System.Math.Abs(ChkPoint.Y - _coordY);
                return (SubAbs <= _width + Surounding - 1);
            }
            return false;
        }

        bool isInHorizontalArea(PointF ChkPoint, float Surounding)
        {
            bool X1 = (ChkPoint.X >= _leftX - Surounding);
            bool X2 = (ChkPoint.X <= _rightX + Surounding);
            return (X1 && X2);
        }
    }
}
