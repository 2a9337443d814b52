/*
 * Implements MonthsBetween, which estimates whole months between two dates in either order.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	[Serializable]
	public class MonthsBetween : DecimalOperatorBase, iParseOperator
	{
		public MonthsBetween()
		{}

		public string Operator
		{
			get
			{
				return "MonthsBetween";
			}
		}

		public object Calc(OperatorParams val)
		{
			DateTime dt1 = Convert.ToDateTime(val.Pop());		
			DateTime dt2 = Convert.ToDateTime(val.Pop());
			TimeSpan ts;
			// The span is always taken as later minus earlier, so the result is never negative.
			if (dt1.CompareTo(dt2) < 0)
				ts = dt2 - dt1;
			else if (dt1.CompareTo(dt2) > 0)
				ts = dt1 - dt2;
			else
				return 0m;
			// A month counts as 30 days and the result is floored: 59 days give 1, and 60 give 2.
			return (decimal)Math.Floor(ts.TotalDays/30);
			
		}
	}
}
