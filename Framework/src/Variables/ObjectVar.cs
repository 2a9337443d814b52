/*
 * Lets the user pick one value from a set of options, shown as a combo box by default or as a list
 * view or list box. OptionSupport wraps each raw option in a valueInOptionList and keeps the
 * wrapped items in a list that controls display. The chosen item is not stored; it is found by
 * scanning the wrapped options for one the value matcher deems equal to the stored value. Picks
 * from controls and assignments from code both go through Val and an undoable command.
 */
using System;
using Framework.UI;
using Framework.Collections;
using IEnumerable=System.Collections.IEnumerable;
using System.Collections;
using System.Runtime.Serialization;
using Framework.Serialization;


namespace Framework.Variables{

public class ObjectVar : VariableBase, DisplayableVariable, MultiLengualSupport.TranslationProvider{
	Object _val;
	OptionSupport __options;
	/// <summary>
	/// When true, TranslateFormat sends text through the multilingual translator; only
	/// CreateTranslatable sets it.
	/// </summary>
	bool _translateOptions;

	/// <summary>
	/// This decides which option counts as selected; it can be replaced through SetValueMatcher or
	/// SetMatchValuesByType.
	/// </summary>
	Matcher _valueMatcher =  new CompareByValueMatcher();
	DisplayStrategy _displayStrategy = new DisplayAsCombo();
	UserEditStrategy _editAction = new UserEditStrategyMoke();

	private ObjectVar(string label, object val, IEnumerable options)
		:base(label)
	{
		// Options are set before the value; with null options, nothing is wrapped until a control
		// attaches.
		if(options != null )SetOptions(options);
		_val = val;		 
	}
	
	
	public static ObjectVar Create(string label){
		return new ObjectVar(label, null, null);
	}
	
	public static ObjectVar Create(string label, object value, IEnumerable options){
		return new ObjectVar(label, value, options);
	}

	public static ObjectVar CreateTranslatable(String label, object val, IEnumerable options){
		ObjectVar ret = new ObjectVar(label, null, null);
		
		// The object is built empty so the flag is set before the options are given; the value is
		// then written to the field directly and bypasses undo.
		ret._translateOptions = true;
		ret.SetOptions(options);
		ret._val = val;
		return ret;
	}

	public object Val {
		get{
			return _val;
		}
		set{
			// There is no equality check here, so reselecting the current value still adds an undo
			// step.
			RegisterValueUpdate(new myUndoCommand(this, value, Val));
		}
	}

