namespace Framework.FormEditor {
	/// <summary>
	/// Summary description for SimpleDrawableElementFactory.
	/// </summary>
	public interface SimpleDrawableElementFactory {
		SimpleDrawableElement CreateDrawableElement();
	}
}
