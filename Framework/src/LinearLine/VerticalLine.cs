/*
 * Decides whether a point lies on a vertical segment, widened by a tolerance. Contains needs both
 * checks: Y between the two end Ys, sorted so endpoint order does not matter and each pushed out
 * by the tolerance, and X close enough to the segment's X.
 */
using System;
using System.Drawing;

namespace LinearLine
{
	/// <summary>
	/// Summary description for VerticalLine.
	/// </summary>
	public class VerticalLine:IAlgebricShape
	{
		private float _xCoord, _topY, _bottomY, _width;

		public VerticalLine(PointF PointA, PointF PointB, float Width)
		{
			_xCoord = PointA.X;
			_topY = Math.Min(PointA.Y, PointB.Y);
			_bottomY = Math.Max(PointA.Y, PointB.Y);
			// Width 1 stores 0, which leaves the tolerance as the only horizontal slack: with
			// tolerance 1, X 0 or X 2 passes for a line at X 1.
			_width = Width - 1;
		}

		public bool Contains(PointF ChkPoint, float Surounding)
		{
			return isInVerticalArea(ref ChkPoint, Surounding) && isInHorizontalArea(ref ChkPoint, Surounding);
		}

		private bool  isInHorizontalArea(ref PointF ChkPoint, float Surounding)
		{
			return Math.Abs(ChkPoint.X - _xCoord) <= _width + Surounding;
		}

		private bool isInVerticalArea(ref PointF ChkPoint, float Surounding)
		{
			return ChkPoint.Y >= _topY - Surounding && ChkPoint.Y <= _bottomY + Surounding; 
		}


	}
}
