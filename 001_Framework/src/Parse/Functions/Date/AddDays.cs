using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for AddDays.
	/// </summary>
	[Serializable]
	public class AddDays : dateOperatorBase, iParseOperator
	{
		public AddDays()
		{}

		public string Operator
		{
			get
			{
				return "AddDays";
			}
		}
	
		public object Calc(OperatorParams val)
		{
			// First argument must already be a DateTime; the day count may be fractional.
			return ((DateTime) val.Pop()).AddDays(Convert.ToDouble(val.Pop()));
		}
	}
}
