/*
 * Implements In, which reports whether the first argument equals any of the arguments after it.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Conditions
{
	/// <summary>
	/// Summary description for In.
	/// </summary>
	[Serializable]
	public class In : boolOperatorBase, iParseOperator
	{

		public In()
		{}

		public string Operator
		{
			get
			{
				return "In";
			}
		}

		public object Calc(OperatorParams val)
		{
			object ifVal = val.Pop();
			// With no further arguments the result is false. Equals is type-strict, so a decimal 1
			// and the text "1" do not match.
			while(val.Count > 0)
			{
				object curVal= val.Pop();
				if(ifVal.Equals(curVal))
					return true;;
			}
			return false;

		}
	}
}
