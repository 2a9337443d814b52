/*
 * Implements / on decimals; the decimal return type comes from DecimalOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tDiv.
	/// </summary>
	[Serializable]
	class tDiv : DecimalOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "/"; }
		}

		public object Calc(OperatorParams val)
		{
			decimal a1 = (decimal)val.Pop();
			decimal a2 = (decimal)val.Pop();
			// The first value popped is divided by the second; a zero divisor throws
			// DivideByZeroException.
			return a1/a2;
		}
	}
}
