using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	[Serializable]
	public class EndOfQuater : DecimalOperatorBase, iParseOperator
	{
		public EndOfQuater()
		{}

		public string Operator
		{
			get { return "EndOfQuater"; }
		}

		/// <summary>
		/// Returns what Date.EndOfQuater gives, though this base reports decimal.
		/// </summary>
		public object Calc(OperatorParams val)
		{

			DateTime curDate = Convert.ToDateTime(val.Pop());
			return Framework.FrameWorkTypes.Date.EndOfQuater(curDate);
		}
	}
}
