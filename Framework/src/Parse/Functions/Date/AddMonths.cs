/*
 * Implements AddMonths, which adds a number of months to a date.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for AddMonths.
	/// </summary>
	[Serializable]
	public class AddMonths : dateOperatorBase, iParseOperator
	{
		public AddMonths()
		{}

		public string Operator
		{
			get
			{
				return "AddMonths";
			}
		}

		public object Calc(OperatorParams val)
		{
			// Convert.ToInt32 rounds a fractional count. The day is clamped to the end of the
			// target month, so the 31st plus one month lands on that month's last day.
			return Convert.ToDateTime(val.Pop()).AddMonths(Convert.ToInt32(val.Pop()));
		}
	}
}
