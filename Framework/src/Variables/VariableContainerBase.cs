/*
 * Base for variables built from other variables. It keeps a list of wrapped children and forwards
 * the label, change listeners, display, serialization, storage and the Visible, Enabled and
 * ReadOnly flags to each one. Each child sits in a myVariable wrapper that records whether it is
 * persisted, whether it follows the container's label and what suffix it adds to the persistence
 * name. A child added later takes on the container's label and flags as they stand when it is
 * added.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Framework.Storage;
using Framework.UI;

namespace Framework.Variables{

public abstract class VariableContainerBase : Variable
{
	string _label;
	public VariableContainerBase(String label){
		SetLabel(label);
		// Field initializers have already run, so Controls and the child list exist here.
		// Registering Controls as an unpersisted, unrelabelled child lets the flag changes reach
		// it.
		AddNonSerializableContainedVariable(Controls);
	}
	protected void AddContainedVariable(Variable v){
		AddContainedVariable(v, "", "");
	}
	protected void AddNonSerializableContainedVariable(Variable v){
		AddContainedVariable(v, "", "", false, true);
	}
	protected void AddNonSerializableContainedVariable(Variable v, string labelAdition){
		AddContainedVariable(v, labelAdition, "", false, false);
	}

	private void AddContainedVariable(Variable v, string labelAdition, string serializationAdition, bool serialize, bool deferentLabel){
		myVariable e = new myVariable(labelAdition, serializationAdition, v, serialize, deferentLabel);
		_variables.Add(e);
		// New children copy the container's current label and flags, so they match whether the
		// setters ran before or after the child was added.
		e.SetLabel(Label);
		e.Var.Enabled = Enabled;
		e.Var.Visible = Visible;
		e.Var.ReadOnly = ReadOnly;
	}

	protected void AddContainedVariable(Variable v, string labelAdition, string serializationAdition){
		AddContainedVariable(v, labelAdition, serializationAdition, true, false);
	}
	
	bool _readOnly;
	ArrayList _variables = new ArrayList();
	
	class myVariable : Storable{
		string _labelAdition;
		string _serializeAdition;
		public Variable Var;
		bool _serialize;
		bool _deferentLabel;
		public myVariable(string labelAdition, string serializeAdition, Variable Var_, bool serialize, bool deferentLabel){
			_labelAdition = labelAdition;
			_serializeAdition = serializeAdition;
			_serialize = serialize;
			_deferentLabel = deferentLabel;
			Var = Var_;
		}
		public void SetLabel(String label){
			if(_deferentLabel) return;
			Var.SetLabel(null, label);
		}
		public void Serialize (SerializationInfo info, string name){
			if(!_serialize)return;
			// With an empty suffix the trailing space is trimmed, so the child uses the
			// container's own name; name "Size" with suffix "w" gives "Size w".
			string ser = name + " " + _serializeAdition;
			Var.Serialize(info, ser.Trim());
		}
		public void DeSerialize (SerializationInfo info, string name){
			if(!_serialize)return;
			string ser = name + " " + _serializeAdition;
			Var.DeSerialize(info, ser.Trim());
		}

		/// <summary>
		/// Save and load follow the serialize flag too; the suffix is joined to the name without a
		/// space, since the name becomes an XML element name.
		/// </summary>
		public void SaveTo (Saver saver, String name){
			if(!_serialize)return;
			Var.SaveTo(saver, name + _serializeAdition);
		}

		public void LoadFrom (Loader loader, string name){
			if(!_serialize)return;
			Var.LoadFrom(loader, name + _serializeAdition);
		}
	}

	public virtual string Label {
		get{return _label;}
	}

	public void SetLabel(string label, params object [] formatParams){
		// Children receive the translated label, not the raw format.
		_label = MultiLengualSupport.TranslateFormat(label, formatParams);
		foreach(myVariable o in _variables){
			o.SetLabel(_label);
		}
	}

	public void AddChangeListener(VariableChangeListener listener){
		// Listeners attach to each child present now; a child added afterwards does not get
		// listeners added earlier.
		foreach(myVariable o in _variables){
			o.Var.AddChangeListener(listener);
		}
	}
	public void RemoveChangeListener(VariableChangeListener listener){
		foreach(myVariable o in _variables){
			o.Var.RemoveChangeListener(listener);
		}
	}
	
	public virtual void Display (ControlFactory ui){
		foreach(myVariable o in _variables){
			o.Var.Display(ui);
		}
	}
	
	public virtual void Serialize (SerializationInfo info, String name){
		foreach(myVariable o in _variables){
			o.Serialize(info, name);
		}
	}

	public virtual void DeSerialize (SerializationInfo info, String name){
		foreach(myVariable o in _variables){
			o.DeSerialize(info, name);
		}
	}

	public void SaveTo (Saver saver, String name){
		foreach(myVariable o in _variables){
			o.SaveTo(saver, name );
		}
	}

	public void LoadFrom (Loader loader, String name){
		foreach(myVariable o in _variables){
			o.LoadFrom(loader, name );
		}
	}
	bool _visible = true;
	bool _enabled = true;
	protected ControlsContainer Controls = new ControlsContainer();
	public bool Visible {
		get {
			return _visible;
		}
		set{
			_visible = value;
			// Only current children are updated here; later children pick up the flag when they
			// are added.
			foreach(myVariable c in _variables){
				c.Var.Visible = _visible;
			}
		}
	}

	public bool Enabled {
		get {
			return _enabled;
		}
		set{
			_enabled = value;
			
			foreach(myVariable c in _variables){
				c.Var.Enabled = _enabled;
			}
			
		}	
	}
	public bool ReadOnly {
		get{
			return _readOnly;
		}
		set{
			_readOnly = value;
			foreach(myVariable c in _variables){
				c.Var.ReadOnly = _readOnly;
			}
		}
	}
}
}
