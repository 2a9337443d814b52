/*
 * Implements AddYears, which adds a number of years to a date.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	[Serializable]
	public class AddYears : dateOperatorBase, iParseOperator
	{
		public AddYears()
		{}

		public string Operator
		{
			get
			{
				return "AddYears";
			}
		}
	

		public object Calc(OperatorParams val)
		{
			// A fractional year count is rounded by Convert.ToInt32. A February 29 moved into a
			// non-leap year becomes February 28.
			return Convert.ToDateTime(val.Pop()).AddYears(Convert.ToInt32(val.Pop()));
		}
	}
}
