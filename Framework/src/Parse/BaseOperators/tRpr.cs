/*
 * Registers ")" as an operator token that carries no value. Calc returns null, and asking for its
 * return type throws through notAValueOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tRpr.
	/// </summary>
	[Serializable]
	class tRpr : notAValueOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return ")"; }
		}

		public object Calc(OperatorParams val)
		{
			return null;
		}
	}
}
