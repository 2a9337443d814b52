/*
 * A string variable whose changes are undoable: setting Val registers a command carrying the new
 * and the old text. The command's Run or Undo assigns the field and raises the change
 * notification. A plain or a large text control pushes edits back through Val and receives the
 * value when attached and on refresh. A static helper makes one string variable follow another
 * while their texts still match.
 */
namespace Framework.Variables {
	using System.Runtime.Serialization;
	using Framework.UI;
	using Framework.Storage;

	/// <summary>
	/// Summary description for StringVar.
	/// </summary>
	public class StringVar : VariableBase, StringVarInterface {
		private string _val;
		private bool _displayAsLargeText;

		public StringVar(string label,string val) : base(label) {
			_val = val;
		}
		public string Val {
			get { return _val; }
			set { 
				// Null is stored as an empty string. There is no equality check, so setting the
				// same text still registers a command.
				RegisterValueUpdate(new myUndoCommand(this, value==null? string.Empty:value, Val));
			}
		}

		private void SetVal(string newValue) {
			_val = newValue;
			MyValueChanged();
		}

		private class myUndoCommand : UndoableCommand {
			private StringVar _parent;
			private string _newVal;
			private string _oldVal;

			public myUndoCommand(StringVar parent, string newVal, string oldVal) {
				_parent = parent;
				_newVal = newVal;
				_oldVal = oldVal;
			}

			public void Undo() {
				_parent.SetVal(_oldVal);
			}

			public void Run() {
				_parent.SetVal(_newVal);
			}


		}

		public override void Display(ControlFactory ui) {
			if (_displayAsLargeText) {
				ui.AddLargeStringControl(new myControlListener(this));
			} else {
				ui.AddStringControl(new myControlListener(this));
			}
		}

		private class myControlListener : StringControlListener {
			private StringVar _parent;
			public myControlListener(StringVar parent) {
				_parent = parent;
			}

			public void ValueChanged(string newValue) {
				_parent.Val = newValue;
			}

			public void AddControl(StringControl c) {
				_parent.SetControl(c);
			}
		}

		private void SetControl(StringControl c) {
			c.SetValue(Val);
			base.SetControl(c);
		}

		protected override void RefreshValueToUI() {
			foreach (StringControl c in Controls) {
				c.SetValue(Val);
			}
		}
	
		public override void Serialize(SerializationInfo info, string name) {
			info.AddValue(name, _val);
		}

		public StringControlListener GetStringControlListener() {
			return new myControlListener(this);
		}

		/// <summary>
		/// A failed read is swallowed and leaves the current text, without a change notification.
		/// </summary>
		public override void DeSerialize(SerializationInfo info, string name) {
			try {
				_val = (string)info.GetValue(name, typeof(string));
			} catch {}
		}

		/// <summary>
		/// Example: source and target both hold "Draft", and the source becomes "Report", so the
		/// target follows. If the target had been changed to "Mine", later source changes leave it
		/// alone.
		/// </summary>
		public static void BindVarsAsLongAsTheyAreAlike(StringVarInterface source, StringVarInterface target) {
			source.AddChangeListener(new BindVarsAsLongAsTheyAreAlikeClass(source, target));
		}

		private class BindVarsAsLongAsTheyAreAlikeClass : VariableChangeListener  {
			private StringVarInterface _source;
			private StringVarInterface _target;
			private string _oldSourceValue;

			public BindVarsAsLongAsTheyAreAlikeClass(StringVarInterface source, StringVarInterface tartget) {
				_source = source;
				_oldSourceValue = _source.Val;
				_target = tartget;
			}
			public void ValueChanged() {
				// String == compares values, so the target follows only while it equals the
				// source's previous text.
				if (_target.Val == _oldSourceValue) {
					_target.Val = _source.Val;
				}
				// Updated on every change, so the next comparison uses the source's latest text.
				_oldSourceValue = _source.Val;
			}
		}

		public override string ToString() {
			return Val;
		}

		public override void SaveTo(Saver saver, string name) {
			saver.AddString(name, _val);
		}

		public override void LoadFrom(Loader loader, string name) {
			try {
				_val = loader.GetString(name);
			} catch {}
		}

		/// <summary>
		/// Has an effect only on later Display calls, which pick the large text control.
		/// </summary>
		public void DisplayAsLargeTest() {
			_displayAsLargeText = true;
		}
	}
}
