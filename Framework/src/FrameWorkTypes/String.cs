namespace Framework.FrameWorkTypes
{
	public class String
	{
		/// <summary>
		/// Substring that forgives a start or length running outside the text.
		/// </summary>
		public static string Mid(string s, int start, int length)
		{
			if (start < 0)
			{
				length += start;
				start = 0;
			}
			if (start >= s.Length || length <= 0)
				return "";
			return s.Substring(start, System.Math.Min(length, s.Length - start));
		}

		public static bool Contains(string s, char[] chars)
		{
			return s.IndexOfAny(chars) != -1;
		}

		public static bool Contains(string s, char c)
		{
			return s.IndexOf(c) != -1;
		}

		/// <summary>
		/// Writes newText over s from start, over as many characters as newText holds.
		/// </summary>
		public static string Replace(string s, string newText, int start)
		{
			return Replace(s, newText, start, newText.Length);
		}

		public static string Replace(string s, string newText, int start, int length)
		{
			return Mid(s, 0, start) + newText + Mid(s, start + length, s.Length);
		}

		public static string Reverse(string s)
		{
			char[] c = s.ToCharArray();
			System.Array.Reverse(c);
			return new string(c);
		}

		public static bool isWordSeperatorChar(char c)
		{
			return !char.IsLetterOrDigit(c) && c != '_';
		}
	}
}
