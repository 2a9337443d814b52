/*
 * Holds one Color for a color control and follows the same undoable pattern: the Val setter
 * registers myUndoCommand with the new and old colors, and its Run and Undo both go through SetVal
 * to store the color and raise MyValueChanged. Display asks the factory for a color control whose
 * listener sends user picks back through Val. The control is attached showing the current color,
 * and RefreshValueToUI repeats the current color on all attached controls.
 */
using System;
using System.Drawing;

using Framework.UI;

namespace Framework.Variables
{
	public class ColorVar : VariableBase,DisplayableVariable
	{
		private Color _val;
		
		public ColorVar(string label,Color val):base(label)
		{
			_val = val;
		}

		/// <summary>
		/// Parameterless form: labelled "Color" and starting at black.
		/// </summary>
		public ColorVar():base("Color")
		{
			_val = Color.Black;
		}


		public Color Val
		{
			get
			{
				return _val;
			}
			set
			{
				// Passes Val as the old value, so Undo returns to the color that was in place
				// before this set.
				RegisterValueUpdate(new myUndoCommand(this,value,Val));
			}
		}
		private void SetVal(Color newValue)
		{
			_val = newValue;
			MyValueChanged();
		}

		#region myUndoCommand
		private class myUndoCommand:UndoableCommand {
			ColorVar _parent;
			Color _newVal;
			Color _oldVal;

			public myUndoCommand(ColorVar parent,Color newVal,Color oldVal) {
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
			ui.AddColorControl(new myControlListener(this));
		}
		
		#region myControlListener 
		private class myControlListener:ColorControlListener {
			private ColorVar _parent;

			public myControlListener(ColorVar parent) {
				_parent = parent;
			}

			public void ValueChanged(Color newValue) {
				_parent.Val = newValue;
			}

			public void AddControl(ColorControl c) {
				_parent.SetControl(c);
			}
		}
		#endregion

		private void SetControl(ColorControl c) {
			c.SetValue(Val);
			base.SetControl(c);
		}

		protected override void RefreshValueToUI()
		{
			foreach (ColorControl c in Controls) {
				c.SetValue(Val);
			}
		}

		#region Serialization
		public override void Serialize(System.Runtime.Serialization.SerializationInfo info, string name)
		{
			info.AddValue(name,_val);
		}

		/// <summary>
		/// Unlike BoolVar, a missing or wrong-typed entry throws instead of being ignored.
		/// </summary>
		public override void DeSerialize(System.Runtime.Serialization.SerializationInfo info, string name)
		{
			_val = (Color)info.GetValue(name,typeof(Color));
		}
		#endregion
		#region Storable
		public override void SaveTo(Framework.Storage.Saver saver, string name)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override void LoadFrom(Framework.Storage.Loader loader, string name)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
		#endregion		
	}
}
