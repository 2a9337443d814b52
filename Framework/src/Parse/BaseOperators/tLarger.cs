/*
 * Implements the ">" comparison and returns a bool from boolOperatorBase.
 */
using System;
using Framework.FrameWorkTypes;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tLarger.
	/// </summary>
	[Serializable]
	class tLarger : boolOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return ">"; }
		}

		public object Calc(OperatorParams val)
		{
			// The first value popped is Compare's first argument; the result is true only when
			// Compare returns a positive number.
			return Framework.FrameWorkTypes.Object.Compare(val.Pop() , val.Pop()) > 0;
		}
	}
}
