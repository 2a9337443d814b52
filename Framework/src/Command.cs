namespace Framework {
	/// <summary>
	/// For undoable commands use Framework.UI.UndoableCommand instead.
	/// </summary>
	public interface Command {
		/// <summary>
		/// Used for actions that cannot be undone.
		/// </summary>
		void Run();
	}

	public delegate void CommandDelegate();
}
