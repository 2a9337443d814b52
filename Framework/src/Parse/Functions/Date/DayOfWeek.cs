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
		/// With no argument today is used; returns the day number, Sunday being 0.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return (decimal)DateTime.Now.DayOfWeek;
			DateTime dt = Convert.ToDateTime(val.Pop());		
			return (decimal)dt.DayOfWeek;
		}
	}
}
