using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for Month.
	/// </summary>
	[Serializable]
	public class Month : DecimalOperatorBase, iParseOperator
	{
		public Month()
		{}

		public string Operator
		{
			get
			{
				return "Month";
			}
		}

		/// <summary>
		/// With no argument the current month is returned.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return (decimal)DateTime.Now.Month;
			DateTime dt = Convert.ToDateTime(val.Pop());		
			return (decimal)dt.Month;
		}
	}
}
