namespace Framework.Collections {
	/// <summary>
	/// Summary description for ListChangeObserverBridge.
	/// </summary>
	public interface ListChangeObserverBridge : ListChangeObserver {
		void SetCreateStrategy(CreateStrategy strategy);
	}
}
