/*
 * Stands for the end of the expression text, with an empty operator string; evaluating it always
 * throws.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.BaseOperators
{
	/// <summary>
	/// Summary description for tEof.
	/// </summary>
	[Serializable]
	class tEof : notAValueOperatorBase, iParseOperator
	{
		public string Operator
		{
			// Empty like tVal's symbol; asking for its return type throws through
			// notAValueOperatorBase.
			get { return ""; }
		}

		public object Calc(OperatorParams val)
		{
			throw new Exception("Error - reached and of expression - unexpectidly" , new object[0]);
		}
	}
}
