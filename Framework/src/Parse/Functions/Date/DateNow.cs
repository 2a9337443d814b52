/*
 * Implements DateNow, which ignores any arguments.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for DateNow.
	/// </summary>
	[Serializable]
	public class DateNow : dateOperatorBase, iParseOperator
	{
		public DateNow()
		{}

		public string Operator
		{
			get
			{
				return "DateNow";
			}
		}
	
		public object Calc(OperatorParams val)
		{
			// Gives the local date together with the current time of day, not a value cut to
			// midnight.
			return DateTime.Now;
		}
	}
}
