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
		/// Without an argument the current minute is used.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return (decimal)DateTime.Now.Minute;
			
			DateTime dt = Convert.ToDateTime(val.Pop());		
			return (decimal)dt.Minute;
		}

	}
}
