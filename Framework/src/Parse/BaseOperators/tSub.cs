/*
 * Implements binary "-" on decimal operands.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	[Serializable]
	class tSub : DecimalOperatorBase,  iParseOperator
	{
		public string Operator
		{
			get { return "-"; }
		}

		public object Calc(OperatorParams val)
		{
			decimal a1 = (decimal)val.Pop();
			decimal a2 = (decimal)val.Pop();
			// The second value popped is subtracted from the first, so popping 5 and then 3 gives
			// 2.
			return a1-a2;
		}
	}
}
