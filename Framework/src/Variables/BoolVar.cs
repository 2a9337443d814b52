/*
 * Holds one boolean for a bool control and routes every change through an undoable command: the
 * Val setter registers myUndoCommand carrying the new and old values, and its Run and Undo both
 * call SetVal, which stores the value and raises MyValueChanged. Display asks the factory for a
 * bool control whose listener writes user edits back through Val, so those are undoable too. The
 * control is attached showing the current value, and RefreshValueToUI pushes Val to every attached
 * control. The value can be saved both through SerializationInfo and through a Storage Saver and
 * Loader.
 */
using Framework.UI;

namespace Framework.Variables
{
	public class BoolVar : VariableBase,DisplayableVariable
	{
		private bool _val;
		
		public BoolVar(string label,bool val):base(label)
		{
			_val = val;
		}

		public bool Val
		{
			get
			{
				return _val;
			}
			set
			{
				// The old value is read before the command is registered so that Undo can restore
				// it.
				RegisterValueUpdate(new myUndoCommand(this,value,Val));
			}
		}
		private void SetVal(bool newValue)
		{
			_val = newValue;
			MyValueChanged();
		}

		#region myUndoCommand
		private class myUndoCommand:UndoableCommand {
			BoolVar _parent;
			bool _newVal;
			bool _oldVal;

			public myUndoCommand(BoolVar parent,bool newVal,bool oldVal) {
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
		#endregion
		public override void Display(Framework.UI.ControlFactory ui)
		{
			ui.AddBoolControl(new myControlListener(this));
		}
		
		#region myControlListener 
		private class myControlListener:BoolControlListener {
			private BoolVar _parent;

			public myControlListener(BoolVar parent) {
				_parent = parent;
			}

			public void ValueChanged(bool newValue) {
				_parent.Val = newValue;
			}

			public void AddControl(BoolControl c) {
				_parent.SetControl(c);
			}
		}
		#endregion

		/// <summary>
		/// Shows the current value before the base class records the control.
		/// </summary>
		private void SetControl(BoolControl c) {
			c.SetValue(Val);
			base.SetControl(c);
		}

		protected override void RefreshValueToUI()
		{
			foreach (BoolControl c in Controls) {
				c.SetValue(Val);
			}
		}

		#region Serialization
		public override void Serialize(System.Runtime.Serialization.SerializationInfo info, string name)
		{
			info.AddValue(name,_val);
		}

		public override void DeSerialize(System.Runtime.Serialization.SerializationInfo info, string name)
		{
			try {
				_val = (bool)info.GetValue(name,typeof(bool));
			} catch {}
		}
		#endregion
		#region Storable
		public override void SaveTo(Framework.Storage.Saver saver, string name)
		{
			saver.AddBool(name,_val);
		}
	
		/// <summary>
		/// A missing or unreadable entry is ignored, and the current value is kept.
		/// </summary>
		public override void LoadFrom(Framework.Storage.Loader loader,string name)	{
			try {
				_val = loader.GetBool(name);
			} catch {}
		}
		#endregion

		public BoolControlListener GetBoolControlListener() {
			return new myControlListener(this);
		}	
	}
}
