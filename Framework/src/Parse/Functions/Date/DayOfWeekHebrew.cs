/*
 * Implements DayOfWeekHebrew, which maps a day of the week to one of seven fixed strings.
 */
using System;

namespace Framework.Parse.Functions.Date
{
	/// <summary>
	/// Summary description for DayOfWeekHebrew.
	/// </summary>
	[Serializable]
	public class DayOfWeekHebrew : stringOperatorBase, iParseOperator
	{
		public DayOfWeekHebrew()
		{}

		public string Operator
		{
			get
			{
				return "DayOfWeekHebrew";
			}
		}
	

		public object Calc(OperatorParams val)
		{
			System.DayOfWeek d;
			// With no argument, today is used. Otherwise the value goes through
			// Convert.ToDateTime, so date text works too.
			if(val.Count == 0)
				d = DateTime.Now.DayOfWeek;
			else
			{
				DateTime dt = Convert.ToDateTime(val.Pop());		
				d = dt.DayOfWeek;
			}
			// The switch matches the upper-cased enum name, so each DayOfWeek value picks its own
			// literal. Null is returned only when the name matches none of the seven cases.
			switch(d.ToString().ToUpper())
			{
				case "SUNDAY" : return "øàùåï";
				case "MONDAY" : return "ùðé";
				case "TUESDAY" : return "ùìéùé";
				case "WEDNESDAY" : return "øáéòé";
				case "THURSDAY" : return "çîùéùé";
				case "FRIDAY" : return "ùéùé";
				case "SATURDAY" : return "ùáú";
				default : return null;
			}
		}
	}
}