	void SetVal(Object newValue){
		_val = newValue ;
		MyValueChanged();
	}
	class myUndoCommand : UndoableCommand{
		ObjectVar _parent;
		Object _newVal, _oldVal;
		public myUndoCommand(ObjectVar parent, Object newVal, Object oldVal){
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


	
	OptionSupport _options{
		get{
			// OptionSupport is created on first use, so a variable whose options are never set or
			// shown allocates none.
			if(__options !=null ) return __options;
			__options = new OptionSupport(new myCreateObjectInOptionListStrategy(this));
			return __options;
		}
	}
	public void SetOptions(System.Collections.IEnumerable options){
		_options.SetOptions(options);
	}

	public void SetOptions(ListChangePublisher options){
		_options.SetOptions(options);
	}

	public void SetMatchValuesByType(){
		SetValueMatcher(new CompareByTypeMatcher());
	}

	public void SetValueMatcher(Matcher eq){
		_valueMatcher = eq;
	}

	public override void Display(ControlFactory ui){
		_displayStrategy.DisplayTo(ui, new myControlListener(this));
	}

	public void SetControl(SelectFromListControl c){
		// Options reach the control before the selection, so the selected item is one of the
		// control's entries.
		_options.SetControl(c);
		SetValueToControl(c);

		base.SetControl(c);
	}

	private void SetValueToControl(SelectFromListControl c){
		// CurrentVal is null when no option matches the stored value, which leaves the control
		// with nothing selected.
		c.SetValue( CurrentVal );
	}
	class valueInOptionList : ItemInListClass{
		ObjectVar _parent;
		public valueInOptionList(ObjectVar parent, object option) : base(option, parent){
			_parent = parent;
		}

		public bool YouAreSelected {
			get{
				// This is evaluated on every read against the current value, so the selection
				// follows Val without separate tracking.
				return _parent._valueMatcher.AreEqueal(_item, _parent._val);
			}
		}
		
		public void SelectYourValue (){
			// Picking an item assigns Val, which makes the pick undoable.
			_parent.Val = _item;
		}
	}

	valueInOptionList CurrentVal{
		get{
			// The scan is linear and returns the first match, so if several options match the
			// value, the earliest one is selected.
			foreach(valueInOptionList v in _options){
				if(v.YouAreSelected){
					return v;
				}
			}
			return null;
		}
	}

	public string TranslateFormat (string f, params object [] p){
		if(_translateOptions){
			return MultiLengualSupport.TranslateFormat(f, p);
		}
		// Without translation, a null format yields an empty string; for example, format "{0}
		// items" with 3 gives "3 items".
		if(f == null)return "";
		return string.Format(f, p );
	}
	class myCreateObjectInOptionListStrategy : CreateStrategy{
		ObjectVar _parent;
		public myCreateObjectInOptionListStrategy(ObjectVar parent){
			_parent = parent;
		}
		public object Create (object original){
			// This is called for each source option as the list is built, wrapping it so it can
			// answer whether it is selected.
			return new valueInOptionList(_parent, original);
		}
	}

	protected override void RefreshValueToUI (){
		foreach(SelectFromListControl c in Controls){
			SetValueToControl(c);
		}
	}

	interface DisplayStrategy{
		void DisplayTo (ControlFactory ui, SelectFromListControlListener listener);
	}

	class DisplayAsCombo : DisplayStrategy {
		public void DisplayTo (ControlFactory ui, SelectFromListControlListener listener){
			ui.AddComboBoxControl(listener);
		}
	}
	class DisplayAsListView : DisplayStrategy {
		public void DisplayTo (ControlFactory ui, SelectFromListControlListener listener){
			ui.AddListViewControl(listener);
		}
	}
	class DisplayAsList : DisplayStrategy {
		public void DisplayTo (ControlFactory ui, SelectFromListControlListener listener){
			ui.AddListBoxControl(listener);
		}
	}
	public void ShowAsListView(){
		_displayStrategy = new DisplayAsListView();
	}
	public void ShowAsListBox(){
		_displayStrategy = new DisplayAsList();
	}
	
	class myControlListener : SelectFromListControlListener{
		ObjectVar _parent;
		public myControlListener(ObjectVar parent){
			_parent = parent;
		}
		public void ValueChanged (ItemInList newValue){
			// A null item clears the value; any other item is cast to valueInOptionList, the type
			// the create strategy places in the list.
			if(newValue == null){
				_parent.Val = null;
				return;
			}
			
			((ObjectVar.valueInOptionList)newValue ).SelectYourValue();
		}

		public void UserAskedToEdit (){
			_parent._editAction.UserAskedToEditItem(_parent.Val);
		}

		public void AddControl (SelectFromListControl c){
			_parent.SetControl(c);
		}
	}

	public override void Serialize (SerializationInfo info, String name){
		info.AddValue(name, _val);
	}

	public override void DeSerialize (SerializationInfo info, String name){
		try{
		// A missing or unreadable entry is ignored, and the previous value is kept.
		_val = info.GetValue(name, typeof (object) );
		}catch{}
	}

	public override void SaveTo (Storage.Saver saver, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	public override void LoadFrom (Storage.Loader loader, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	public void SetUserEditStrategy(UserEditStrategy action){
		_editAction = action;
	}
}

/// <summary>
/// Keeps a wrapped copy of an option source for list controls. SetOptions records the source and
/// swaps observers, but the wrapped list is filled only when ResetChangeObserver runs, which first
/// happens when a control attaches.
/// </summary>
class OptionSupport : IEnumerable, VarWithOptions{
	public OptionSupport(CreateStrategy createStrategy ){
		_createStrategy = createStrategy;
	}
	public OptionSupport(){
		_createStrategy = new CreateStrategyDefaultClass();
	}
	CreateStrategy _createStrategy;

	ListChangeObserverBridge _changeObserver;
	ArrayVar _options;
	ListChangePublisher _originalOptions;

	public void SetOptions(System.Collections.IEnumerable options){
		ListChangePublisher lcp = options as ListChangePublisher;
		if(lcp != null){
			SetOptions(lcp);
		}else{
			// A plain enumerable is adapted into a publisher that accepts observers but never
			// reports changes.
			SetOptions(new enumerableBridgeToListChangePublisher(options));
		}
	}

	class enumerableBridgeToListChangePublisher : ListChangePublisher {
		private IEnumerable _source;

		public enumerableBridgeToListChangePublisher(IEnumerable source){
			_source = source;
		}
		
		
		public void AddListChangeObserver (ListChangeObserver observer){}
		public void RemoveListChangeObserver (ListChangeObserver observer){}
		
		#region IEnumerable Members

		public IEnumerator GetEnumerator(){
			return _source.GetEnumerator();
		}

		#endregion
	}
	public void SetOptions(ListChangePublisher options){
		if(_options == null){
			// The wrapped list is created once and kept across source changes, so controls already
			// given it keep the same list object.
			_options = ArrayVar.Create();
		}
		
		if(_originalOptions != null){
			// The old source is detached first so it stops feeding the shared list.
			_originalOptions.RemoveListChangeObserver(_changeObserver);
		}
		
		_originalOptions = options;
		
		// Before any control attaches there is no observer, and the rebuild waits for SetControl.
		if(_changeObserver != null){
			ResetChangeObserver();
		}
	}

	public void SetControl(ControlWithOptions c){
		if(_changeObserver == null){
			// A control attached before any options starts from an empty list.
			if(_originalOptions == null) SetOptions(ArrayVar.Create());
			ResetChangeObserver();
		}
		c.SetOptionList(_options);
	}

	private void ResetChangeObserver(){
		// A new bridge is built for the current source; the previous one was already detached in
		// SetOptions.
		_changeObserver = ListChangeObserverClass.CreateBridgeToArrayVar(_options, _originalOptions);
		_changeObserver.SetCreateStrategy(_createStrategy);
		_changeObserver.ReBuild();
		
		
		// The bridge subscribes after the rebuild, so it starts from the source's current
		// contents.
		_originalOptions.AddListChangeObserver(_changeObserver);
	}

	
	
	#region IEnumerable Members

	public IEnumerator GetEnumerator (){
		return _options.GetEnumerator();
	}

	#endregion
}
}
