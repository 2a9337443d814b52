namespace Framework.Collections {
	using System.Collections;

	/// <summary>
	/// Notifies a <see cref="ListChangeObserver"/> of all the changes which have occurred, or occur, in the
	/// holding list.
	/// </summary>
	public interface ListChangePublisher : System.Collections.IEnumerable {
		///filters are not supported. As a result, filtering of objects (determining which objects are avalibel in this <see cref="ListChangePublisher"/>) is done when the object are added.
		/// observer will be notified of any change applied to the list.
		/// If multiple observers are added to the same list, infinite notifying loops may be happen.
		void AddListChangeObserver(ListChangeObserver observer);

		/// Warning:
		/// All notifying stops despite if there are other listeners in the household.
		void RemoveListChangeObserver(ListChangeObserver observer);
	}
}
