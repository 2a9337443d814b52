/*
 * The fixture is itself an operator and an operator factory, plugged into a standard parser. It
 * registers the name "~EXP" and resolves it to itself with a case-insensitive match. Its calc
 * evaluates "2+2" with the same parser, so ~exp equals 4 on either side of "=".
 */
using System;
using NUnit.Framework;

namespace Framework.Parse
{
	[TestFixture][Serializable]
	public class TestParseWithVariableAttributes:DecimalOperatorBase,internalOperator,OperatorFactory
	{
		private parse p;

		[SetUp]
		public void setup()
		{
			p=parse.CreateStandartParseWithExternalOperators(this);			
		}

		#region OperatorFactory Members

		public internalOperator GetOperatorFor(string expressionName)
		{
			// ToUpper makes "~exp" in the expressions match the registered "~EXP".
			if (expressionName.ToUpper()=="~EXP")
			{
				return this;
			}
			return null;
		}

		public void AddYourOperatorsTo(OperatorsCollector collector)
		{
			collector.AddOperator("~EXP");
		}
		#endregion

		#region internalOperator Members

		public Framework.Parse.tokEnum tokType
		{
			get
			{
				return tokEnum.tFunction;
			}
		}

		public object calc(OperatorParams val)
		{
			return p.calc("2+2");
		}

		#endregion

		[Test]
		public void test1()
		{
			Assert.AreEqual(true,p.calc("~exp = 4"));
		}
		[Test]
		public void test2()
		{
			Assert.AreEqual(true,p.calc("4 = ~exp "));
		}

		#region internalOperator Members


		public string Name
		{
			get
			{
				return "~exp";
			}
		}

		#endregion
	}
}
