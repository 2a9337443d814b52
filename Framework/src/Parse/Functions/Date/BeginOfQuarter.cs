/*
 * Implements BeginOfQuarter and reports a DateTime return type through dateOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	[Serializable]
	public class BeginOfQuarter : dateOperatorBase, iParseOperator
	{
		public BeginOfQuarter()
		{}

		public string Operator
		{
			get { return "BeginOfQuarter"; }
		}

		public object Calc(OperatorParams val)
		{

			// Unlike BeginOfMonth, this converts first, so date text is accepted before
			// Date.BeginOfQuater is called.
			DateTime curDate = Convert.ToDateTime(val.Pop());
			return Framework.FrameWorkTypes.Date.BeginOfQuater(curDate);
		}
	}
}
