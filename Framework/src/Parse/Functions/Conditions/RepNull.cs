using System;

namespace Framework.Parse.Functions.Conditions
{
	/// <summary>
	/// Summary description for RepNull.
	/// </summary>
	[Serializable]
	public class RepNull : iParseOperator
	{
		#region iParseOperator Members
		public RepNull()
		{}

		public string Operator
		{
			get
			{
				return "RepNull";
			}
		}

		/// <summary>
		/// With only one argument the failing pop is caught and the value comes back unchanged.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			object ifVal = val.Pop();
			object replaceTo;
			try
			{
				replaceTo = val.Pop();
			}
			catch
			{
				return ifVal;
			}
			// A null value or blank text after trimming is replaced.
			if(ifVal == null || ifVal.ToString().Trim().Length == 0)
				return replaceTo;
			return ifVal;

		}

		public Type GetReturnType(OperatorParams param)
		{
			return param.GetReturnTypeOf(2);
		}


		#endregion
	}
}
