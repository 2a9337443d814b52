namespace Framework.FormEditor {
	using Framework.Variables;
	using Framework.UI;

	/// <summary>
	/// Summary description for MarkedParent.
	/// </summary>
	public interface MarkedParent : ResizePointParent{
		void UnMark(MarkedElement element);
	}
}
