/*
 * Holds a float value but shows it in the same decimal controls that DecimalVar uses, converting
 * at the boundary. Values are cast to decimal when pushed to controls and converted back to float
 * when a control reports a change. Assignments round to the configured places, drop unchanged
 * results and otherwise register an undoable command that writes through SetVal. Serialization
 * keeps the value and the precision under two keys.
 */
using System;
using Framework.UI;
using System.Runtime.Serialization;
namespace Framework.Variables{

public class FloatVar : VariableBase, DisplayableVariable{
	float _val;
	/// <summary>
	/// This is the number of decimal places applied by the setter; IntVar passes 0, which keeps the
	/// stored value whole.
	/// </summary>
	int _persision = 9999;
	public FloatVar(String label, float val):base(label){
		_val = val;
	}
	public FloatVar(String label, float val, int persision):base(label){
		_val = val;
		_persision = persision;
	}
	public float Val{
		get{
			return _val;
		}
		set{
			// The value is rounded before it is compared and stored. With precision 0, setting 2.4
			// when the value is 2 rounds to 2 and is ignored.
			float nv = (float)Math.Round(value, _persision);
			// For example, with precision 1, assigning 2.46 rounds to 2.5, which is then compared
			// with the current value and stored only if it differs.
			if(_val != nv)
				RegisterValueUpdate(new myUndoCommand(this, nv, Val));
		}
	}
	void SetVal(float newValue){
		_val = newValue;
		MyValueChanged();
	}
	
	public override void Display(ControlFactory ui){
		ui.AddDecimalControl(new myControlListener(this));
	}
	void SetControl(DecimalControl c){
		// The cast to decimal is what lets the shared decimal control display a float.
		c.SetValue((decimal)Val);
		base.SetControl(c);
	}
	protected override void RefreshValueToUI (){
		foreach(DecimalControl c in Controls){
			c.SetValue((decimal)Val);
		}
	}
	public override void Serialize (SerializationInfo info, String name){
		info.AddValue(name, _val);
		info.AddValue(name+" persision", _persision);
	}

	public override void DeSerialize (SerializationInfo info, String name){
		_val = (float)info.GetValue(name, typeof (float) );
		_persision = info.GetInt32(name+" persision" );
	}

	public override void SaveTo (Storage.Saver saver, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	public override void LoadFrom (Storage.Loader loader, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	class myUndoCommand : UndoableCommand{
		FloatVar _parent;
		float _newVal, _oldVal;
		public myUndoCommand(FloatVar parent, float newVal, float oldVal){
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
		FloatVar _parent;
		public myControlListener(FloatVar parent){
			_parent = parent;
		}

		public void ValueChanged (decimal newValue){
			// A control reports a decimal, which is converted to float before the rounding setter
			// runs.
			_parent.Val = Framework.FrameWorkTypes.Decimal.ToFloat(newValue);
		}

		public void AddControl (DecimalControl c){
			_parent.SetControl(c);
		}
	}
}
}
