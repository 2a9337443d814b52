/*
 * Implements DaysBetween, which counts the whole days from the first popped date to the second.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for DaysBetween.
	/// </summary>
	[Serializable]
	public class DaysBetween : DecimalOperatorBase, iParseOperator
	{
		public DaysBetween()
		{}

		public string Operator
		{
			get
			{
				return "DaysBetween";
			}
		}

		public object Calc(OperatorParams val)
		{
			DateTime dt1 = Convert.ToDateTime(val.Pop());		
			DateTime dt2 = Convert.ToDateTime(val.Pop());
			TimeSpan ts = dt2 - dt1;
			// TimeSpan.Days truncates toward zero, so a 47-hour span gives 1. With the second date
			// earlier, the same span gives -1.
			return (decimal)ts.Days;

		}
	}
}
