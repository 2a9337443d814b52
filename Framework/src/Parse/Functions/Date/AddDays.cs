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
			// The date argument goes through Convert.ToDateTime, so date text is accepted too; the day
			// count may be fractional.
			return Convert.ToDateTime(val.Pop()).AddDays(Convert.ToDouble(val.Pop()));
		}
	}
}
