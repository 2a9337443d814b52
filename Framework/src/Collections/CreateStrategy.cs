namespace Framework.Collections {
	/// <summary>
	/// Summary description for CreateStrategy.
	/// </summary>
	public interface CreateStrategy {
		/// <summary>
		/// Builds a new object from an existing one, for example a copy of an item passed between
		/// lists.
		/// </summary>
		object Create(object original);
	}
}
