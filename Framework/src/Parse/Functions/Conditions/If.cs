/*
 * Implements If: the arguments are condition and value pairs, optionally followed by a default
 * value.
 */
using System;

namespace Framework.Parse.Functions.Conditions
{
	/// <summary>
	/// Summary description for If.
	/// </summary>
	[Serializable]
	public class If : iParseOperator
	{

		public If()
		{}

		public string Operator
		{
			get
			{
				return "If";
			}
		}

		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return null;

			// The first true condition wins. Popping false, "a", true, "b", "c" gives "b". Each
			// condition must be a bool, or the cast throws.
			while(val.Count > 1)
			{
				bool ifVal = (bool)val.Pop();
				object retVal = val.Pop();
				if(ifVal)
					return retVal;
			}

			// With no default left after the pairs, the result is null.
			if(val.Count == 0)
				return null;
			return val.Pop();
		}

		#region iParseOperator Members


		public Type GetReturnType(OperatorParams param)
		{
			return param.GetReturnTypeOf(2);
		}

		#endregion
	}
}
