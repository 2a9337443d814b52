/*
 * Constant function that ignores any arguments and always returns true; its bool return type comes
 * from boolOperatorBase.
 */
using System;
using Framework.Parse;


namespace Framework.Parse.Functions.Conditions
{
	/// <summary>
	/// Summary description for true.
	/// </summary>
	[Serializable]
	public class True : boolOperatorBase, iParseOperator
	{

		public True()
		{}

		public string Operator
		{
			get
			{
				return "True";
			}
		}

		public object Calc(OperatorParams val)
		{
			return true;
		}
	}
}
