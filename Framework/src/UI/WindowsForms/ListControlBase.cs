/*
 * Base for Windows Forms list editors: a group box holding a multi-select list box plus remove,
 * remove-all, move and edit buttons. The list box's Items are filled from a ListChangePublisher
 * through an observer bridge that uses Create to wrap each element, and each wrapper keeps its
 * display text current. User actions are not applied to Items here; they are turned into
 * index-based requests to the ListControlListener. Subclasses place the controls and add their own
 * enabling rules through the abstract hooks, which CalculateEnabledDisabled calls after setting
 * the shared buttons.
 */
using System;
using System.Collections;
using Framework.Collections;
using Framework.Images;
using Framework.OldFramework;
using Framework.OldFramework.Windows.Forms;
using Framework.UI;

namespace Framework.UI.WindowsForms{
    internal abstract class ListControlBase : ListControl, Control, CreateStrategy{
        protected readonly System.Windows.Forms.GroupBox _areaControl = new System.Windows.Forms.GroupBox();

        protected readonly System.Windows.Forms.Button remove = Buttons.CreateSmallImageButton(
            ImageLoader.LoadImage("delete.bmp"));

        protected readonly System.Windows.Forms.Button removeAll = Buttons.CreateSmallImageButton(
            ImageLoader.LoadImage("BuilderDialog_RemoveAll.bmp"));

        protected readonly System.Windows.Forms.Button moveUp = Buttons.CreateSmallImageButton(
            ImageLoader.LoadImage("BuilderDialog_moveup.bmp"));

        protected readonly System.Windows.Forms.Button moveDown = Buttons.CreateSmallImageButton(
            ImageLoader.LoadImage("BuilderDialog_movedown.bmp"));

        protected readonly System.Windows.Forms.Button edit = Buttons.CreateSmallEditButton();
        protected MyListBox _selectedValues;
        /// <summary>
        /// Set while item text is being refreshed, for code that needs to tell list box events
        /// raised by a refresh from user changes.
        /// </summary>
        protected bool _inProcessOfRefreshingList;

        protected bool _allowAdd = true;
        protected bool _allowRemove = true;
        private bool _allowEdit = true;
        private bool _allowMove = true;

        private ListControlListener _listener;
        private WFControlFactoryParent _parent;
        private Framework.Collections.ListChangePublisher _values;
        private ListChangeObserverBridge _list;

        public ListControlBase(WFControlFactoryParent area, ListControlListener listener){
            _parent = area;
            _listener = listener;

            _selectedValues = new MyListBox();
            // MultiExtended lets the user pick several rows with Shift and Ctrl, and the remove
            // and move buttons act on them together.
            _selectedValues.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            _selectedValues.DoubleClick += new EventHandler(_selectedValues_DoubleClick);
            _selectedValues.SelectedIndexChanged += new EventHandler(_selectedValues_SelectedIndexChanged);
            _selectedValues.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
                                     System.Windows.Forms.AnchorStyles.Left;

            // Dragging within the list reorders the selection through
            // SelectedItemsListDragNDropStrategy.
            DragNDrop.AddDragNDropSupport(_selectedValues, new SelectedItemsListDragNDropStrategy(this));
            _selectedValues.Height = 200;

            remove.Click += new EventHandler(remove_Click);
            removeAll.Click += new EventHandler(removeAll_Click);
            moveUp.Click += new EventHandler(moveUp_Click);
            moveDown.Click += new EventHandler(moveDown_Click);
            edit.Click += new EventHandler(edit_Click);
            _areaControl.SizeChanged += new EventHandler(_areaControl_SizeChanged);
            // PositionControls runs inside the base constructor, so an override sees subclass
            // fields set by initializers but not ones assigned in the subclass constructor body.
            PositionControls(_areaControl);
            area.AddControl(_areaControl);
        }

        private void removeAll_Click(object sender, EventArgs e){
            // Requests go from the last index down to 0, so if each request removes its item, the
            // indices still to be sent stay valid; with three items the listener gets 2, 1, 0.
            for (int i = _selectedValues.Items.Count - 1; i >= 0; --i){
                _listener.UserAskedToRemove(i);
            }
        }

