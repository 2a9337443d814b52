/*
 * Implements "-" with a single operand; it shares the symbol with tSub.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tUmi.
	/// </summary>
	[Serializable]
	class tUmi : DecimalOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "-"; }
		}

		public object Calc(OperatorParams val)
		{
			// Pops one decimal and negates it; a non-decimal value fails the unboxing cast.
			return -(decimal)val.Pop();
		}
	}
}
