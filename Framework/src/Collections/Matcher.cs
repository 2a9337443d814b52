namespace Framework.Collections {
	/// <summary>
	/// Summary description for ListMatcher.
	/// </summary>
	public interface Matcher {
		bool AreEqueal(object a, object b);
	}
}
