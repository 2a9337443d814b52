/*
 * Adds setting text, with an explicit or kept selection, and registering listeners for text
 * changes.
 */
namespace Framework.OldFramework.Windows.Forms {
	/// <summary>
	/// Summary description for ITextChangedNotifier.
	/// </summary>
	public interface ITextChangedNotifier : ISelectableText{
		void SetText(string Text, int SelectionStart, int SelectionLength);
		void SetText(string Text, bool maintainSelection);
		void RegisterListenerForTextChanges(ITextChangedListener listener);
	}
}
