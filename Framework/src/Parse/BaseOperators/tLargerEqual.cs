/*
 * Implements the ">=" comparison and returns a bool from boolOperatorBase.
 */
using System;
using Framework.FrameWorkTypes;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tLargerEqual.
	/// </summary>
	[Serializable]
	class tLargerEqual : boolOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return ">="; }
		}

		public object Calc(OperatorParams val)
		{
			// The first value popped is Compare's first argument; the result is true when Compare
			// returns zero or more.
			return Framework.FrameWorkTypes.Object.Compare(val.Pop() , val.Pop()) >= 0;
		}
	}
}
