namespace Framework.OldFramework.Windows.Forms {
	/// <summary>
	/// Summary description for ITextChangedListener.
	/// </summary>
	public interface ITextChangedListener {
		void TextChanged();
	}
}