        /// <summary>
        /// Enabled follows the current selection and item count, and Visible follows the Allow
        /// flags. The move buttons are then turned off if any selected row sits at an edge. With
        /// four rows and rows 0 and 2 selected, Move Up is disabled and Move Down stays enabled.
        /// The subclass hook runs last, so it can override these settings.
        /// </summary>
        protected void CalculateEnabledDisabled(){
            remove.Enabled = _selectedValues.SelectedItems.Count > 0;
            remove.Visible = _allowRemove;

            removeAll.Enabled = _selectedValues.Items.Count > 0;
            removeAll.Visible = _allowRemove;
            edit.Enabled = _selectedValues.SelectedItems.Count > 0;
            edit.Visible = _allowEdit;
            moveUp.Enabled = _selectedValues.SelectedItems.Count > 0;
            moveUp.Visible = _allowMove;
            moveDown.Enabled = _selectedValues.SelectedItems.Count > 0;
            moveDown.Visible = _allowMove;

            foreach (object o in _selectedValues.SelectedItems){
                if (_selectedValues.Items.IndexOf(o) == 0){
                    moveUp.Enabled = false;
                }

                if (_selectedValues.Items.IndexOf(o) == _selectedValues.Items.Count - 1){
                    moveDown.Enabled = false;
                }
            }

            RecalculateEnabledDisabled();
        }

        private void edit_Click(object sender, EventArgs e){
            UserAskedToEdit();
        }

        private void _areaControl_SizeChanged(object sender, EventArgs e){
            // A size change in the group box makes the parent run its layout again.
            _parent.RefreshLayout();
        }

        private void moveDown_Click(object sender, EventArgs e){
            MoveItems(1);
        }

        private void moveUp_Click(object sender, EventArgs e){
            MoveItems(-1);
        }

        private void remove_Click(object sender, EventArgs e){
            RemoveSelectedItems();
        }

        protected void RemoveSelectedItems(){
            // SelectedIndices is walked from the end, highest index first, so each removal leaves
            // the indices still to be sent unchanged.
            for (int i = _selectedValues.SelectedIndices.Count - 1; i >= 0; i--){
                _listener.UserAskedToRemove(_selectedValues.SelectedIndices[i]);
            }
        }

        private void _selectedValues_DoubleClick(object sender, EventArgs e){
            UserAskedToEdit();
        }

        private void _selectedValues_SelectedIndexChanged(object sender, EventArgs e){
            CalculateEnabledDisabled();
            // The buttons are updated before the subclass hook runs.
            SelectedIndexChanged();
        }

        /// <summary>
        /// Moves each selected item by delta positions through the listener and keeps it selected.
        /// When moving down, the order is reversed so the lowest item moves first. With rows 1 and
        /// 2 selected in four rows and delta 1, row 2 goes to 3 before row 1 goes to 2. An item
        /// whose target would fall outside the list is skipped, and the others still move.
        /// </summary>
        private void MoveItems(int delta){
            ArrayList items = new ArrayList(_selectedValues.SelectedItems);

            if (delta > 0){
                items.Clear();
                foreach (object o in _selectedValues.SelectedItems){
                    items.Insert(0, o);
                }
            }

            foreach (object o in items){
                int index = _selectedValues.Items.IndexOf(o);
                int newIndex = index + delta;

                if (newIndex >= 0 && newIndex < _selectedValues.Items.Count){
                    _listener.UserAskedToMoveItem(index, newIndex);
                    // The index is looked up again after the request, so the selection follows the
                    // item to wherever the move left it in Items.
                    _selectedValues.SetSelected(_selectedValues.Items.IndexOf(o), true);
                }
            }
        }

        private void UserAskedToEdit(){
            if (_selectedValues.SelectedIndices.Count == 0){
                return;
            }

            // Only the first selected row is sent for editing; afterwards the selected rows' text
            // is refreshed so it shows the edits.
            _listener.UserAskedToEdit(_selectedValues.SelectedIndices[0]);
            RefreshTextInSelectedItems();
        }

        private void RefreshTextInSelectedItems(){
            _inProcessOfRefreshingList = true;
            _selectedValues.RefreshSelectedItems();
            _inProcessOfRefreshingList = false;
        }

        protected abstract void PositionControls(System.Windows.Forms.Control area);
        protected abstract void RecalculateEnabledDisabled();

        protected virtual void SelectedIndexChanged(){
        }

