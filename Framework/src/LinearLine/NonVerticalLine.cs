/*
 * Hit-tests a sloped line segment: a point is inside when it lies between the two perpendiculars
 * through the end points, pushed outward by the tolerance, and between two parallels above and
 * below the line.
 */
using System;
using System.Drawing;

namespace LinearLine
{
	public class NonVerticalLine : IAlgebricShape
	{
		double _tg;
		PointF _leftPoint;
		PointF _rightPoint;
		float _width;

		public NonVerticalLine(PointF PointA, PointF PointB, float Width)
		{
            _leftPoint = MinX(PointA, PointB);
            _rightPoint = MaxX(PointA, PointB);
            // Stored one less than given, so a width of 1 leaves a band made of the tolerance
            // alone.
            _width = Width -1;
			// Slope; nonzero and finite when the line comes from LineFactory.
			_tg = (PointB.Y - PointA.Y) / ( PointB.X - PointA.X);
		}

		PointF MinX(PointF PointA, PointF PointB)
		{
			if(PointA.X < PointB.X)
				return PointA;
			return PointB; 
		}
		PointF MaxX(PointF PointA, PointF PointB)
		{
			if(MinX(PointA, PointB) == PointA)
				return PointB;
			return PointA; 
		}

		public bool Contains(PointF ChkPoint, float Surounding)
		{
			return (isInHorizontalArea(ref ChkPoint, Surounding) && isInVerticalArea(ref ChkPoint, Surounding));
		}

		bool isInHorizontalArea(ref PointF ChkPoint, float Surounding)
		{
			// Each end is pushed out along X by the tolerance times the slope, rounded up and made
			// positive; slope 0.5 and tolerance 3 give 2.
			int YSurounding = (int)System.Math.Abs(System.Math.Ceiling(_tg * Surounding));
			BasicLinearLine HA = new BasicLinearLine(new PointF(_leftPoint.X - YSurounding, _leftPoint.Y), -1/_tg);
			BasicLinearLine HB = new BasicLinearLine(new PointF(_rightPoint.X + YSurounding, _rightPoint.Y), -1/_tg);
			int RelA = HA.RelativePosition(ChkPoint);
			int RelB = HB.RelativePosition(ChkPoint);
            // the point lies between the two lines
            return (RelA * RelB <= 0);
		}
		bool isInVerticalArea(ref PointF ChkPoint, float Surounding)
		{
			//calculates the projection of the perpendicular Width portion on the vertical lines, (width + surrounding) * sqrt(tg^2 + 1), unrounded
			float VerticalWidth = (float)((_width + Surounding) * System.Math.Sqrt((_tg * _tg) + 1));
			BasicLinearLine VA = new BasicLinearLine(new PointF(_leftPoint.X, _leftPoint.Y + VerticalWidth), _tg);
			BasicLinearLine VB = new BasicLinearLine(new PointF(_leftPoint.X, _leftPoint.Y - VerticalWidth), _tg);
			int RelA = VA.RelativePosition(ChkPoint);
			int RelB = VB.RelativePosition(ChkPoint);
			// the point lies between the two lines
			return (RelA * RelB <= 0);
		}
	}
}
