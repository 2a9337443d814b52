/*
 * Implements TimeNow, which ignores any arguments.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for TimeNow.
	/// </summary>
	[Serializable]
	public class TimeNow : dateOperatorBase, iParseOperator
	{
		public TimeNow()
		{}

		public string Operator
		{
			get
			{
				return "TimeNow";
			}
		}
	
		public object Calc(OperatorParams val)
		{
			// Returns the time elapsed since local midnight as a TimeSpan; for example, half past
			// two in the afternoon gives 14:30:00.
			return DateTime.Now.TimeOfDay;
		}
	}
}
