namespace Framework.Collections {
	/// <summary>
	/// Notifies ChangeObserver, of the changes applied to the publisher list.
	/// </summary>
	public interface ChangePublisher {
		/// <summary>
		/// observer will be notified of any change applied to the list.
		/// </summary>
		void AddChangeObserver(ChangeObserver observer);

		void RemoveChangeObserver(ChangeObserver observer);
	}
}
