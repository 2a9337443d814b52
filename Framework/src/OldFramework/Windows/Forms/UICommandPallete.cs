namespace Framework.OldFramework.Windows.Forms {
	using Framework.UI;

	/// <summary>
	/// Summary description for UICommandPallete.
	/// </summary>
	public interface UICommandPallete {
		/// <summary>
		/// Items are grouped by owner so that RemoveOwnerButtons can remove all of one owner's
		/// items.
		/// </summary>
		void Add(object owner, IListItemCommand listItem);
		void RemoveOwnerButtons(object owner);

	}
}
