/*
 * Implements BeginOfYear and reports a DateTime return type through dateOperatorBase.
 */
using System;
using Framework.Parse;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for BeginOfYear.
	/// </summary>
	[Serializable]
	public class BeginOfYear : dateOperatorBase, iParseOperator
	{
		public BeginOfYear()
		{}

		public string Operator
		{
			get { return "BeginOfYear"; }
		}

		public object Calc(OperatorParams val)
		{

			// The popped value goes to Date.BeginOfYear without conversion.
			return Framework.FrameWorkTypes.Date.BeginOfYear(val.Pop());
		}
	}
}
