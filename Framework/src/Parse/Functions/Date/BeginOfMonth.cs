/*
 * Implements BeginOfMonth and reports a DateTime return type through dateOperatorBase.
 */
using System;
using Framework.Parse;
using Framework.FrameWorkTypes;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for BeginOfMonth.
	/// </summary>
	[Serializable]
	public class BeginOfMonth : dateOperatorBase, iParseOperator
	{
		public BeginOfMonth()
		{}
		public string Operator
		{
			get { return "BeginOfMonth"; }
		}

		public object Calc(OperatorParams val)
		{

			// The popped value is passed as it is, without conversion, so Date.BeginOfMonth
			// receives whatever type the expression produced.
			return Framework.FrameWorkTypes.Date.BeginOfMonth(val.Pop());
		}
	}
}
