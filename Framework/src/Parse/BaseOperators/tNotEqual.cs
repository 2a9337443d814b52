/*
 * Implements inequality with the "<>" symbol and returns a bool.
 */
using System;
using Framework.FrameWorkTypes;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tNotEqual.
	/// </summary>
	[Serializable]
	class tNotEqual : boolOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "<>"; }
		}

		public object Calc(OperatorParams val)
		{
			// The first value popped is Compare's first argument; the result is true whenever
			// Compare returns anything other than 0.
			return Framework.FrameWorkTypes.Object.Compare(val.Pop() , val.Pop()) != 0;
		}
	}
}
