/*
 * Numeric parser functions; each Calc pops its operands. Floor also accepts dates, and Mod chooses
 * an integer or a decimal path. Round, RoundUp and ToNumber convert their argument with
 * Convert.ToDecimal first, and several of these delegate to the FrameWorkTypes.Number helpers. Mod
 * carries its own NUnit test.
 */
using System;
using NUnit.Framework;

namespace Framework.Parse.Functions.Numeric
{
    [Serializable]
    public class Floor : iParseOperator
    {
        #region iParseOperator Members

        public string Operator
        {
            get
            {
                return "Floor";
            }
        }


        /// <summary>
        /// A DateTime argument is floored to its day by Date.FloorDay; anything else goes to
        /// Number.Floor.
        /// </summary>
        public object Calc(OperatorParams val)
        {
            object o = val.Pop();
            if(o.GetType() == typeof(DateTime))
                return Framework.FrameWorkTypes.Date.FloorDay(o);
            return Framework.FrameWorkTypes.Number.Floor(o);
        }

        /// <summary>
        /// Reporting parameter 1's type lets a floored DateTime stay typed as a date instead of a
        /// number.
        /// </summary>
        public System.Type GetReturnType(OperatorParams param)
        {
            return param.GetReturnTypeOf(1);
        }

        #endregion
    }


    [TestFixture]
	[Serializable]
    public class Mod : DecimalOperatorBase, iParseOperator
    {
		[Test]
		public void testMod()
		{
			parse.Standard().Assert(2,"5 Mod 3");
		}

        #region iParseOperator Members

        public string Operator
        {
            get
            {
                return "Mod";
            }
        }


        /// <summary>
        /// Both operands are unboxed straight to decimal, so each must already be a boxed decimal.
        /// An int or string argument throws InvalidCastException.
        /// </summary>
        public object Calc(OperatorParams val)
        {
            decimal a = (decimal)val.Pop();
            decimal b = (decimal)val.Pop();
            // When both are whole, such as 5 and 3, the long overload Mod(5L, 3L) is used; 5.5 and
            // 2 stay on the decimal overload.
            if (a.Equals(Math.Round(a)) && b.Equals(Math.Round(b)))
                return Framework.FrameWorkTypes.Number.Mod(Convert.ToInt64(a), Convert.ToInt64(b));
            return Framework.FrameWorkTypes.Number.Mod(a, b);

        }
        #endregion
    }
    [Serializable]
	public class Round : DecimalOperatorBase, iParseOperator
    {
        #region iParseOperator Members

        public string Operator
        {
            get
            {
                return "Round";
            }
        }

        public object Calc(OperatorParams val)
        {
            // Math.Round on a decimal rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
            return Math.Round(Convert.ToDecimal(val.Pop()));
        }

        #endregion
    }
    [Serializable]
	public class RoundUp : DecimalOperatorBase, iParseOperator
    {
        #region iParseOperator Members

        public string Operator
        {
            get
            {
                return "RoundUp";
            }
        }

        public object Calc(OperatorParams val)
        {
            return FrameWorkTypes.Number.RoundUp(Convert.ToDecimal(val.Pop()));
        }

        #endregion
    }
    [Serializable]
	public class ToNumber : DecimalOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "ToNumber";
			}
		}

		public object Calc(OperatorParams val)
		{
			// Convert.ToDecimal parses strings with the current culture, so the accepted decimal
			// separator depends on it.
			return Convert.ToDecimal(val.Pop());
		}

		#endregion
	}

}
