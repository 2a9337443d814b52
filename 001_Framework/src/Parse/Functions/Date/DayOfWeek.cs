using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for DayOfWeek.
	/// </summary>
	[Serializable]
	public class DayOfWeek : DecimalOperatorBase, iParseOperator
	{
		public DayOfWeek()
		{}

		public string Operator
		{
			get
			{
				return "DayOfWeek";
			}
		}
	

		/// <summary>
		/// With no argument today is used; returns a System.DayOfWeek value, not a number.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return DateTime.Now.DayOfWeek;
			DateTime dt = Convert.ToDateTime(val.Pop());		
			return dt.DayOfWeek;
		}
	}
}
