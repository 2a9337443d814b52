/*
 * Implements EndOfYear and reports a DateTime return type through dateOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for EndOfYear.
	/// </summary>
	[Serializable]
	public class EndOfYear : dateOperatorBase, iParseOperator
	{
		public EndOfYear()
		{}
		public string Operator
		{
			get { return "EndOfYear"; }
		}

		public object Calc(OperatorParams val)
		{
			// The popped value goes to Date.EndOfYear without conversion.
			return Framework.FrameWorkTypes.Date.EndOfYear(val.Pop());
		}
	}
}
