/*
 * Keeps an ordered list of distinct objects behind the IList interface, where each edit made
 * through the list methods (insert, remove, move, replace, clear) is wrapped in a command and
 * handed to the base class's RegisterValueUpdate or RegisterCommandInvokcation instead of touching
 * the list directly. Each command's Run and Undo call the private Do... methods, which alter
 * _orderedList, then tell every ListChangeObserver, then call MyValueChanged. Attached UI controls
 * read a lazily built shadow list of wrapped items, which is itself one of those observers. A
 * display strategy chosen by DisplayAsSelectFromList, DisplayAsList or DisplayAsGrid decides which
 * control Display asks the factory for, and that strategy's listener turns user actions back into
 * the same commands.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Framework.UI;
using Framework.Storage;
using Framework.Collections;
using NUnit.Framework;

namespace Framework.Variables
{
	public class ArrayVar : VariableBase, IList,ListChangePublisher, Framework.Serialization.Serializable, MultiLengualSupport.TranslationProvider
	{
		/// <summary>
		/// Shadow copy of the items, each wrapped by itemForUiFactory in a myItemInList; created on
		/// the first SetControl and shared by every control attached after that.
		/// </summary>
		ShadowListContainer _itemsForUI;
		private bool _allowEdit;
		/// <summary>
		/// When true, TranslateFormat goes through MultiLengualSupport; only
		/// CreateArrayWithAutomaticTranslation sets it.
		/// </summary>
		private bool _translateValues = false;
		/// <summary>
		/// Strategy that Display delegates to; replaced by the DisplayAs... methods.
		/// </summary>
		private DisplayStrategy _display;

		/// <summary>
		/// Private: outside the class, instances come from the static Create... factories.
		/// </summary>
		private ArrayVar(string label):base(label)
		{}

		public static ArrayVar Create(string label) {
			return new ArrayVar(label);
		}

		public static ArrayVar Create(){
			return Create("");
		}

		public static ArrayVar CreateArrayWithAutomaticTranslation(string label){
			ArrayVar r = new ArrayVar(label);
			r._translateValues = true;
			return r;
		}
		
		/// <summary>
		/// Builds a list whose edit action is displayableEditStrategy and whose add action
		/// constructs a new instance of basedOn; the typeFactory behind SetAddStrategy throws at
		/// once if basedOn does not implement Displayable.
		/// </summary>
		public static ArrayVar CreateEditableList(string arrayName, System.Type basedOn) {
			ArrayVar newArrayVar = new ArrayVar(arrayName);
			newArrayVar.SetDisplayableEditStrategy();
			newArrayVar.DisplayAsList().SetAddStrategy(basedOn);
			
			return newArrayVar;
		}

		#region myItemInList
		/// <summary>
		/// Wraps one list item for the UI; Item hands back the wrapped object, which the listeners
		/// unwrap before inserting it into the real list.
		/// </summary>
		class myItemInList : ItemInListClass {
			private ArrayVar _parent ;
		
			public myItemInList(ArrayVar parent,object item):base(item,parent){
				_parent = parent;
			}
	
			public object Item {
				get {
					return _item;
				}
			}
		
		}
		#endregion
		
		#region item For UI container factory
		/// <summary>
		/// Creation strategy used by both the shadow list and SelectFromList's options to wrap raw
		/// objects as myItemInList.
		/// </summary>
		class itemForUiFactory : CreateStrategy{
			private ArrayVar _parent;

			public itemForUiFactory(ArrayVar parent){
				_parent = parent;
			}

			public object Create(object original){
				return new myItemInList(_parent,original);
			}
		}
		#endregion
		//for serialization purpose
		ArrayList _orderedList = new ArrayList();
		/// <summary>
		/// Permission flags copied onto each ListControl when it is attached, and pushed to all
		/// attached ones when an Allow... method changes them.
		/// </summary>
		private bool _allowAdd = true;
		private bool _allowRemove = true;
		private bool _allowMove = true;
	
		/// <summary>
		/// Places o at position value: -1 removes it, an absent o is inserted at value, and a
		/// present o is moved there. Example: on [a,b,c], SetOrderFor(a,2) finds old index 0 and
		/// calls MoveItem(0,2), giving [b,c,a].
		/// </summary>
		public void SetOrderFor(object o,int value) {
			if (value == -1){
				Remove(o);
				return;
			}
			
			if (! _orderedList.Contains(o)){
				Insert(value,o);
				return ;
			}
			
			int old = IndexOf(o);
			if (old == value){
				return;
			}
			
			// A target at or past the end leaves a present item where it is; on [a,b,c] a value of
			// 3 changes nothing.
			if (value >= _orderedList.Count){
				return ;
			}
			MoveItem(old,value);
		}
		
		/// <summary>
		/// The move is registered as an undoable command rather than done here; DoMoveCommand
		/// performs it.
		/// </summary>
		public void MoveItem(int fromIndex, int toIndex) {
			RegisterValueUpdate(new DoMoveCommand(this, fromIndex,toIndex));
		}
		
		#region DoMoveCommand
		/// <summary>
		/// Undo replays the move with the indices swapped, which restores the order because Move
		/// removes before it inserts.
		/// </summary>
		class DoMoveCommand:UndoableCommand {
			private ArrayVar _parent;
			int _fromIndex;
			int _toIndex;

			public DoMoveCommand(ArrayVar parent,int fromIndex,int toIndex) {
				_parent = parent;
				_fromIndex = fromIndex;
				_toIndex = toIndex;
			}

			public void Run() {
				Move(_fromIndex,_toIndex);
			}

			public void Undo() {
				Move(_toIndex,_fromIndex);
			}
			
			/// <summary>
			/// toIndex counts positions in the list after the item is taken out. Example: on
			/// [a,b,c], Move(0,2) removes a, giving [b,c], and inserts it at 2, giving [b,c,a]; the
			/// undo Move(2,0) removes a again and inserts it at 0, giving [a,b,c].
			/// </summary>
			private void Move(int fromIndex,int toIndex){
				//do the move
				object o = _parent._orderedList[fromIndex];
				
				_parent._orderedList.RemoveAt(fromIndex);
				_parent._orderedList.Insert(toIndex,o);

				// Observers such as the shadow list are told after the list has changed, so they
				// see the new order.
				foreach (ListChangeObserver observer in _parent._listChangeObservers) {
					observer.ItemMoved(fromIndex,toIndex);
				}
			
				_parent.MyValueChanged();

			}
		}
		#endregion

		#region IList Members

		/// <summary>
		/// Rejects duplicates by Equals and returns -1 without adding; otherwise it returns the
		/// current Count, the position the new item takes at the end. Example: on [a,b], Add(c)
		/// returns 2 and Add(a) returns -1.
		/// </summary>
		public int Add(object value)
		{
			foreach (object o in _orderedList) {
				if (o.Equals(value)){
					return -1;
				}
			}
			int i;
			i = _orderedList.Count;
			// Going through Insert makes the append an undoable insertCommand.
			Insert(i,value);
			return i;//Insert add is for the GUI
		}

		#region ClearCommand
		class ClearCommand:Command {
			private ArrayVar _parent;

			public ClearCommand(ArrayVar parent) {
				_parent = parent;
			}

			public void Run() {
				_parent.doClear();
			}
		}
		#endregion

		/// <summary>
		/// Registered as a single command invocation; the test below expects one Undo to bring back
		/// all removed items.
		/// </summary>
		public void Clear()
		{
			RegisterCommandInvokcation(new ClearCommand(this));
		}

		/// <summary>
		/// Removes from the front until the list is empty, each step through RemoveAt, so each
		/// removal is its own RemoveCommand and observers see one RemoveAt(0) per item.
		/// </summary>
		private void doClear()
		{
			while (Count > 0){
				RemoveAt(0);
			}
		}

		/// <summary>
		/// Contains and IndexOf both compare with Equals, matching the duplicate check in Add.
		/// </summary>
		public bool Contains(object value)
		{
			return _orderedList.Contains(value);			
		}

		public int IndexOf(object value)
		{
			return _orderedList.IndexOf(value);
		}

		#region insertCommand
		/// <summary>
		/// Undo removes at the recorded index, so it relies on the list being in the state that Run
		/// left it in.
		/// </summary>
		class insertCommand:UndoableCommand {
			private ArrayVar _parent;
			private int _index;
			private object _object;

			public insertCommand(ArrayVar parent, int index, object o) {
				_parent = parent;
				_index  = index;
				_object = o;
			}

			public void Undo() {
				_parent.DoRemoveAt(_index,_object);
			}

			public void Run() {
				_parent.DoInsert(_index,_object);
			}
		}
		#endregion
		/// <summary>
		/// An index of -1 appends through Add, which calls back here with a real index of Count, so
		/// the two do not recurse further.
		/// </summary>
		public void Insert(int index, object value)
		{
			if (index == -1){
				Add(value);
				return ;
			}
			
			if (_orderedList.Contains(value)){
				//inserted a value that already in the list
				//ignore the index, and make use the index
				// to change the order of the object
				SetOrderFor(value,index);
				return;
			}

			// Only a value not yet in the list reaches here; the undoable command does the actual
			// insert.
			RegisterValueUpdate(new insertCommand(this,index,value));
		}

		/// <summary>
		/// Shared by insertCommand.Run and RemoveCommand.Undo: change the list, notify observers,
		/// then raise the variable's change.
		/// </summary>
		private void DoInsert(int index, object value)
		{
			_orderedList.Insert(index,value);
			foreach (ListChangeObserver observer in _listChangeObservers) {
				observer.Insert(index,value);
			}
			
			MyValueChanged();
		}

		public bool IsFixedSize
		{
			get
			{
				return _orderedList.IsFixedSize;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return _orderedList.IsReadOnly;
			}
		}

		/// <summary>
		/// Does nothing when value is absent; otherwise removes the first item equal to it through
		/// the undoable RemoveAt path.
		/// </summary>
		public void Remove(object value)
		{	
			if (! _orderedList.Contains(value)) {
				return;
			}
			
			RemoveAt(_orderedList.IndexOf(value));
		}

		/// <summary>
		/// The removed value is passed in so observers can be told which object left.
		/// </summary>
		private void DoRemoveAt(int index, object value)
		{
			_orderedList.RemoveAt(index);
			foreach (ListChangeObserver observer in _listChangeObservers) {
				observer.RemoveAt(index,value);
			}
			
			MyValueChanged();
		}

		#region RemoveCommand
		/// <summary>
		/// Keeps both index and value so Undo can put the same object back at the same position.
		/// </summary>
		class RemoveCommand:UndoableCommand {
			private ArrayVar _parent;
			private int _index;
			private object _value;

			public RemoveCommand(ArrayVar parent,int index,object value) {
				_parent = parent;
				_index = index;
				_value = value;
			}




			public void Run() {
				_parent.DoRemoveAt(_index,_value);
			}

			public void Undo() {
				_parent.DoInsert(_index,_value);
			}
		}
		#endregion
		
		/// <summary>
		/// Reads the item before registering so the command can restore it; an index outside
		/// 0..Count-1 throws from ArrayList here.
		/// </summary>
		public void RemoveAt(int index)
		{
			object o = _orderedList[index];
			RegisterValueUpdate(new RemoveCommand(this,index,o));
		}

		public object this[int index]
		{
			get
			{
				return _orderedList[index];
			}
			set
			{
				// Captures the current value as the undo value before the change is registered.
				RegisterValueUpdate(new ValueChangeCommand(this,index,_orderedList[index],value));
			}
		}

		#region ValueChangeCommand
		class ValueChangeCommand:UndoableCommand {
			private ArrayVar _parent;
			private int _index;
			private object _oldValue;
			private object _newValue;

			public ValueChangeCommand(ArrayVar parent,int index, object oldValue, object newValue) {
				_parent = parent;
				_index = index;
				_oldValue = oldValue;
				_newValue = newValue;
			}


			public void Undo() {
				_parent.DoSetValue(_index,_oldValue);
			}

			public void Run() {
				_parent.DoSetValue(_index,_newValue);
			}
		}
		#endregion

		/// <summary>
		/// Observers receive both the replaced object and the new one.
		/// </summary>
		private void DoSetValue(int index, object value)
		{
			object old = _orderedList[index];
			_orderedList[index] = value;
			foreach (ListChangeObserver observer in _listChangeObservers) {
				observer.ItemChanged(index,old,value);
			}
			MyValueChanged();
		}
		#endregion
		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			_orderedList.CopyTo(array,index);
		}

		public int Count
		{
			get
			{
				return _orderedList.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return _orderedList.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return _orderedList.SyncRoot;
			}
		}

		#endregion
		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return _orderedList.GetEnumerator();
		}

		#endregion
		#region serizlizable
		/// <summary>
		/// Replaces the whole list from the stored ArrayList; if reading or casting fails, the
		/// exception is swallowed and the current list is kept.
		/// </summary>
		public override void DeSerialize(SerializationInfo info, string name)
		{
			try {
				_orderedList = (ArrayList)info.GetValue(name,typeof(ArrayList));
			} catch {}
		}

		/// <summary>
		/// Stores the backing ArrayList under name, the counterpart of DeSerialize.
		/// </summary>
		public override void Serialize(SerializationInfo info, string name)
		{
			info.AddValue(name,_orderedList);
		}
		#endregion
		#region storable
		public override void SaveTo(Saver saver, string name)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override void LoadFrom(Loader loader, string name)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
		#endregion
	
		/// <summary>
		/// Each Allow... method records the flag for controls attached later and updates every
		/// control already attached; the foreach casts each entry of Controls to ListControl.
		/// </summary>
		public void AllowAdd(bool v) {
			_allowAdd = v;
			foreach (ListControl c in Controls) {
				c.AllowAdd(_allowAdd);
			}
		}
		
		public void AllowRemove(bool v) {
			_allowRemove = v;
			foreach (ListControl c in Controls) {
				c.AllowRemove(_allowRemove);
		}
			
		}
	
		public void AllowEdit(bool v) {
			_allowEdit = v;
			foreach (ListControl c in Controls) {
				c.AllowEdit(_allowEdit);
			}
		}

		public void AllowMove(bool v) {
			_allowMove = v;
			foreach (ListControl c in Controls) {
				c.AllowMove(_allowMove);
			}
		}

		/// <summary>
		/// Receivers of the Insert, RemoveAt, ItemMoved and ItemChanged calls made by the Do...
		/// methods, notified in registration order.
		/// </summary>
		ArrayList _listChangeObservers= new ArrayList();
		
		#region ListChangePublisher Members

		public void AddListChangeObserver(ListChangeObserver observer)
		{
			_listChangeObservers.Add(observer);
		}

		public void RemoveListChangeObserver(ListChangeObserver observer)
		{
			_listChangeObservers.Remove(observer);
		}
	
		/// <summary>
		/// On first use it builds the shadow list, fills it from the current items with ReBuild and
		/// subscribes it to later changes. Each control then gets that shared shadow list and the
		/// current permission flags before the base class records it.
		/// </summary>
		public void SetControl(ListControl c) {
			if (_itemsForUI == null) {
				_itemsForUI = new ShadowListContainer(this,new itemForUiFactory(this));
				_itemsForUI.ReBuild();
				AddListChangeObserver(_itemsForUI);
			}
			c.SetValues(_itemsForUI);
			c.AllowAdd(_allowAdd);
			c.AllowEdit(_allowEdit);
			c.AllowMove(_allowMove);
			c.AllowRemove(_allowRemove);

			base.SetControl(c);
		}
		#endregion
		/// <summary>
		/// Empty: list contents reach controls through the shadow list, which observes every change
		/// made by the Do... methods.
		/// </summary>
		protected override void RefreshValueToUI()
		{
		}

		/// <summary>
		/// Delegates to the strategy set by the last DisplayAs... call.
		/// </summary>
		public override void Display(Framework.UI.ControlFactory ui)
		{
			_display.Display(ui);
		}
		/// <summary>
		/// Default edit action; replaced through SetUserEditStrategy.
		/// </summary>
		UserEditStrategy _editAction = new Framework.UI.EditableItemEditStrategy();
		public void SetDisplayableEditStrategy() {
			
			SetUserEditStrategy(new displayableEditStrategy());
		}
		
		/// <summary>
		/// Installing an edit action also switches editing on for all attached controls.
		/// </summary>
		public void SetUserEditStrategy(UserEditStrategy action) {
			_editAction = action;
			AllowEdit(true);
		}
		

		/// <summary>
		/// Hands the raw item at index, not its myItemInList wrapper, to the edit action.
		/// </summary>
		private void UserAskedToEdit(int index) {
			_editAction.UserAskedToEditItem(this[index]);
		}
		
		#region DisplayAs... for various controls
		public interface DisplayStrategy {
			void Display(ControlFactory ui);
		}

		/// <summary>
		/// Returns the current strategy if it is already a SelectFromList, keeping its options and
		/// add strategy; otherwise it replaces whatever strategy was there.
		/// </summary>
		public SelectFromList DisplayAsSelectFromList() {
			if (_display is SelectFromList){
				return (SelectFromList)_display;
			}
			SelectFromList r = new SelectFromList(this);
			_display = r;
			return r;
		}

		/// <summary>
		/// An existing List is reused with its grid flag switched off, keeping its add strategy;
		/// DisplayAsGrid does the same with the flag on.
		/// </summary>
		public List DisplayAsList() {
			if (_display is List) {
				((List)_display).DisplayAsGrid(false);
				return (List)_display;
			}
			List r = new List(this,false);
			_display = r;
			return r;
		}

		public List DisplayAsGrid() {
			if (_display is List) {
				((List)_display).DisplayAsGrid(true);
				return (List)_display;
			}
			List r = new List(this,true);
			_display = r;
			return r;
		}
		#endregion

		/// <summary>
		/// With translation on, defers to MultiLengualSupport. Otherwise a null format gives an
		/// empty string, a format with no arguments comes back unchanged so braces in it are not
		/// parsed, and anything else goes through String.Format. Example: ("{0} items", 3) gives "3
		/// items".
		/// </summary>
		public string TranslateFormat(string f,params object[] p){
			if (_translateValues){
				return MultiLengualSupport.TranslateFormat(f,p);
			}
			else{
				if (f == null) {return "";}
				if(p.Length <= 0){
					return f;
				}else{
					return String.Format(f,p);
				}
			}
		}

		#region SelectFromList Control

		/// <summary>
		/// Display strategy that shows the array as a sorted list whose items are chosen from a
		/// separate set of options held in an OptionSupport.
		/// </summary>
		public class SelectFromList : DisplayStrategy  ,VarWithOptions{
			OptionSupport _options;
			private ArrayVar _parent;
			/// <summary>
			/// Decides which object is inserted when the user picks an option; returning null
			/// cancels the add.
			/// </summary>
			private CreateStrategy _userAskedToAddItemStrategy = new CreateStrategyDefaultClass();
			internal SelectFromList(ArrayVar parent){
				_parent = parent;
				_options = new OptionSupport(new itemForUiFactory(_parent));
			}

			public void SetUserAddStrategy(CreateStrategy action) {
				_userAskedToAddItemStrategy = action;
			}

			#region ControlListener
			class ControlListener:MultiSelectFromListControlListener, ListControlListener {
				private SelectFromList _parent;

				public ControlListener(SelectFromList parent) {
					_parent = parent;
				}

				public void UserAskedToAdd(object o, int index) {
					// o is an option wrapped as myItemInList; its raw item goes to the add
					// strategy, and the result is inserted at index, which Insert turns into a
					// move if it is already present.
					object newItem = _parent._userAskedToAddItemStrategy.Create((o as myItemInList).Item);

					if (newItem != null){
						_parent._parent.Insert(index,newItem);
					}					
				}
				public void UserAskedToAdd(int index) {
					throw new System.Exception("The method or operation is not implemented.");
				}
				public void UserAskedToRemove(int index) {
					_parent._parent.RemoveAt(index);
				}
				public void UserAskedToEdit(int index) {
					_parent._parent.UserAskedToEdit(index);
				}
				public void UserAskedToMoveItem(int fromIndex, int toIndex) {
					_parent._parent.MoveItem(fromIndex,toIndex);
				}
				public void AddControl(MultiSelectFromListControl c) {
					_parent.SetControl(c);
				}
				public void AddControl(ListControl c) {
					throw new System.Exception("The method or operation is not implemented.");
				}

				/// <summary>
				/// The explicit interface implementations below forward to the same ArrayVar
				/// operations as the public methods above.
				/// </summary>
				void MultiSelectFromListControlListener.AddControl(MultiSelectFromListControl c) {
					_parent.SetControl(c);
				}
				void ListControlListener.UserAskedToAdd(int index) {
					throw new System.Exception("The method or operation is not implemented.");
				}
				void ListControlListener.UserAskedToRemove(int index) {
					_parent._parent.RemoveAt(index);
				}
				void ListControlListener.UserAskedToEdit(int index) {
					_parent._parent.UserAskedToEdit(index);
				}
				void ListControlListener.UserAskedToMoveItem(int fromIndex, int toIndex) {
					_parent._parent.MoveItem(fromIndex,toIndex);
				}
				void ListControlListener.AddControl(Framework.UI.ListControl c) {
					throw new System.Exception("The method or operation is not implemented.");
				}

				#region ListControlListener Members

				public ItemInList CreateTemporaryNewItem()
				{
					throw new System.Exception("The method or operation is not implemented.");
				}

				public void UserAskedToAdd(ItemInList item, int index)
				{
					throw new System.Exception("The method or operation is not implemented.");
				}

				#endregion
			}
			#endregion


			public void Display(ControlFactory ui) {
				ui.AddSortedListWithOptionsControl(new ControlListener(this));
			}

			/// <summary>
			/// Attaches the control to the options first and then to the array, which hands it the
			/// shadow list and permission flags.
			/// </summary>
			private void SetControl(MultiSelectFromListControl c) {
				_options.SetControl(c);
				_parent.SetControl(c);
			}

			#region VarWithOptions Members

			/// <summary>
			/// Both overloads only forward the choices to OptionSupport.
			/// </summary>
			public void SetOptions(System.Collections.IEnumerable options)
			{
				_options.SetOptions(options);
			}

			public void SetOptions(ListChangePublisher options)
			{
				_options.SetOptions(options);
			}

			#endregion
		}

		#endregion
		#region List,AddStrategy
		/// <summary>
		/// Display strategy that shows the array as a list control or, with _displayAsGrid set, as
		/// a grid view, and adds new items through an AddStrategy.
		/// </summary>
		public class List:DisplayStrategy,DisplayableVariable {
			private ArrayVar _parent;
			bool _displayAsGrid;
			public List(ArrayVar parent,bool displayAsGrid) {
				_parent = parent;
				_displayAsGrid = displayAsGrid;
			}
			
			internal void DisplayAsGrid(bool val){
				_displayAsGrid = val;
			}
			#region AddStrategy
			public interface AddStrategy{
				void UserAskedToAddAt(int index);
				object CreateTemporaryNewItem();
			}

			/// <summary>
			/// Add strategy that builds a fresh Displayable from a factory; UserAskedToAddAt
			/// inserts it at once, while CreateTemporaryNewItem only builds it.
			/// </summary>
			private class DefaultAdd:AddStrategy{
				private DisplayableFactory _creator;
				private List _parent;
				public DefaultAdd(DisplayableFactory creator,List parent){
					_parent = parent;
					_creator = creator;
				}
			
				public void UserAskedToAddAt(int index)	{
					Displayable item = _creator.Create();

					_parent._parent.Insert(index,item);
				}

				public object CreateTemporaryNewItem(){
					return _creator.Create();
				}
			}
			#endregion
			
			/// <summary>
			/// Null until one of the SetAddStrategy overloads runs; while it is null, requests
			/// through UserAskedToAdd(int) are ignored.
			/// </summary>
			private AddStrategy _addStrategy;
			
			public void SetAddStrategy(DisplayableFactory factory) {
				SetAddStrategy(new DefaultAdd(factory,this));
			}
			
			#region typefactory
			private class typeFactory:DisplayableFactory{
				private Type _type;
				public typeFactory(Type t) {
					_type = t;
					if (!CheckType(t)){
						throw new Exception(t.ToString() + "is Not Displayable");
					}
				}
				
				/// <summary>
				/// True only if Displayable appears among the type's interfaces, which include the
				/// ones it inherits.
				/// </summary>
				private bool CheckType(Type t){
					foreach (Type i in t.GetInterfaces()){
						if (i.Equals(typeof(Displayable))){
							return true;
						}
					}
					return false;
				}
			
				#region DisplayableFactory Members

				public Displayable Create()
				{
					// GetConstructor with an empty type array finds only a public parameterless
					// constructor, so the type needs one.
					System.Reflection.ConstructorInfo c = _type.GetConstructor(new System.Type[0]);

					return c.Invoke(new object[0]) as Displayable;
				}

				#endregion
			}
			#endregion

			/// <summary>
			/// Wraps the type in a typeFactory and then in a DefaultAdd; a type that is not
			/// Displayable throws here.
			/// </summary>
			public void SetAddStrategy(Type t){
				SetAddStrategy(new typeFactory(t));
			}

			public void SetAddStrategy(AddStrategy st) {
				_addStrategy = st;
			}
		
			#region ControlListener
			/// <summary>
			/// Turns list control events into ArrayVar commands; an add can happen in one step
			/// through UserAskedToAdd(int) or in two steps through CreateTemporaryNewItem and then
			/// UserAskedToAdd(ItemInList,int).
			/// </summary>
			private class ControlListener:ListControlListener {
				private List _parent;

				public ControlListener(List parent) {
					_parent = parent;
				}

				public void UserAskedToAdd(int index) {
					if (_parent._addStrategy != null) {
						_parent._addStrategy.UserAskedToAddAt(index);
					}
				}
				public void UserAskedToRemove(int index) {
					_parent._parent.RemoveAt(index);
				}
				public void UserAskedToEdit(int index) {
					_parent._parent.UserAskedToEdit(index);
				}
				public void UserAskedToMoveItem(int fromIndex, int toIndex) {
					_parent._parent.MoveItem(fromIndex, toIndex);
				}

				public void AddControl(Framework.UI.ListControl c) {
					_parent.SetControl(c);
				}

				#region ListControlListener Members

				public ItemInList CreateTemporaryNewItem()
				{
					// Builds an item through the add strategy and wraps it without inserting; it
					// joins the list only when it is passed back to UserAskedToAdd.
					return new myItemInList(_parent._parent,_parent._addStrategy.CreateTemporaryNewItem());
				}

				public void UserAskedToAdd(ItemInList item, int index)
				{
					// Unwraps the myItemInList and inserts the raw item at index.
					myItemInList actual = item as myItemInList;
					_parent._parent.Insert(index,actual.Item);
				}

				#endregion
			}
			#endregion


			/// <summary>
			/// Returns a new listener on each call; the listeners share no state beyond this List.
			/// </summary>
			public ListControlListener GetListControlListener() {
				return new ControlListener(this);
			}
		
			public void Display(ControlFactory ui) {
				if (_displayAsGrid) {
					// A new listener is made for each Display, so a List shown twice gets two
					// controls bound to the same array.
					ui.AddGridView(new ControlListener(this));
				}
				else {
					ui.AddListControl(new ControlListener(this));
				}

			}
		
			private void SetControl(Framework.UI.ListControl c) {
				_parent.SetControl(c);
            }
        }
        #endregion
        #region Test

        /// <summary>
        /// Runs against the shared UndoClass.UndoManager, so each registered change is expected to
        /// be one undo step: three Adds need three Undos and three Redos.
        /// </summary>
        [TestFixture]
        public class TestArrayVar
        {
            private string alice = "alice";
            private string bob = "bob";
            private string carol = "carol";
            [Test]
            public void Test1()
            {
                ArrayVar testObject = new ArrayVar("Test");
                testObject.Add(alice);
                testObject.Add(bob);
                testObject.Add(carol);

                Assert.AreEqual(alice, testObject[0]);
                Assert.AreEqual(bob, testObject[1]);
                Assert.AreEqual(carol, testObject[2]);


                UndoClass.UndoManager.Undo();
                UndoClass.UndoManager.Undo();
                UndoClass.UndoManager.Undo();

                UndoClass.UndoManager.Redo();
                UndoClass.UndoManager.Redo();
                UndoClass.UndoManager.Redo();

                Assert.AreEqual(alice, testObject[0]);
                Assert.AreEqual(bob, testObject[1]);
                Assert.AreEqual(carol, testObject[2]);

                // After a Clear, a single Undo restores all three items and a single Redo empties
                // the list again.
                testObject.Clear();

                Assert.AreEqual(0, testObject.Count);

                UndoClass.UndoManager.Undo();

                Assert.AreEqual(alice, testObject[0]);
                Assert.AreEqual(bob, testObject[1]);
                Assert.AreEqual(carol, testObject[2]);

                UndoClass.UndoManager.Redo();


                Assert.AreEqual(0, testObject.Count);

                UndoClass.UndoManager.Undo();
                Assert.AreEqual(alice, testObject[0]);
                Assert.AreEqual(bob, testObject[1]);
                Assert.AreEqual(carol, testObject[2]);

                // Remove followed by Undo puts bob back at index 1, between alice and carol.
                testObject.Remove(bob);

                Assert.AreEqual(alice, testObject[0]);
                Assert.AreEqual(carol, testObject[1]);

                UndoClass.UndoManager.Undo();
                Assert.AreEqual(alice, testObject[0]);
                Assert.AreEqual(bob, testObject[1]);
                Assert.AreEqual(carol, testObject[2]);

                UndoClass.UndoManager.Redo();
                Assert.AreEqual(alice, testObject[0]);
                Assert.AreEqual(carol, testObject[1]);

                // The indexer replaces carol at index 1 with bob.
                testObject[1] = bob;
                Assert.AreEqual(alice, testObject[0]);
                Assert.AreEqual(bob, testObject[1]);


            }
        }
        #endregion
    }
}
