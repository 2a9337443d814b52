namespace Framework.OldFramework.Windows.Forms {
	/// <summary>
	/// Summary description for IToolBarButton.
	/// </summary>
	interface IToolBarButton {
		void Activated();
		void ButtonEnabled(IListItemCommand item, bool enabled);
	}
}
