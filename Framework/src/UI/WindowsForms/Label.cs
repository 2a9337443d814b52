namespace Framework.UI.WindowsForms
{
	/// <summary>
	/// The caption beside a control.
	/// </summary>
	public interface Label
	{
		void SetLabel(string label);
		void SetEnabled(bool v);
		void SetVisible(bool v);
	}
}
