/*
 * Implements Decode, which matches the first argument against the following values and returns the
 * result paired with the first match.
 */
using System;
using Framework.Parse;


namespace Framework.Parse.Functions.Conditions
{
	/// <summary>
	/// Summary description for Decode.
	/// </summary>
	[Serializable]
	public class Decode : iParseOperator
	{
		public Decode()
		{}

		public string Operator
		{
			get
			{
				return "Decode";
			}
		}

		public object Calc(OperatorParams val)
		{
			object ifVal = val.Pop();
			object toCompare;
			object retVal;
			// Values are read in pairs of match and result, and a single leftover value is the
			// default. Popping 2, 1, "one", 3, "three", "other" gives "other", and without "other"
			// it gives 2 itself. Equals is type-strict, so a decimal 2 does not match an int 2.
			while(val.Count > 1)
			{
				toCompare = val.Pop();
				retVal = val.Pop();
				if(ifVal.Equals(toCompare))
					return retVal;
			}

			if(val.Count == 0)
				return ifVal;
			else
			{
				return val.Pop();
			}
		}

		#region iParseOperator Members


		public Type GetReturnType(OperatorParams param)
		{
			return param.GetReturnTypeOf(3);
		}

		#endregion
	}
}
