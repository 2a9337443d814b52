/*
 * Implements the boolean or operator, with NUnit tests for or alone and for or mixed with and.
 */
using System;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tOr.
	/// </summary>
	[Serializable]
	public class tOr : boolOperatorBase , iParseOperator
	{
		public string Operator
		{
			get { return "or"; }
		}

		public object Calc(OperatorParams val)
		{
			object a1;
			object a2;
			a1 = val.Pop();
			a2 = val.Pop();
			// Both operands are already evaluated, so | only combines them; a non-boolean operand
			// throws InvalidCastException.
			return ((Boolean)a1) | ((Boolean)a2);
		}

		[NUnit.Framework.TestFixture]
		public class TestOrOperator
		{
			parse _parse = parse.CreateCaseInSensativeParse();
			[NUnit.Framework.SetUp]
			public void setup()
			{}

			[NUnit.Framework.Test]
			public void test()
			{
				_parse.Assert(true , "1 = 1");
				_parse.Assert(true , "1 = 1 or 2 = 2");
				_parse.Assert(true , "1 = 1 or 1 = 0");
				_parse.Assert(false, "1 = 0 or 1 = 0");
				_parse.Assert(true , "1 = 0 or 1 = 1");
			}

			/// <summary>
			/// Each expected result is the same under either grouping. For example, "1 = 1 and 1 =
			/// 0 or 1 = 1 and 1 = 0" is false both as (T and F) or (T and F) and as ((T and F) or
			/// T) and F, so these cases do not pin down precedence.
			/// </summary>
			[NUnit.Framework.Test]
			public void TestAndOrCombinations()
			{
				_parse.Assert(true , "1 = 1 and 1 = 0 or 1 = 1");
				_parse.Assert(true , "1 = 1 or 1 = 0 and 1 = 1");
				_parse.Assert(false, "1 = 1 and 1 = 0 or 1 = 1 and 1 = 0");
				_parse.Assert(true, "1 = 0 or 1 = 1 and 1 = 1");
			}
		}
	}
}
