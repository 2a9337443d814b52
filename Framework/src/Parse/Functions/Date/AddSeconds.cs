/*
 * Implements AddSeconds, which adds a second count to a date.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	[Serializable]
	public class AddSeconds : dateOperatorBase, iParseOperator
	{
		public AddSeconds()
		{}

		public string Operator
		{
			get
			{
				return "AddSeconds";
			}
		}
	

		public object Calc(OperatorParams val)
		{
			// The first value popped is the date, and the second is the number of seconds, which
			// may be fractional.
			return Convert.ToDateTime(val.Pop()).AddSeconds(Convert.ToDouble(val.Pop()));
		}
	}
}
