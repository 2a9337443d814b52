/*
 * Implements the "<" comparison and returns a bool from boolOperatorBase.
 */
using System;
using Framework.FrameWorkTypes;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tSmaller.
	/// </summary>
	[Serializable]
	class tSmaller : boolOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "<"; }
		}

		public object Calc(OperatorParams val)
		{
			// The first value popped is Compare's first argument; the result is true only when
			// Compare returns a negative number.
			return Framework.FrameWorkTypes.Object.Compare(val.Pop() , val.Pop()) < 0;
		}
	}
}
