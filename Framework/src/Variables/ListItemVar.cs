/*
 * Wraps a StringVar and mirrors its text into a list entry, so lists showing this item follow the
 * name. The constructor subscribes ObserveNameChange to the string, which renames the entry on
 * each change. List observers attach to the entry, not to the string.
 */
using Framework.UI;

namespace Framework.Variables{
public class ListItemVar:VariableContainerBase, StringVarInterface, ListItem{
	StringVar _baseVar;
	ListItemClass _displayInList;

	public ListItemVar(string label, string nameToDisplayInList):base(label){
		_baseVar = new StringVar(label, nameToDisplayInList);
		_baseVar.AddChangeListener(new ObserveNameChange(this));
		_displayInList = ListItemClass.CreateNonTranslated(nameToDisplayInList);
		AddContainedVariable(_baseVar);
	}
	
	public string Val{
		get{return _baseVar.Val;}
		set{_baseVar.Val = value;}
	}

	public StringControlListener GetStringControlListener(){
		return _baseVar.GetStringControlListener();
	}

	class ObserveNameChange : VariableChangeListener{
		ListItemVar _parent;
		public ObserveNameChange(ListItemVar parent){
			_parent = parent;
		}

		public void ValueChanged (){
			_parent._displayInList.SetName(_parent._baseVar.Val);
		}
	}

	public void AddObserver (ListItemObserver o){
		_displayInList.AddObserver(o);
	}

	public void RemoveObserver (ListItemObserver o){
		_displayInList.RemoveObserver(o);
	}
	
	public override void DeSerialize (System.Runtime.Serialization.SerializationInfo info, string name){
		base.DeSerialize (info, name);
		// After the string is restored, the entry is renamed explicitly so the list shows the
		// loaded text.
		_displayInList.SetName(_baseVar.Val);
	}

	public bool IsThisLabelFree (string name){
		return _displayInList.IsThisLabelFree(name);
	}
}

}
