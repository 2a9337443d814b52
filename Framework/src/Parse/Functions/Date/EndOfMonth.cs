/*
 * Implements EndOfMonth and reports a DateTime return type through dateOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for EndOfMonth.
	/// </summary>
	[Serializable]
	public class EndOfMonth : dateOperatorBase, iParseOperator
	{
		public EndOfMonth()
		{}
		public string Operator
		{
			get { return "EndOfMonth"; }
		}

		public object Calc(OperatorParams val)
		{
			// The popped value goes to Date.EndOfMonth without conversion.
			return Framework.FrameWorkTypes.Date.EndOfMonth(val.Pop());
		}
	}
}
