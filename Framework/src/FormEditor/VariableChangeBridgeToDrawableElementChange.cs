using Framework.Variables;

namespace Framework.FormEditor {
	/// <summary>
	/// Tells a drawable element's listener that the element changed whenever the variable changes.
	/// </summary>
	public class VariableChangeBridgeToDrawableElementChange : VariableChangeListener {
		private DrawableElementChangeListener _listener;

		public VariableChangeBridgeToDrawableElementChange(DrawableElementChangeListener listener) {
			_listener = listener;
		}

		public void ValueChanged() {
			_listener.ElementChanged();
		}
	}
}
