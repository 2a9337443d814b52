/*
 * NUnit checks for parse.Standard(). They cover arithmetic and comparison results, unary minus and
 * the doubled-quote escape in string literals. Other checks confirm that GetExpression reproduces
 * the parsed text and that GetReturnType agrees with the runtime type of GetValue. A custom
 * ValueFactory can also be registered through RegisterValueIdentifier.
 */
using System;
using NUnit.Framework;
using Framework;
using Framework.Parse;


namespace Framework.Parse
{
	[TestFixture]
	public class TestParse
	{
		private parse _parse;

		public TestParse()
		{
		}

		[SetUp]
		public void SetUp()
		{
			_parse=parse.Standard();
		}

		[Test]
		public void test ()
		{
			Assert.AreEqual(_parse.calc("1+1"),2);
		}

		[Test]
		public void test1 ()
		{
			Assert.AreEqual(_parse.calc("-1=1"),false);
		}

		[Test]
		public void test2 ()
		{
			Assert.AreEqual(_parse.calc("1=1"),true);
		}

		[Test]
		public void test3 ()
		{
			Assert.AreEqual(_parse.calc("1=-1"),false);
		}

		[Test]
		public void test4 ()
		{
			Assert.AreEqual(_parse.calc("-1=-1"),true);
		}

		[Test]
		public void test5 ()
		{
			Assert.AreEqual(_parse.calc("(-1)=(-1)"),true);
		}

		[Test]
		public void test6 ()
		{
			// 16061976 is not below 9999999, so the if picks 'ddmmyyyy'. Adding one day and
			// formatting with 'yyyyMMdd' gives the expected eight digits.
			Assert.AreEqual(_parse.calc("'16061976' todate(if(16061976<9999999,'dmmyyyy','ddmmyyyy' )) AddDays (1)  ToString('yyyyMMdd')"),
				"19760617");
		}


		[Test]
		public void test7 ()
		{
			Assert.AreEqual("230039",_parse.calc("trim('230039')"));
		}

		[Test]
		public void test8 ()
		{
			Assert.AreEqual("ðåòí",_parse.calc("'ðåòí'"));
		}

		[Test]
		public void test9 ()
		{
			// The doubled quote inside the literal comes back as a single quote in the result.
			Assert.AreEqual("ðå'òí",_parse.calc("'ðå''òí'"));
		}

		[Test]
		public void test10 ()
		{
			Assert.AreEqual("ðå'òí",_parse.calc("trim('ðå''òí  ')"));
		}

		[Test]
		public void test11 ()
		{
			Assert.AreEqual("da'na",_parse.calc("'da''na'"));
		}

		[Test]
		public void test12 ()
		{
			Assert.AreEqual("dana'",_parse.calc("'dana'''"));
		}

		[Test]
		public void test13 ()
		{
			Assert.AreEqual("'dana",_parse.calc("'''dana'"));
		}

		[Test]
		public void test14()
		{
			Assert.AreEqual(1,_parse.calc("1+1-1"));
		}

		[Test]
		public void test15()
		{
			_parse.Assert(1,"(1 + 1 - 1)  * 1");
		}

		[Test]
		public void test16()
		{
			Value v=_parse.Parce("(1 + 1 - 1)  * 1");
			// The second identical call checks that rendering can be repeated. Rendering pops
			// parameters, so this depends on the Reset at the start of GetExpression.
			Assert.AreEqual("(1 + 1 - 1)  * 1",v.GetExpression());
			Assert.AreEqual("(1 + 1 - 1)  * 1",v.GetExpression());
		}
		[Test]
		public void test18()
		{
			Value v=_parse.Parce("DateNow - 1");
			Assert.AreEqual("DateNow - 1",v.GetExpression());
		}

		[Test]
		public void test17()
		{
			Value v=_parse.Parce("1 - 1");
			Assert.AreEqual("1 - 1",v.GetExpression());
		}

