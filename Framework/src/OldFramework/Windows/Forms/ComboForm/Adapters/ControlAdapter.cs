using System.Collections;
using System.Drawing;
using System.Windows.Forms;
namespace Framework.OldFramework.Windows.Forms.ComboForm.Adapters
{
	/// <summary>
	/// Shows the drop-down under a control as the user types or presses a key added with Add, and
	/// writes the marked item over the text it was filtered by.
	/// </summary>
	public class ControlAdapter : IcomboFormContainer, IComboHelperUser, ITextChangedListener {
		protected Control _control;
		protected ITextChangedNotifier _text;
		protected ControlHelper _helper;
		private IcomboForm _comboForm;
		private ArrayList _keysToOpen = new ArrayList();
		private bool _writing;

		public ControlAdapter(Control control, ITextChangedNotifier TextChangedManager, IFilterServer filterServer) {
			init(control, TextChangedManager, new comboForm(this, filterServer));
		}
		public ControlAdapter(Control control, ITextChangedNotifier TextChangedManager, IcomboForm comboForm) {
			init(control, TextChangedManager, comboForm);
		}
		private void init(Control control, ITextChangedNotifier TextChangedManager, IcomboForm comboForm) {
			_control = control;
			_text = TextChangedManager;
			_comboForm = comboForm;
			_helper = new ControlHelper(control, TextChangedManager, comboForm, this);
			_text.RegisterListenerForTextChanges(this);
			_control.KeyDown += new KeyEventHandler(_control_KeyDown);
		}
		/// <summary>
		/// The text the list is filtered by and the marked item replaces; here all of it.
		/// </summary>
		protected virtual int WordStart {
			get { return 0; }
		}
		protected virtual int WordEnd {
			get { return _text.Text.Length; }
		}
		private string Word {
			get { return _text.Text.Substring(WordStart, WordEnd - WordStart); }
		}
		public void Add(Keys KeyToOpen) {
			_keysToOpen.Add(KeyToOpen);
		}
		public void Show() {
			_helper.Show(Word, false);
		}
		public virtual Rectangle GetComboRectangleAcordingToScreen() {
			return _helper.getRectangleAcordingToControlDimantions();
		}
		public void TextChanged() {
			if (_writing) return;
			if (_helper.visible)
				_comboForm.filterList(Word, false);
			else if (Word.Length > 0 && _control.Focused)
				Show();
		}
		/// <summary>
		/// Enter keeps the marked item and closes the list; Escape puts the typed text back.
		/// </summary>
		private void _control_KeyDown(object sender, KeyEventArgs e) {
			if (e.Handled) return;
			if (_helper.visible && (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)) {
				if (e.KeyCode == Keys.Escape)
					_comboForm.SelectLastFilteredString();
				_helper.Hide();
				e.Handled = e.SuppressKeyPress = true;
			} else if (!_helper.visible && _keysToOpen.Contains(e.KeyData)) {
				Show();
				e.Handled = e.SuppressKeyPress = true;
			}
		}
		#region IcomboFormContainer Members
		public void MarkValue(object thisValue) {
			string r = thisValue is IComboFormPresentableObject ? ((IComboFormPresentableObject) thisValue).resultString : thisValue.ToString();
			int start = WordStart;
			_writing = true;
			_text.SetText(_text.Text.Remove(start, WordEnd - start).Insert(start, r), start + r.Length, 0);
			_writing = false;
		}
		public void SelectValue(object thisValue) {
			MarkValue(thisValue);
		}
		public void reset(string lastFilteredString) {
			MarkValue(lastFilteredString);
		}
		public void Focus() {
			_control.Focus();
		}
		#endregion
	}
}
