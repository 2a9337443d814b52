/*
 * Implements IsNull, which treats a missing argument, null, or text that is blank after trimming
 * as null.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Conditions
{
	/// <summary>
	/// Summary description for IsNull.
	/// </summary>
	[Serializable]
	public class IsNull : boolOperatorBase, iParseOperator
	{

		public IsNull()
		{}

		public string Operator
		{
			get
			{
				return "IsNull";
			}
		}

		public object Calc(OperatorParams val)
		{
			if(val.Count == 0)
				return true;

			object ifVal = val.Pop();
			if(ifVal==null)
				return true;

			// For example, "  " gives true, and 0 gives false because its text is "0".
			return ifVal.ToString().Trim().Length == 0;
		}
	}
}
