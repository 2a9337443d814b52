using System;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for AddMinutes.
	/// </summary>
	[Serializable]
	public class AddMinutes : DecimalOperatorBase, iParseOperator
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
	

		/// <summary>
		/// Returns a DateTime although this base reports decimal as the type.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			return Convert.ToDateTime(val.Pop()).AddMinutes(Convert.ToDouble(val.Pop()));
		}
	}
}
