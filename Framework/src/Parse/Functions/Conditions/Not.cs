/*
 * Implements Not, which negates one argument. Anything that is not a boxed bool throws
 * InvalidCastException.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Conditions
{
	/// <summary>
	/// Summary description for Not.
	/// </summary>
	[Serializable]
	public class Not : boolOperatorBase, iParseOperator
	{
		public Not()
		{}

		public string Operator
		{
			get
			{
				return "Not";
			}
		}

		public object Calc(OperatorParams val)
		{
			return !((bool)val.Pop());
		}
	}
}
