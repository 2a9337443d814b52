/*
 * Holds a decimal value rounded to a fixed number of places and edited through decimal controls.
 * Assignments are rounded, and unchanged results are dropped; any other result registers an
 * undoable command whose Run and Undo write the field through SetVal, which then notifies
 * listeners. Edits from controls take the same path through Val. Serialization stores both the
 * value and the precision, so a restored object keeps its rounding.
 */
using System;
using Framework.UI;
using System.Runtime.Serialization;
	
namespace Framework.Variables{

public class DecimalVar : VariableBase, DisplayableVariable{
	decimal _val;
	/// <summary>
	/// This is the number of decimal places used by the Val setter; only the constructor and
	/// DeSerialize change it.
	/// </summary>
	int _persision = 9999;
	public DecimalVar(String label, decimal val):base(label){
		_val = val;
	}
	public DecimalVar(String label, decimal val, int persision):base(label){
		_val = val;
		_persision = persision;
	}
	public decimal Val{
		get{
			return _val;
		}
		set{
			// The value is rounded to the precision before it is compared and stored. A default
			// precision of 9999 is passed to Math.Round as is.
			decimal nv = Math.Round(value, _persision);
			if(_val != nv)
			RegisterValueUpdate(new myUndoCommand(this, nv, Val));
		}
	}
	
	void SetVal(decimal newValue){
		_val = newValue;
		MyValueChanged();
	}
	
	public override void Display(ControlFactory ui){
		ui.AddDecimalControl(new myControlListener(this));
	}
	
	void SetControl(DecimalControl c){
		c.SetValue(Val);
		base.SetControl(c);
	}
	
	protected override void RefreshValueToUI (){
		foreach(DecimalControl component in Controls){
			component.SetValue(Val);
		}
	}
	public override void Serialize (SerializationInfo info, String name){
		info.AddValue(name, _val);
		// The precision goes under the name plus a suffix so both values fit in one
		// SerializationInfo; DeSerialize reads back the same two keys.
		info.AddValue(name+" persision", _persision);
	}

	public override void DeSerialize (SerializationInfo info, String name){
		_val = (decimal)info.GetValue(name, typeof(decimal));
		_persision = info.GetInt32(name+" persision");
	}

	public override void SaveTo (Storage.Saver saver, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	public override void LoadFrom (Storage.Loader loader, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	class myUndoCommand : UndoableCommand{
		DecimalVar _parent;
		decimal _newVal, _oldVal;
		public myUndoCommand(DecimalVar parent, decimal newVal, decimal oldVal){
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
	class myControlListener : DecimalControlListener{
		DecimalVar _parent;
		public myControlListener(DecimalVar parent){
			_parent = parent;
		}

		public void ValueChanged (decimal newValue){
			// Control edits go through Val, so they are rounded, skipped when unchanged and made
			// undoable exactly like changes made in code.
			_parent.Val = newValue;
		}

		public void AddControl (DecimalControl c){
			_parent.SetControl(c);
		}
	}
}
}
