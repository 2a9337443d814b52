using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for Minute.
	/// </summary>
	[Serializable]
	public class Minute : DecimalOperatorBase, iParseOperator
	{
		public Minute()
		{}

		public string Operator
		{
			get
			{
				return "Minute";
			}
		}
	

		/// <summary>
		/// Without an argument the current minute is used; the result is an int.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return DateTime.Now.Minute;
			
			DateTime dt = Convert.ToDateTime(val.Pop());		
			return dt.Minute;
		}

	}
}
