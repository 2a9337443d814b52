using System.Drawing;

namespace LinearLine
{    
    class BasicLinearLine
    {
        private PointF _basePoint;          //a point on the line
        private double _tg;

		public BasicLinearLine(PointF BasePoint, double Tg)
		{
			_basePoint = BasePoint;			
            _tg = Tg;
		}

        /*
         * checkes on which side of the line the point lies
         * returnes neg if below the line value and pos if above it
        */
        public int RelativePosition(PointF ChkPoint)
        {
            // Line value at the point's X; the sign of Y minus it gives the side, and 0 means on
            // the line.
            double f = ((ChkPoint.X - _basePoint.X) * _tg) + _basePoint.Y;
            double ret = ChkPoint.Y - f;
            return System.Math.Sign(ret);
        }
    }
}
