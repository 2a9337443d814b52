/*
 * Implements FormatDate, which re-formats date text: it parses the text with one format and writes
 * it out with another.
 */
using System;
using Framework.Parse;
using System.Globalization;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for FormatDate.
	/// </summary>
	[Serializable]
	class FormatDate : stringOperatorBase, iParseOperator
	{
		public string Operator
		{
			get { return "FormatDate"; }
		}

		public object Calc(OperatorParams val)
		{
			// A null among the first three values throws here, outside the try, so the fallback
			// does not apply to it.
			string Value = val.Pop().ToString();
			string format = val.Pop().ToString();
			string outFormat = val.Pop().ToString();
			string retVal;
			try
			{
				// Output uses the invariant culture, so month names and digits do not change with
				// the current culture.
				retVal = Framework.FrameWorkTypes.Date.Parce(Value , format).ToString(outFormat , System.Globalization.DateTimeFormatInfo.InvariantInfo);
			}
			catch(System.Exception e)
			{
				// If parsing or formatting fails, an optional fourth value is returned as text;
				// without it, the exception is thrown again.
				if(val.Count > 0)
					retVal = val.Pop().ToString();
				else 
					throw(e);
			}
			return retVal;
		}
	}
}
