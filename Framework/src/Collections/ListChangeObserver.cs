namespace Framework.Collections {
	/// <summary>
	/// Observes the Additon and removal of itmes from a ListChangePublisher
	/// </summary>
	public interface ListChangeObserver {
		/// <summary>
		/// Called after the object has been added at the given index.
		/// </summary>
		void Insert(int index, object o);

		/// If the removed object implements <see cref="ChangePublisher"/>, Self will be removed as a <see cref="ChangeObserver"/>.
		void RemoveAt(int index, object removedObject);
		/// <summary>
		/// Both indexes refer to positions in the publisher list.
		/// </summary>
		void ItemMoved(int fromIndex, int toIndex);
		/// <summary>
		/// The item at the given index was replaced: oldObject was removed and newObject put in its
		/// place.
		/// </summary>
		void ItemChanged(int index, object oldObject,object newObject);
		/// ListChangeObserver should clear all items and re-add them from the <see cref="ListChangePublisher"/>.
		void ReBuild();
	}
}
