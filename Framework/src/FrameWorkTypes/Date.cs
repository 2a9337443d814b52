using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Framework.FrameWorkTypes
{
	public class Date
	{
		/// <summary>
		/// Parses by format, leniently: one digit may stand for "dd" or "MM", a format without "M"
		/// reads "m" as the month, and a packed number such as 1061976 for "dmmyyyy" is read with
		/// each field at full width.
		/// </summary>
		public static DateTime Parce(string value, string format)
		{
			if (format.IndexOf('M') == -1)
				format = format.Replace('m', 'M');
			value = value.Trim();
			if (Regex.IsMatch(format, "^[A-Za-z]+$") && Regex.IsMatch(value, "^[0-9]+$"))
			{
				format = Regex.Replace(Regex.Replace(format, "(?<!d)d(?!d)", "dd"), "(?<!M)M(?!M)", "MM");
				value = value.PadLeft(format.Length, '0');
			}
			return DateTime.ParseExact(value, new string[] { format, format.Replace("dd", "d").Replace("MM", "M") },
				CultureInfo.InvariantCulture, DateTimeStyles.None);
		}

		/// <summary>
		/// A value that does not parse gives the default, itself parsed by the same format unless it is a date.
		/// </summary>
		public static object Parce(object value, string format, object defaultValue)
		{
			try
			{
				return value is DateTime ? value : Parce(value.ToString(), format);
			}
			catch (FormatException)
			{
				return defaultValue is DateTime ? defaultValue : Parce(defaultValue.ToString(), format);
			}
		}

		public static DateTime FloorDay(object d)
		{
			return Convert.ToDateTime(d).Date;
		}

		public static DateTime BeginOfMonth(object d)
		{
			DateTime t = Convert.ToDateTime(d);
			return new DateTime(t.Year, t.Month, 1);
		}

		public static DateTime EndOfMonth(object d)
		{
			return BeginOfMonth(d).AddMonths(1).AddDays(-1);
		}

		public static DateTime BeginOfQuater(object d)
		{
			DateTime t = Convert.ToDateTime(d);
			return new DateTime(t.Year, (t.Month - 1) / 3 * 3 + 1, 1);
		}

		public static DateTime EndOfQuater(object d)
		{
			return BeginOfQuater(d).AddMonths(3).AddDays(-1);
		}

		public static DateTime BeginOfYear(object d)
		{
			return new DateTime(Convert.ToDateTime(d).Year, 1, 1);
		}

		public static DateTime EndOfYear(object d)
		{
			return new DateTime(Convert.ToDateTime(d).Year, 12, 31);
		}

		public static int DaysInMonth(object d)
		{
			DateTime t = Convert.ToDateTime(d);
			return DateTime.DaysInMonth(t.Year, t.Month);
		}

		public static int DaysInMonth(int year, int month)
		{
			return DateTime.DaysInMonth(year, month);
		}
	}
}
