/*
 * Implements the boolean and operator, with an NUnit fixture that checks it through a
 * case-insensitive parser.
 */
using System;
using Framework.Parse;
using NUnit.Framework;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tAnd.
	/// </summary>
	[Serializable]
	public class tAnd : boolOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "and"; }
		}

		public object Calc(OperatorParams val)
		{
			object a1;
			object a2;
			a1 = val.Pop();
			a2 = val.Pop();
			// Both operands are already evaluated when popped, so the non-short-circuit & only
			// combines them; a non-boolean operand throws InvalidCastException.
			return ((Boolean)a1) & ((Boolean)a2);
		}

		[TestFixture]
		public class TestAndOperator
		{
			parse _parse = parse.CreateCaseInSensativeParse();
			[SetUp]
			public void setup()
			{}

			[Test]
			public void test()
			{
				// Each call pairs the expected result with the text of an expression.
				_parse.Assert(true , "1 = 1");
				_parse.Assert(true , "1 = 1 and 2 = 2");
				_parse.Assert(false, "1 = 2");
				_parse.Assert(false, "1 = 1 and 1 = 2");
			}
		}
	}
}
