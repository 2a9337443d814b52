namespace Framework.FormEditor {
	/// <summary>
	/// Summary description for ResizeCommand.
	/// </summary>
	public interface ResizeCommand {
		/// <summary>
		/// Deltas in position and size; FixResizeCommand may change them before they are applied.
		/// </summary>
		float xDelta{get;set;}
		float yDelta{get;set;}
		float wDelta{get;set;}
		float hDelta{get;set;}
	}
}
