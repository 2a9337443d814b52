/*
 * Holds a date value for the settings UI. Setting Val does not write the field directly: it hands
 * RegisterValueUpdate an undoable command whose Run and Undo both write through SetVal, which
 * stores the date and signals the change. Controls are created by the control factory around a
 * listener, which feeds user edits back through Val and pushes the current date into each newly
 * attached control. The date is persisted through SerializationInfo or through a Saver and Loader
 * under the given name.
 */
using System;
using Framework.UI;
using System.Runtime.Serialization;
using Framework.Storage;


namespace Framework.Variables {

public class DateVar: VariableBase, DisplayableVariable {
	DateTime _val;

	/// <summary>
	/// Without an explicit default, the variable starts at the current local time at construction.
	/// </summary>
	public DateVar(String label):this(label, DateTime.Now){}

	public DateVar(String label, DateTime def):base(label){
		_val = def;
	}

	public DateTime Val{
		get{
			return _val;
		}
		set{
			// There is no equality check here, so assigning the date already held still registers
			// a command.
			RegisterValueUpdate( new myUndoCommand(this, value, Val) );
		}
	}
	void SetVal(DateTime newValue ){
		_val = newValue;
		MyValueChanged();
	}
	
	public override void Display(ControlFactory ui){
		ui.AddDateControl(new myControlListener(this));
		
	}
	/// <summary>
	/// A newly attached control is filled with the current date before it is registered, so it
	/// never shows a stale value.
	/// </summary>
	void SetControl(DateControl c){
		c.SetValue(Val);
		base.SetControl(c);
	}

	protected override void RefreshValueToUI (){
		foreach( DateControl c in Controls){
			c.SetValue( Val );
		}
	}

	public override void Serialize (SerializationInfo info, String name){
		info.AddValue(name, _val);
	}

	public override void DeSerialize (SerializationInfo info, String name){
		_val = (DateTime)info.GetValue(name, typeof (DateTime) );
	}

	public override void SaveTo (Saver saver, String name){
		saver.AddDateTime( name, _val);
	}
	

	public override void LoadFrom (Loader loader, String name){
		// A failing read is swallowed, and the date held before loading stays in place.
		try{
			_val = loader.GetDateTime(name);
		}catch{}
	}

	class myUndoCommand : UndoableCommand{
		DateVar _parent;
		DateTime _newVal, _oldVal;
		public myUndoCommand(DateVar parent, DateTime newVal, DateTime oldVal){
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
	class myControlListener : DateControlListener{
		DateVar _parent;
		public myControlListener(DateVar parent){
			_parent = parent;
		}

		public void ValueChanged (DateTime newValue){
			_parent.Val = newValue;
		}

		public void AddControl (DateControl c){
			_parent.SetControl(c);
		}
	}
			
	
}
}
