namespace Framework.FormEditor {
	/// <summary>
	/// Summary description for DrawableElementCommand.
	/// </summary>
	public interface DrawableElementCommand {
		void Excecute(DrawableElement e);
	}
}
