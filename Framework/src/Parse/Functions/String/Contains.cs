/*
 * String functions for the expression parser. Each Calc pops its arguments in call order, so the
 * first Pop is the first argument, as the Left test shows, and returns a string, bool or decimal.
 * Several delegate slicing to FrameWorkTypes.String.Mid with a zero-based start and a length.
 * Positions given by the user are one-based and are lowered by one before the call. Some nested
 * NUnit fixtures assert whole expressions through parse.Standard().
 */
using System;
using NUnit.Framework;
using System.Globalization;

namespace Framework.Parse.Functions.String
{
    [Serializable]
public class Contains : boolOperatorBase, iParseOperator
    {
        #region iParseOperator Members

        public string Operator
        {
            get
            {
                return "Contains";
            }
        }

        /// <summary>
        /// Returns true when the first argument contains the second, using a culture-sensitive
        /// search. An empty second argument always matches.
        /// </summary>
        public object Calc(OperatorParams val)
        {
            string val2 = val.Pop().ToString();
            string val1 = val.Pop().ToString();
            return !(val2.IndexOf(val1) == -1);
        }

        #endregion
    }
    [TestFixture]
    [Serializable]
	public class DelLeft : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "DelLeft";
			}
		}

		/// <summary>
		/// Drops the first n characters by taking the rest: 'abcd',2 becomes Mid("abcd", 2, 2),
		/// which gives "cd".
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string val1 = val.Pop().ToString();
			int val2 = Convert.ToInt32(val.Pop());
			return Framework.FrameWorkTypes.String.Mid(val1,val2,val1.Length-val2);
		}

		#endregion


		[Test]
		public void Test1()
		{
			parse.Standard().Assert("na","DelLeft ('dana',2)");
		}


	}
    [TestFixture]
    [Serializable]
	public class DelRight : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "DelRight";
			}
		}

		/// <summary>
		/// Keeps all but the last n characters: 'abcd',2 becomes Mid("abcd", 0, 2), which gives
		/// "ab".
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string val1 = val.Pop().ToString();
			int val2 = Convert.ToInt32(val.Pop());
			return Framework.FrameWorkTypes.String.Mid(val1,0,val1.Length-val2);
		}

		#endregion

		[Test]
		public void Test1()
		{
			parse.Standard().Assert("da","DelRight ('dana',2)");
		}

	}
    [Serializable]
	public class EndsWith : boolOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "EndsWith";
			}
		}

		/// <summary>
		/// Returns true when the first argument ends with the second, compared under the current
		/// culture.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string val2 = val.Pop().ToString();
			string val1 = val.Pop().ToString();
			return val2.EndsWith(val1);
		}

		#endregion
	}
    [Serializable]
	public class Flip : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Flip";
			}
		}

		public object Calc(OperatorParams val)
		{
			string val1 = val.Pop().ToString();
			
			return Framework.FrameWorkTypes.String.Reverse(val1);
		}

		#endregion
	}
    [Serializable]
	public class Format : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Format";
			}
		}

		/// <summary>
		/// The format is the first argument. With no more arguments it comes back untouched, so a
		/// lone format containing {0} is returned as is instead of making string.Format throw.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string theFormat = val.Pop().ToString();
			if (val.Count == 0)
				return theFormat;

			object[] paramsToFormat = new object[val.Count];

			int index = 0;
			// Enumeration reads from the cursor downward without popping, so the rest arrive in
			// argument order: 'x','y','z' fill {0}, {1}, {2}.
			foreach(object o in val)
			{
				paramsToFormat[index++] = o;
			}
			return string.Format(theFormat,paramsToFormat);
		}



		#endregion

		[TestFixture]
		public class Test 
		{
			parse _parse = parse.Standard();
			[Test]
			public void Test1()
			{
				_parse.Assert("dana loves mira very much", "Format ('dana {0} {1} {2}','loves','mira','very much')");
			}

			[Test]
			public void Test2()
			{
				_parse.Assert("dana", "Format ('dana')");
			}

		}


	}
    [Serializable]
	public class IndexOf : DecimalOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "IndexOf";
			}
		}

		/// <summary>
		/// Returns the one-based position of the second argument in the first, or 0 when it is
		/// absent: IndexOf('abcd','cd') gives 2 + 1 = 3.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string val2 = val.Pop().ToString();
			string val1 = val.Pop().ToString();
			return (decimal)(val2.IndexOf(val1)+1);
		}

		#endregion
	}
    [TestFixture]
    [Serializable]
	public class Left : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Left";
			}
		}

		/// <summary>
		/// Takes the first n characters via Mid(s, 0, n): 'abcd',2 gives "ab".
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string val1 = val.Pop().ToString();
			int val2 = Convert.ToInt32(val.Pop());
			return Framework.FrameWorkTypes.String.Mid(val1,0,val2);
		}

		#endregion

		[Test]
		public void Test1()
		{
			parse.Standard().Assert("da","Left ('dana',2)");
		}


	}
    [Serializable]
	public class Length : DecimalOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Length";
			}
		}

		/// <summary>
		/// The length comes back as a decimal, so in the tests Length('1234567') = 7 compares equal
		/// with a numeric literal.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string val1 = val.Pop().ToString();
			return System.Convert.ToDecimal(val1.Length);
		}

		#endregion

		[TestFixture]
		public class Test 
		{
			[Test]
			public void Test1()
			{
				Assert.AreEqual(true,
					parse.Standard().calc("(Length('1234567') = 7)"));
			}

			[Test]
			public void Test2()
			{
				Assert.AreEqual((decimal)7,
					parse.Standard().calc("(Length('1234567'))"));
			}


		}


	}
    [Serializable]
	public class Replace: stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Replace";
			}
		}

		/// <summary>
		/// Passes the first two arguments on to String.Replace with the third lowered by one to a
		/// zero-based position.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			object val3 = null;
			string val2 = val.Pop().ToString();
			string val1 = val.Pop().ToString();
            object val0 = val.Pop();
			// The fourth argument is used only when exactly one value remains after the first
			// three; otherwise the three-argument overload runs.
			if (val.Count == 1)
			{
				val3 = val.Pop();			
				return Framework.FrameWorkTypes.String.Replace(val2,val1,Convert.ToInt32(val0)-1,Convert.ToInt32(val3));
			}

			return Framework.FrameWorkTypes.String.Replace(val2,val1,Convert.ToInt32(val0)-1);
		}

		#endregion
	}
    [Serializable]
	public class ReplaceAll : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "ReplaceAll";
			}
		}

		/// <summary>
		/// The arguments are the original, old and new strings. string.Replace swaps every
		/// occurrence and throws ArgumentException when the old string is empty.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string OriginalString = val.Pop().ToString();
			string OldString = val.Pop().ToString();
			string NewString  = val.Pop().ToString();

			return OriginalString.Replace(OldString, NewString);
		}

		#endregion
	}
    [TestFixture]
    [Serializable]
	public class Right : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Right";
			}
		}

		/// <summary>
		/// Takes the last n characters starting at length minus n: 'abcd',2 becomes Mid("abcd", 2,
		/// 2), which gives "cd".
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string val1 = val.Pop().ToString();
			int val2 = Convert.ToInt32(val.Pop());
			return Framework.FrameWorkTypes.String.Mid(val1,val1.Length-val2,val2);
		}

		#endregion

		[Test]
		public void Test1()
		{
			parse.Standard().Assert("na","Right ('dana',2)");
		}


	}
    [Serializable]
	public class Split: stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Split";
			}
		}

		/// <summary>
		/// Splits the first argument at any character of the second and returns the one-based piece
		/// named by the third: Split('a,b;c', ',;', 3) gives "c".
		/// </summary>
		public object Calc(OperatorParams val)
		{
			string val1 = val.Pop().ToString();
			string val2 = val.Pop().ToString();
			int val3 = Convert.ToInt32(val.Pop());
			string[] parts = val1.Split(val2.ToCharArray());
			// An index of 0, or one past the last piece, makes GetValue throw, and that is turned
			// into an empty string.
			try 
			{
				return parts.GetValue(val3-1);
			}
			catch
			{
				return "";
			}
		}

		#endregion
	}
    [Serializable]
	public class StartsWith : boolOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "StartsWith";
			}
		}

		public object Calc(OperatorParams val)
		{
			string val2 = val.Pop().ToString();
			string val1 = val.Pop().ToString();
			// Returns true when the first argument starts with the second, compared under the
			// current culture.
			return val2.StartsWith(val1);
		}

		#endregion
	}
    [Serializable]
	public class SubString : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "SubString";
			}
		}

		/// <summary>
		/// Takes a one-based start and a length: SubString('abcd',2,2) calls Mid("abcd", 1, 2).
		/// </summary>
		public object Calc(OperatorParams val)
		{
			object val1 = val.Pop();
			object val2 = val.Pop();
			object val3 = val.Pop();
			string val0 = val1.ToString();
			return Framework.FrameWorkTypes.String.Mid(val0,Convert.ToInt32(val2)-1,Convert.ToInt32(val3));
		}

		#endregion
	}
    [Serializable]
	public class ToString : stringOperatorBase, iParseOperator
	{
        #region iParseOperator Members

        public string Operator
        {
            get
            {
                return "ToString";
            }
        }

        /// <summary>
        /// With one argument its plain ToString is returned. A second argument is a format applied
        /// according to the value's type, and strings ignore it.
        /// </summary>
        public object Calc(OperatorParams val)
        {
            object val1 = val.Pop();
            string val0 = val1.ToString();
            if (val.Count == 0)
                return val0;

            string theFormat = val.Pop().ToString();
            Type valueType = val1.GetType();
            if (valueType == typeof(string))
                return val0;
            if (valueType == typeof(int) || valueType ==typeof(decimal) || valueType == typeof(long))
            {
                // A format containing P0 in any case is a digit-count form such as "5P0". The text
                // before P0 must parse as a long, so "P0" alone throws FormatException and any Z
                // has to come after P0.
                int nFirstExpectedDigitInFormat = theFormat.ToUpper().IndexOf("P0");
                if (nFirstExpectedDigitInFormat != -1)
                {
                    // A Z anywhere in such a format turns a zero value into an empty string before
                    // any digit counting.
                    if (theFormat.ToUpper().IndexOf('Z') != -1)
                        if (Convert.ToDecimal(val1) == 0) return "";

                    long nNumOfDigits = long.Parse(theFormat.Substring(0,nFirstExpectedDigitInFormat));
                    if (val0.Length == nNumOfDigits)
                        return val0;

                    // Longer text keeps only its last n characters, so a minus sign is dropped:
                    // 123456 and -123456 with "4P0" both give "3456".
                    if (val0.Length > nNumOfDigits)
                    {
                        string sFinalVal = string.Empty;
                        for (long l = nNumOfDigits; l > 0; l--)
                        {
                            sFinalVal += val0[val0.Length - (int)l];
                        }
                        return sFinalVal;
                    }
                    else
                    {
                        // Shorter values are padded with leading zeros after any minus sign: 42
                        // with "5P0" gives "00042", -42 gives "-0042".
                        int nLength = val0.Length;
                        for (long l = 0; l < nNumOfDigits - nLength; l++)
                        {
                            val0 = val0.Insert(val0.StartsWith("-") ? 1 : 0, "0");
                        }
                        return val0;
                    }
                }
                // Any other format is an ordinary numeric format.
                return ((IFormattable)val1).ToString(theFormat,NumberFormatInfo.InvariantInfo);
            }
            else
                if (valueType == typeof(DateTime))
                return ((DateTime)val1).ToString(theFormat,DateTimeFormatInfo.InvariantInfo);

            // Types other than numbers, strings and dates ignore the format.
            return val0;
        }

        #endregion
    }
    [Serializable]
	public class Trim : stringOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Trim";
			}
		}

		/// <summary>
		/// Any exception from popping or from ToString, such as a missing or null argument, yields
		/// an empty string.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			try 
			{
				string s = val.Pop().ToString();
				return s.Trim();
			}
			catch
			{
				return "";
			}
		}

		#endregion
	}

}
