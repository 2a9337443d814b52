/*
 * Implements FloorDay and reports a DateTime return type through dateOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for FloorDay.
	/// </summary>
	[Serializable]
	public class FloorDay : dateOperatorBase, iParseOperator
	{
		public FloorDay()
		{}

		public string Operator
		{
			get { return "FloorDay"; }
		}

		public object Calc(OperatorParams val)
		{
			// The popped value goes to Date.FloorDay without conversion.
			return Framework.FrameWorkTypes.Date.FloorDay(val.Pop());
		}
	}
}
