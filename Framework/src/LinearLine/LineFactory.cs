/*
 * Picks the hit-test shape for a segment from its two end points, with a default width of 1 when
 * none is given.
 */
using System.Drawing;

namespace LinearLine
{
	public class LineFactory
	{
        static float _defualtWidth = 1;

		public LineFactory()
		{
		}
        public static IAlgebricShape CreateNewLine(PointF PointA, PointF PointB, float Width)
        {
            // Equal X is tested first, so two identical points give a vertical line; only segments
            // whose X and Y both differ reach NonVerticalLine.
            if( PointA.X == PointB.X)
            return new VerticalLine(PointA, PointB, Width);
            if (PointA.Y == PointB.Y)
                return new HorizontalLine(PointA, PointB, Width);
            else
                return new NonVerticalLine(PointA, PointB, Width);
        }
        public static IAlgebricShape CreateNewLine(PointF PointA, PointF PointB)
        {
            return CreateNewLine(PointA, PointB, _defualtWidth);
        }
    }
}
