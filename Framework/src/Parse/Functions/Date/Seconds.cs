using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for Second.
	/// </summary>
	[Serializable]
	public class Seconds : DecimalOperatorBase, iParseOperator
	{
		public Seconds()
		{}

		public string Operator
		{
			get
			{
				return "Seconds";
			}
		}
	

		/// <summary>
		/// Without an argument the current second is used.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return (decimal)DateTime.Now.Second;
			DateTime dt = Convert.ToDateTime(val.Pop());		
			return (decimal)dt.Second;
		}
	}
}
