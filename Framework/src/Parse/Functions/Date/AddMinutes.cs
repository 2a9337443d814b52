/*
 * Adds minutes to a date in parsed expressions, reading the date (or date text) first and a
 * possibly fractional minute count second.
 */
using System;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for AddMinutes.
	/// </summary>
	[Serializable]
	public class AddMinutes : dateOperatorBase, iParseOperator
	{
		public AddMinutes()
		{}

		public string Operator
		{
			get
			{
				return "AddMinutes";
			}
		}
	

		public object Calc(OperatorParams val)
		{
			return Convert.ToDateTime(val.Pop()).AddMinutes(Convert.ToDouble(val.Pop()));
		}
	}
}
