/*
 * Declares text with a selection given by start and length, readable and replaceable.
 */
namespace Framework.OldFramework.Windows.Forms {
	/// <summary>
	/// Summary description for ISelectableText.
	/// </summary>
	public interface ISelectableText {
		int SelectionStart { get; }
		int SelectionLength { get; }
		void Select(int SelectionStart, int SelectionLength);
		string Text { get; }
		string SelectedText { get; set; }
	}
}
