/*
 * Two date functions for the expression parser: Year returns a year as a decimal, and ToDate turns
 * text into a DateTime, with or without an explicit format. Each Calc pops its arguments from the
 * OperatorParams stack, first argument first, as the nested ToDate tests show. Those tests run
 * whole expressions through parse.Standard().
 */
using System;
using NUnit.Framework;

namespace Framework.Parse.Functions.Date
{

    [Serializable]
	public class Year : DecimalOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Year";
			}
		}

		/// <summary>
		/// With no arguments this returns the current local year. Otherwise the popped value goes
		/// through Convert.ToDateTime, so a DateTime or a date string is accepted and its year
		/// comes back as a decimal.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if (val.Count == 0)
				return (decimal)System.DateTime.Now.Year;

			DateTime theDate = Convert.ToDateTime(val.Pop());

            return (decimal)theDate.Year;
		}

		#endregion
	}

    [Serializable]
	public class ToDate : dateOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "ToDate";
			}
		}

		/// <summary>
		/// A single argument is parsed by DateTime.Parse under the current culture. Two or three
		/// arguments are the value, a format and an optional default, all handed to Date.Parce.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			if (val.Count == 1)
				return DateTime.Parse(val.Pop().ToString());
			
			object value = val.Pop();
			string strFormatFrom = val.Pop().ToString();
			// Without a third argument the default is an empty string. Test7 expects an empty
			// value to fall back to the default it is given.
			object DefaultValue = "";
			if (val.Count > 0)
				DefaultValue = val.Pop();
			return Framework.FrameWorkTypes.Date.Parce(value,strFormatFrom,DefaultValue);
		}

		#endregion

	    [TestFixture]
	    public class TestDate 
		{
			[Test]
			public void Test1()
			{
				Assert.AreEqual(
					new DateTime(1976,6,16),
					parse.Standard().calc("ToDate('19760616','yyyyMMdd')"));
			}


			[Test]
			public void Test4()
			{
				Assert.AreEqual(
					new DateTime(1976,6,16),
					parse.Standard().calc("ToDate('16/06/1976','dd/MM/yyyy')"));
			}

			[Test]
			public void Test5()
			{
				Assert.AreEqual(
					new DateTime(1976,6,16),
					parse.Standard().calc("ToDate('16/06/1976','dd/MM/yyyy')"));
			}

			[Test]
			public void Test6()
			{
				Assert.AreEqual(
					new DateTime(1976,6,1),
					parse.Standard().calc("ToDate('1/06/1976','dd/MM/yyyy')"));
			}

			[Test]
			public void Test7()
			{
				Assert.AreEqual(
					new DateTime(1976,6,1),
					parse.Standard().calc("ToDate('','dd/MM/yyyy','1/06/1976')"));
			}



		}


	}
}
