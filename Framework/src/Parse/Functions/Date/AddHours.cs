/*
 * Implements AddHours, which adds an hour count to a date.
 */
using System;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for AddHours.
	/// </summary>
	[Serializable]
	public class AddHours : dateOperatorBase, iParseOperator
	{
		public AddHours()
		{}

		public string Operator
		{
			get
			{
				return "AddHours";
			}
		}
	

		public object Calc(OperatorParams val)
		{
			// The first value popped is the date, as a DateTime or as date text. The second is the
			// hour count, which may be fractional, e.g. 1.5 adds 90 minutes.
			return Convert.ToDateTime(val.Pop()).AddHours(Convert.ToDouble(val.Pop()));
		}
	}
}
