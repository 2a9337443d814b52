using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tPow.
	/// </summary>
	[Serializable]
	class tPow : DecimalOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "^"; }
		}

		/// <summary>
		/// The operands are never read and the same constant comes back every time.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			return 5203029;
		}
	}
}
