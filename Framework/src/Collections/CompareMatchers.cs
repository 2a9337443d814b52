using System;

namespace Framework.Collections
{
	/// <summary>
	/// compares two objects by value
	/// </summary>
	public class CompareByValueMatcher:Matcher
	{
		#region Matcher Members

		/// <summary>
		/// Throws when a is null, even if b is also null.
		/// </summary>
		public bool AreEqueal(object a, object b)
		{
			return a.Equals(b);
		}

		#endregion
	}
	/// <summary>
	/// compares two objects by type.
	/// </summary>
	public class CompareByTypeMatcher:Matcher
	{
		#region Matcher Members

		public bool AreEqueal(object a, object b)
		{
			// Two nulls count as the same type; null and a non-null object do not.
			if (a == null && b == null) return true;
			if (a == null || b == null) return false;
			return a.GetType().Equals(b.GetType());
		}

		#endregion
	}
}
