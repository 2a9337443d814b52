/*
 * Converts its one argument with Convert.ToDateTime, so date text is accepted, and returns what
 * Date.EndOfQuater gives for that date.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	[Serializable]
	public class EndOfQuater : dateOperatorBase, iParseOperator
	{
		public EndOfQuater()
		{}

		public string Operator
		{
			get { return "EndOfQuater"; }
		}

		public object Calc(OperatorParams val)
		{

			DateTime curDate = Convert.ToDateTime(val.Pop());
			return Framework.FrameWorkTypes.Date.EndOfQuater(curDate);
		}
	}
}
