/*
 * Registers the comma as an operator token; Calc yields null.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tComa.
	/// </summary>
	[Serializable]
	class tComa : notAValueOperatorBase, iParseOperator
	{
		/// <summary>
		/// Through notAValueOperatorBase, asking for this operator's return type throws.
		/// </summary>
		public string Operator
		{
			get { return ","; }
		}

		public object Calc(OperatorParams val)
		{
			return null;
		}

	}
}
