/*
 * Constant function that ignores any arguments and always returns false; its bool return type
 * comes from boolOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Conditions
{
	/// <summary>
	/// Summary description for False.
	/// </summary>
	[Serializable]
	public class False : boolOperatorBase, iParseOperator
	{

		public False()
		{}

		public string Operator
		{
			get
			{
				return "False";
			}
		}

		public object Calc(OperatorParams val)
		{
			return false;
		}

	}
}
