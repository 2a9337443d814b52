/*
 * Implements * on decimal operands, with a decimal return type.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tMul.
	/// </summary>
	[Serializable]
	class tMul : DecimalOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "*"; }
		}

		public object Calc(OperatorParams val)
		{
			decimal a1 = (decimal)val.Pop();
			decimal a2 = (decimal)val.Pop();
			// A product beyond decimal's range throws OverflowException; a non-decimal operand
			// fails the unboxing cast.
			return a1*a2;
		}
	}
}
