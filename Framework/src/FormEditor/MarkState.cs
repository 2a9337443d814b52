namespace Framework.FormEditor {
	/// <summary>
	/// Summary description for MarkState.
	/// </summary>
	public interface MarkState {
		void Paint(DrawingBoard g);
		bool DetermineUserListener(User user);
	}
}