		[Test]
		public void Test18()
		{
			AssertTypeOfExpression("1=1");
			AssertTypeOfExpression("1>1");
			AssertTypeOfExpression("1>=1");
		}

		[Test]
		public void test19()
		{
			AssertTypeOfExpression("1+1=1");
			AssertTypeOfExpression("1+1>=1");
		}

		public void AssertTypeOfExpression(string expression)
		{
			Value v=_parse.Parce(expression);
			// The type the parser predicts must match the type of the computed value. The
			// expression text serves as the failure message.
			Assert.AreEqual(v.GetReturnType(),v.GetValue().GetType(),expression);	
		}

		[Test]
		public void test20()
		{
			string expression="1 + 1 >= 1";
			Value v=_parse.Parce(expression);
			Assert.AreEqual(expression,v.GetExpression());
		}

		[Test]
		public void test21()
		{
			string expression="1 + 1 >= 1";
			Value v=_parse.Parce(expression);
			// A comparison on top of arithmetic must report bool, not the numeric type of its
			// operands.
			Assert.AreEqual(typeof(bool),v.GetReturnType());
		}

		[Test]
		public void test22()
		{
			string expression="1 * 1 >= 1";
			Value v=_parse.Parce(expression);
			Assert.AreEqual(typeof(bool),v.GetReturnType());
		}

		[Test]
		public void test23()
		{
			string expression="1 > 2/10";
			Value v=_parse.Parce(expression);
			Assert.AreEqual(typeof(bool),v.GetReturnType());
		}

		[Test]
		public void test25()
		{
			string expression="1 > 2*10";
			Value v=_parse.Parce(expression);
			Assert.AreEqual(typeof(bool),v.GetReturnType());
		}

		[Test]
		public void test24()
		{
			string expression="1 > 2+10";
			Value v=_parse.Parce(expression);
			Assert.AreEqual(typeof(bool),v.GetReturnType());
		}

		[Test]
		public void test26()
		{
			string expression="1 > 2-10";
			Value v=_parse.Parce(expression);
			Assert.AreEqual(typeof(bool),v.GetReturnType());
		}

		[Test]
		public void TestValuFactory()
		{
			parse p=parse.Standard();
			p.RegisterValueIdentifier(new myValueFactory());
			// The token ends with "Dana", so the registered factory returns itself as the value.
			Value v=p.Parce("'12345'Dana");
			Assert.AreEqual(typeof(myValueFactory),v.GetType());
		}

		[Test]
		public void TestValuFactory2()
		{
			parse p=parse.Standard();
			p.RegisterValueIdentifier(new myValueFactory());
			parse.AddBasicValueIdentifiersTo(p);
			Value v=p.Parce("'12345'Dana + 12345");
			// The custom value renders as "REDMF", while the number is handled by the basic
			// identifiers added on the line before.
			Assert.AreEqual("REDMF + 12345",v.GetExpression());
		}

		/// <summary>
		/// This object is both the factory and the value it returns. GetValue and GetReturnType
		/// throw, so only GetExpression can be used on it.
		/// </summary>
		private class myValueFactory:Value,ValueFactory
		{
			#region ValueFactory Members

			public Value CreateValue(string text)
			{
				if (text.EndsWith("Dana"))
				{
					return this;
				}
				else
				{
					return null;
				}
			}

			#endregion

			#region Value Members

			public object GetValue()
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public string GetExpression()
			{
				return "REDMF";
			}

			public Type GetReturnType()
			{
				throw new Exception("The method or operation is not implemented.");
			}

			#endregion
		}
	}


	[TestFixture]
	public class testSerial
	{
		[Test]
		public void Test()
		{
			parse.CheckSerializable(new Framework.Parse.BaseOperators.tAdd());
			// This assertion always passes, so the test fails only if CheckSerializable throws.
			Assert.IsTrue(true);
		}
	}
}
