/*
 * Implements % on decimal operands and reports a decimal return type.
 */
using System;
using Framework.Parse;
using Framework.FrameWorkTypes;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tMod.
	/// </summary>
	[Serializable]
	class tMod : DecimalOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "%"; }
		}

		public object Calc(OperatorParams val)
		{
			decimal a1 = (decimal)val.Pop();
			decimal a2 = (decimal)val.Pop();

			// When both values are whole, e.g. 7 and 2, the Int64 overload of Number.Mod is used;
			// otherwise, e.g. 7.5 and 2, the decimal overload is used. Whole values outside the
			// Int64 range throw OverflowException in Convert.ToInt64.
			if(a1.Equals(Math.Round(a1)) && a2.Equals(Math.Round(a2)))
				return Number.Mod(Convert.ToInt64(a1) , Convert.ToInt64(a2));

			return Number.Mod(a1, a2);
		}
	}
}
