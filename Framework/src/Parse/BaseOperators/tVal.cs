/*
 * An operator with an empty symbol that carries no value of its own. Calc returns null, and asking
 * for its return type throws through notAValueOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tVal.
	/// </summary>
	[Serializable]
	class tVal : notAValueOperatorBase , iParseOperator
	{
		public string Operator
		{
			get { return ""; }
		}

		public object Calc(OperatorParams val)
		{
			return null;
		}
	}
}
