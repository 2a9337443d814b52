namespace Framework.Collections {
	/// <summary>
	/// Summary description for ChangeObserver.
	/// </summary>
	public interface ChangeObserver {
		void ObservedItemChanged();
	}
}
