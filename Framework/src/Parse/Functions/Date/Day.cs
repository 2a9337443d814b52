/*
 * Implements Day, which returns the day of the month as a decimal.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for Day.
	/// </summary>
	[Serializable]
	public class Day : DecimalOperatorBase, iParseOperator
	{
		public Day()
		{}

		public string Operator
		{
			get
			{
				return "Day";
			}
		}
	

		public object Calc(OperatorParams val)
		{
			// With no argument, today's day is used. Otherwise the argument goes through
			// Convert.ToDateTime, so date text is accepted too.
			if(val.Count == 0)
				return (decimal)DateTime.Now.Day;

			DateTime dt = Convert.ToDateTime(val.Pop());		
			return (decimal)dt.Day;
		}
	}
}