        protected bool IsValueSelected(object value){
            // Checks every entry in the list, not only highlighted rows, comparing each wrapped
            // item with Equals.
            foreach (myItemInList o in _selectedValues.Items){
                if (o.GetItem().Equals(value)){
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rebinding first detaches the observer from the previous publisher so that publisher
        /// stops updating this list. The new bridge fills Items from values through Create when
        /// ReBuild runs and is then registered for later changes. The first row, if there is one,
        /// ends up as the only selection.
        /// </summary>
        public virtual void SetValues(ListChangePublisher values){
            if (_values != null){
                _values.RemoveListChangeObserver(_list);
            }

            _values = values;
            _list = ListChangeObserverClass.CreateBridgeToIList(_selectedValues.Items, values);
            _list.SetCreateStrategy(this);
            _list.ReBuild();
            _values.AddListChangeObserver(_list);
            _selectedValues.ClearSelected();

            if (_selectedValues.Items.Count > 0){
                _selectedValues.SetSelected(0, true);
            }
        }

        public void SetLabel(string l){
            _areaControl.Text = l;
        }

        public void SetEnabled(bool v){
            _areaControl.Enabled = v;
        }

        public void SetVisible(bool v){
            _areaControl.Visible = v;
        }

        public void SetReadOnly(bool v){
            // Disabling the group box also disables the list box and every button inside it.
            _areaControl.Enabled = !v;
        }

        public void AllowAdd(bool v){
            _allowAdd = v;
            CalculateEnabledDisabled();
        }

        public void AllowRemove(bool v){
            _allowRemove = v;
            CalculateEnabledDisabled();
        }

        public void AllowEdit(bool v){
            _allowEdit = v;
            CalculateEnabledDisabled();
        }

        public void AllowMove(bool v){
            _allowMove = v;
            CalculateEnabledDisabled();
        }

        #region CreateStrategy Members

        public object Create(object original){
            return new myItemInList(this, original as ItemInList);
        }

        #endregion

        /// <summary>
        /// List box entry wrapping one ItemInList. The constructor hands the entry to the item's
        /// DisplayToList. Labels delivered to SetLabel become the text that ToString returns for
        /// the list box to show, which is empty until one arrives.
        /// </summary>
        private class myItemInList : ListItemObserver, Displayable{
            private ListControlBase _parent;
            private ItemInList _o;
            private string _name = "";

            public myItemInList(ListControlBase parent, ItemInList o){
                _parent = parent;
                _o = o;
                _o.DisplayToList(this);
            }

            public override string ToString(){
                return _name;
            }

            public object GetItem(){
                return _o;
            }

            #region Displayable Members

            public void Display(Area area){
                Displayable d = _o;
                if (d == null){
                    return;
                }

                d.Display(area);
            }

            public void SetLabel(string label){
                // A null label is rejected before any state changes.
                ArgumentValidation.NotNull(label, "label");
                _parent._inProcessOfRefreshingList = true;
                _name = label;
                _parent._selectedValues.RefreshItem(this);
                _parent._inProcessOfRefreshingList = false;
            }

            #endregion
        }

        /// <summary>
        /// Drag support for reordering the list within itself. A drag starts only when something is
        /// selected, and it yields data only while the pointer is over the row it started on. The
        /// data is this list box's SelectedItems collection, and a drop is accepted only when it is
        /// that same collection object and moving is allowed.
        /// </summary>
        private class SelectedItemsListDragNDropStrategy : DragNDrop.DragNDropStrategy{
            private ListControlBase _parent;
            private int _indexOfStartDrag = -1;

            public SelectedItemsListDragNDropStrategy(ListControlBase parent){
                _parent = parent;
            }

            #region DragStrategy Members

            public bool AllowStartDrag(System.Drawing.Point location){
                if (_parent._selectedValues.SelectedItems.Count != 0){
                    // The start row is recorded so Drop can measure the move against it;
                    // IndexFromPoint gives -1 when the point is off the rows.
                    _indexOfStartDrag = _parent._selectedValues.IndexFromPoint(location);
                    return true;
                }

                _indexOfStartDrag = -1;
                return false;
            }

            public object GetDragData(System.Drawing.Point startDragLocation, System.Drawing.Point currentLocation){
                // Returns null while the pointer has left the starting row, or when the start was
                // not on a row.
                if (_parent._selectedValues.IndexFromPoint(startDragLocation) !=
                    _parent._selectedValues.IndexFromPoint(currentLocation))
                    return null;

                if (_parent._selectedValues.IndexFromPoint(startDragLocation) == -1)
                    return null;

                // The start row is added to the selection, so it moves together with any other
                // selected rows.
                _parent._selectedValues.SetSelected(_parent._selectedValues.IndexFromPoint(startDragLocation), true);
                return _parent._selectedValues.SelectedItems;
            }

            #endregion

            #region DropStrategy Members

            public bool AllowDrop(DragNDrop.DropDataObject dropData){
                return dropData.GetData() == _parent._selectedValues.SelectedItems && _parent._allowMove;
            }

            public void Drop(DragNDrop.DropDataObject dropData, System.Drawing.Point location){
                if (dropData.GetData() == _parent._selectedValues.SelectedItems){
                    int newIndexOfItem = _parent._selectedValues.IndexFromPoint(location);
                    if (newIndexOfItem != -1){
                        // The move distance is the drop row minus the start row. Dragging from row
                        // 1 to row 4 moves each selected item down 3, skipping any that would
                        // leave the list; a drop off the rows does nothing.
                        _parent.MoveItems(newIndexOfItem - _indexOfStartDrag);
                    }
                }
            }

            #endregion
        }
    }
}
