/*
 * Extends the text notifier with rich text, which is set with an explicit selection or by keeping
 * the current one.
 */
namespace Framework.OldFramework.Windows.Forms {
	/// <summary>
	/// Summary description for IRichTextChangedNotifier.
	/// </summary>
	public interface IRichTextChangedNotifier : ITextChangedNotifier {
		string Rtf {get;}
		void SetRtf(string Rtf, int SelectionStart, int SelectionLength);
		void SetRtf(string Rtf, bool maintainSelection);
	}
}
