/*
 * Declares copy, paste and cut events, and a source that adds and removes listeners for them.
 */
namespace Framework.OldFramework.Windows.Forms {
	/// <summary>
	/// Summary description for ICopyEnabled.
	/// </summary>
	public interface ICopyEnabled : ICopyEventListener {
		void Add(ICopyEventListener listener);
		void Remove(ICopyEventListener listener);
	}

	public interface ICopyEventListener {
		void Copy();
		void Paste();
		void Cut();
	}
}
