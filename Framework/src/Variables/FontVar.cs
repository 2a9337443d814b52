/*
 * Holds a Font for the UI and edits it through font controls. Every assignment, including
 * SetAsBold, goes through Val and registers an undoable command that stores references to the old
 * and new Font objects. Run and Undo swap the field through SetVal, which notifies listeners.
 * Serialization stores the Font object itself under the given name.
 */
using System;
using System.Drawing;
using Framework.UI;
using System.Runtime.Serialization;

namespace Framework.Variables{

public class FontVar : VariableBase, DisplayableVariable{
	Font _val;

	public FontVar(string label, Font val):base(label){
		_val = val;
	}
	public FontVar(string label):base(label){
		// When no font is given, a fixed default face at size 8 is created.
		_val = new Font("Tahoma", 8);
	}
	public Font Val{
		get{
			return _val;
		}
		set{
			// Nothing compares the fonts, so assigning the current font still registers an undo
			// step.
			RegisterValueUpdate(new myUndoCommand(this, value, Val));
		}
	}

	void SetVal(Font newValue ){
		_val = newValue;
		MyValueChanged();
	}
	
	public override void Display(ControlFactory ui){
		ui.AddFontControl(new myControlListener(this));
	}
	
	void SetControl(FontControl c){
		c.SetValue(Val);
		base.SetControl(c);
	}

	protected override void RefreshValueToUI (){
		foreach(FontControl c in Controls){
			c.SetValue(Val);
		}
	}

	public override void Serialize (SerializationInfo info, String name){
		info.AddValue(name, _val);
	}

	public override void DeSerialize (SerializationInfo info, String name){
		_val = (Font)info.GetValue(name, typeof (Font) );
	}

	public override void SaveTo (Storage.Saver saver, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	public override void LoadFrom (Storage.Loader loader, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	public void SetAsBold (){
		// Going through Val rather than SetVal makes turning the font bold a single undoable step.
		Val = Framework.FrameWorkTypes.Font.Bold(Val, true);
	}

	class myUndoCommand : UndoableCommand{
		FontVar _parent;
		/// <summary>
		/// References are kept rather than copies, so Undo reinstates the earlier Font instance.
		/// </summary>
		Font _newVal, _oldVal;
		public myUndoCommand(FontVar parent, Font newVal, Font oldVal){
			_parent = parent;
			_newVal = newVal;
			_oldVal = oldVal;
		}
		public void Undo (){
			_parent.SetVal(_oldVal);
		}

		public void Run (){
			_parent.SetVal(_newVal);
		}
	}
	class myControlListener : FontControlListener{
		FontVar _parent;
		public myControlListener(FontVar parent){
			_parent = parent;
		}

		public void ValueChanged (Font newValue){
			_parent.Val = newValue;
		}

		public void AddControl (FontControl c){
			_parent.SetControl(c);
		}
		
	}
			
	
}
}
