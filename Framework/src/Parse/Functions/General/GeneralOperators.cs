/*
 * Three parser functions. Greatest and Least hand the whole argument stack to the Number helpers,
 * and FileExists tests a path.
 */
using System;
using System.IO;

namespace Framework.Parse.Functions.General
{
    [Serializable]
	public class Greatest : iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Greatest";
			}
		}


		public object Calc(OperatorParams val)
		{
			return FrameWorkTypes.Number.Greatest(val);
		}

        /// <summary>
        /// The result takes the type of parameter 1, the topmost stored value, rather than a fixed
        /// type.
        /// </summary>
        public System.Type GetReturnType(OperatorParams param)
        {
            return param.GetReturnTypeOf(1);
        }

		#endregion
	}

    [Serializable]
	public class Least : DecimalOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "Least";
			}
		}

		public object Calc(OperatorParams val)
		{
			return FrameWorkTypes.Number.Least(val);
		}

		#endregion
	}
    [Serializable]
	public class FileExists : boolOperatorBase, iParseOperator
	{
		#region iParseOperator Members

		public string Operator
		{
			get
			{
				return "FileExists";
			}
		}

		/// <summary>
		/// File.Exists returns false instead of throwing for an empty, malformed or inaccessible
		/// path.
		/// </summary>
		public object Calc(OperatorParams val)
		{
			return File.Exists(val.Pop().ToString());
		}

		#endregion
	}
}
