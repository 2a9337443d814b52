/*
 * Shows a single-choice list of options as icons in a ListView under a label and reports the
 * user's pick to a SelectFromListControlListener. ControlWithOptionsSupportForUI fills Items
 * through CreateOptionFor, giving one myListViewItem per option. Each item takes its text, icon
 * and image from its ItemInList and passes user selection and double-clicks back to the listener.
 * The current value is held in _val. The _suspend flag stops programmatic selection and list
 * rebuilds from being reported as user choices.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Framework.Collections;
using Framework.OldFramework;
using Framework.OldFramework.Windows.Forms;
using ListView=System.Windows.Forms.ListView;

namespace Framework.UI.WindowsForms{
    internal class ListViewBridgeToListControl : SelectFromListControl, Control, IconableItem, ControlWithOptions,
                                                 ControlWithOptionsSupportForUI.OptionsContainer{
        private SelectFromListControlListener _listener;
        private readonly ListView _listView;
        private readonly ControlWithOptionsSupportForUI _options;
        private readonly WFImageList _imageList = new WFImageList();
        private Label _label;
        private ItemInList _val;
        private bool _suspend;
        /// <summary>
        /// -1 means no image; SetIcon replaces it, and items that still have no icon take up the
        /// new value.
        /// </summary>
        private int _defaultIconIndex = -1;

        public ListViewBridgeToListControl(WFControlFactoryParent area, SelectFromListControlListener listener){
            _listener = listener;
            _label = area.AddLabel();
            _listView = new ListView();
            // The sorter compares items by their position in Items, so the ascending sort keeps
            // collection order instead of sorting by text.
            _listView.ListViewItemSorter = new mySorter(this);
            _listView.Sorting = SortOrder.Ascending;
            _options = new ControlWithOptionsSupportForUI(_listView.Items, this);
            _listView.Width = 400;
            _listView.Height = 400;
            area.AddControl(_listView);
            _listView.SelectedIndexChanged += new EventHandler(_listView_SelectedIndexChanged);
            _listView.DoubleClick += new EventHandler(_listView_DoubleClick);
            _listView.MultiSelect = false;
            _listView.LargeImageList = _imageList.ImageList;
            _listView.LabelWrap = false;
            _listView.Scrollable = true;
            // With HideSelection off, the selected item stays highlighted when the view loses
            // focus.
            _listView.HideSelection = false;
            _listener.AddControl(this);
        }

        private void _listView_DoubleClick(object sender, EventArgs e){
            // MultiSelect is off, so at most one item is reported.
            foreach (myListViewItem i in _listView.SelectedItems){
                i.UserDoubleClicked();
            }
        }

        private void _listView_SelectedIndexChanged(object sender, EventArgs e){
            // The flag blocks re-entry from listener reactions, list rebuilds and SetValue. Here an
            // empty selection reports a null value, once.
            if (_suspend) return;
            _suspend = true;
            if (_listView.SelectedItems.Count == 0){
                if (_val != null){
                    _val = null;
                    _listener.ValueChanged(_val);
                }

                _suspend = false;
                return;
            }

            (_listView.SelectedItems[0] as myListViewItem).UserSelected();
            _suspend = false;
        }

        #region Control Members

        public void SetValue(ItemInList val){
            if (_val == val){
                return;
            }

            _val = val;
            // Suspended, so this programmatic change is not reported back to the listener.
            bool suspend = _suspend;
            _suspend = true;
            SelectCurrentValue();
            // The earlier flag is restored rather than cleared, so a call made during a list
            // change leaves the control suspended.
            _suspend = suspend;
        }

        private void SelectCurrentValue(){
            if (_val == null){
                // A null value clears the selection, and so does a value that no item matches by
                // Equals.
                _listView.SelectedItems.Clear();
                return;
            }

            foreach (myListViewItem i in _listView.Items){
                if (i.Item.Equals(_val)){
                    i.Select();
                    return;
                }
            }

            _listView.SelectedItems.Clear();
        }

        public void SetOptionList(Framework.Collections.ListChangePublisher i){
            _options.SetOptionList(i);
        }

        public void SetLabel(string l){
            _label.SetLabel(l);
        }

        public void SetEnabled(bool v){
            _listView.Enabled = v;
            _label.SetEnabled(v);
        }

        public void SetVisible(bool v){
            _listView.Visible = v;
            _label.SetVisible(v);
        }

        public void SetReadOnly(bool v){
            if (v) _listView.Enabled = false;
        }

        public void SetIcon(object theClass, string iconName){
            _defaultIconIndex = OldFramework.Windows.Forms.ImageProvider.SetIcon(theClass, iconName);

            // Items that already have their own icon keep it; only items without one take the new
            // default.
            foreach (myListViewItem i in _listView.Items){
                i.RefreshDefaultIcon();
            }
        }

        #region SelectFromListControl Members

        public void SuspendWhileListIsChanging(){
            _suspend = true;
        }

        public void ResumeAfterListChanged(){
            // The current value is reselected while the flag is still on, so restoring it is not
            // reported.
            SelectCurrentValue();
            _suspend = false;
        }

        #endregion

        #region ControlWithOptions Members

        public object CreateOptionFor(ItemInList li){
            return new myListViewItem(this, li);
        }

        #endregion

        #endregion

        private class mySorter : IComparer{
            private ListViewBridgeToListControl _parent;

            public mySorter(ListViewBridgeToListControl parent){
                _parent = parent;
            }

            #region IComparer Members

            public int Compare(object x, object y){
                // An item not yet found in Items gives -1 and so compares lower than every listed
                // item.
                return _parent._listView.Items.IndexOf(x as myListViewItem).CompareTo(
                    _parent._listView.Items.IndexOf(y as myListViewItem));
            }

            #endregion
        }

        private class myListViewItem : System.Windows.Forms.ListViewItem, IListItem, IconableItem, ImageableItem,
                                       ListItemObserver{
            private ListViewBridgeToListControl _parent;
            private ItemInList _item;

            public myListViewItem(ListViewBridgeToListControl parent, ItemInList item){
                _parent = parent;
                _item = item;
                // The default icon is set first, so a later SetIcon or SetImage from the item can
                // replace it.
                ImageIndex = _parent._defaultIconIndex;

                _item.DisplayToList(this);
                ValueChanged();
            }

            public ItemInList Item{
                get { return _item; }
            }

            public void UserSelected(){
                // Compared by reference; only a change of value is reported.
                if (_parent._val != _item){
                    _parent._val = _item;
                    _parent._listener.ValueChanged(_item);
                }
            }

            public void UserDoubleClicked(){
                _parent._listener.UserAskedToEdit();
            }

            public void Select(){
                // Other items are cleared before this one is selected, keeping a single selection.
                if (this.Selected) return;
                _parent._listView.SelectedItems.Clear();
                this.Selected = true;
            }

            public void RefreshDefaultIcon(){
                // -1 means no icon has been set for this item.
                if (ImageIndex == -1){
                    ImageIndex = _parent._defaultIconIndex;
                }
            }

            #region ListItemObserver Members

            public void SetLabel(string label){
                Text = label;
            }

            public void SetDescription(string Description){
            }

            #endregion

            #region IconableItem Members

            public void SetIcon(object theClass, string iconName){
                ImageIndex = OldFramework.Windows.Forms.ImageProvider.SetIcon(theClass, iconName);
            }

            #endregion

            #region ImageableItem Members

            public void SetImage(System.Drawing.Image i){
                // The image is turned into an index in the view's large image list.
                this.ImageIndex = _parent._imageList.GetIndexOf(i);
            }

            #endregion

            /// <summary>
            /// Asks the item to display itself to this entry again and to provide its image; the
            /// constructor also calls this to fill in the new entry.
            /// </summary>
            public void ValueChanged(){
                _item.DisplayToList(this);
                _item.ProvideImage(this);
            }
        }
    }
}
