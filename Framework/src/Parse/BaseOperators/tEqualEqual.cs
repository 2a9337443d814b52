/*
 * Implements equality with the single-character "=" symbol and returns a bool.
 */
using System;
using Framework.FrameWorkTypes;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tEqualEqual.
	/// </summary>
	[Serializable]
	class tEqualEqual : boolOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "="; }
		}

		public object Calc(OperatorParams val)
		{
			// Arguments are evaluated left to right, so the first value popped is Compare's first
			// argument; the result is true when Compare returns 0.
			return Framework.FrameWorkTypes.Object.Compare(val.Pop() , val.Pop()) == 0;
		}
	}
}
