/*
 * Implements DaysInMonth, which takes either one value or two integer values.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for DaysInMonth.
	/// </summary>
	[Serializable]
	public class DaysInMonth : DecimalOperatorBase, iParseOperator
	{
		public DaysInMonth()
		{}

		public string Operator
		{
			get
			{
				return "DaysInMonth";
			}
		}

		public object Calc(OperatorParams val)
		{
			// A single argument is passed unconverted. Otherwise the first two values popped
			// become the first and second Int32 arguments in that order, and any further arguments
			// are left unread.
			if(val.Count == 1)
				return (decimal)Framework.FrameWorkTypes.Date.DaysInMonth(val.Pop());
			return (decimal)Framework.FrameWorkTypes.Date.DaysInMonth(Convert.ToInt32(val.Pop()) , Convert.ToInt32(val.Pop()));
		}
	}
}
