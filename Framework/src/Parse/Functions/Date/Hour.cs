using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for Hour.
	/// </summary>
	[Serializable]
	public class Hour : DecimalOperatorBase, iParseOperator
	{
		public Hour()
		{}

		public string Operator
		{
			get
			{
				return "Hour";
			}
		}
	

		/// <summary>
		/// With no argument the current hour is returned.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return (decimal)DateTime.Now.Hour;
			DateTime dt = Convert.ToDateTime(val.Pop());		
			return (decimal)dt.Hour;
		}
	}
}
