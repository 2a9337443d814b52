/*
 * Implements + for parsed expressions: it joins the operands as text when either is a string, adds
 * days to a date, and otherwise adds decimals.
 */
using System;
using Framework.Parse;
using Framework.FrameWorkTypes;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tAdd.
	/// </summary>
	[Serializable]
	class tAdd : iParseOperator
	{
		public string Operator
		{
			get { return "+"; }
		}

		public object Calc(OperatorParams val)
		{
			object a1 = val.Pop();
			object a2 = val.Pop();

			// The first value popped comes first, so popping 5 and then "x" gives "5x". A null
			// operand throws, because GetType is called on it.
			if(a1.GetType() == typeof(string) || a2.GetType() == typeof(string))
				return a1.ToString()  + a2.ToString();

			if(a1 is DateTime)
			{
				// Only the first popped value is tested for a date. The second is parsed from its
				// text as a day count, so 1.5 adds a day and a half.
				return ((DateTime) a1).AddDays(double.Parse(a2.ToString()));
			}

			// Both operands must be boxed decimals; an int or double fails the unboxing cast.
			return (decimal)a1 + (decimal)a2;
		}

		#region iParseOperator Members

		public System.Type GetReturnType(OperatorParams param)
		{
			return param.GetReturnTypeOf(1);
		}

		#endregion
	}
}
