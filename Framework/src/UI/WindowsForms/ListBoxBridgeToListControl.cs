/*
 * Shows a single-choice list of options in a list box under a label and reports the user's choice
 * to a SelectFromListControlListener. ControlWithOptionsSupportForUI keeps the options in the list
 * box's Items and calls CreateOptionFor to wrap each one. The selected value is matched back to
 * its wrapper when set and unwrapped when the user selects. A suspend flag, also set by the
 * list-change hooks, keeps selection events from being reported while it is on.
 */
using System;
using System.Windows.Forms;

namespace Framework.UI.WindowsForms{
    internal class ListBoxBridgeToListControl : SelectFromListControl, Control, IconableItem, ControlWithOptions,
                                                ControlWithOptionsSupportForUI.OptionsContainer{
        private SelectFromListControlListener _listener;
        private readonly MyListBox _listBox;
        private readonly ControlWithOptionsSupportForUI _options;
        private Label _label;
        private ItemInList _val;
        private bool _suspend;

        public ListBoxBridgeToListControl(WFControlFactoryParent area, SelectFromListControlListener listener){
            _listener = listener;
            _label = area.AddLabel();
            _listBox = new MyListBox();
            // Doubles the list box's default size.
            _listBox.Width *= 2;
            _listBox.Height *= 2;
            area.AddControl(_listBox);
            _listBox.SelectedIndexChanged += new EventHandler(_listBox_SelectedIndexChanged);
            _listBox.DoubleClick += new EventHandler(_listBox_DoubleClick);
            _listBox.SelectionMode = SelectionMode.One;
            _options = new ControlWithOptionsSupportForUI(_listBox.Items, this);
            _listener.AddControl(this);
        }

        private void _listBox_DoubleClick(object sender, EventArgs e){
            // Editing is only requested when a row is selected.
            if (_listBox.SelectedItem == null){
                return;
            }

            _listener.UserAskedToEdit();
        }

        private void _listBox_SelectedIndexChanged(object sender, EventArgs e){
            if (_listBox.SelectedItem == null){
                return;
            }

            // The flag stays set during the report, so a selection change caused by the listener's
            // reaction is not reported again.
            if (_suspend) return;
            _suspend = true;
            _listener.ValueChanged((_listBox.SelectedItem as ItemInRefreshableList).Val);
            _suspend = false;
        }

        #region Control Members

        public void SetValue(ItemInList val){
            // Compared by reference; an equal but distinct instance still goes through
            // reselection.
            if (_val == val){
                return;
            }

            _val = val;
            SelectCurrentValue();
        }

        /// <summary>
        /// Setting SelectedItem raises SelectedIndexChanged, which reports the item to the listener
        /// unless the suspend flag is on.
        /// </summary>
        private void SelectCurrentValue(){
            if (_val == null){
                _listBox.SelectedItem = null;
                return;
            }

            // Options are matched by Equals on their wrapped value; if none matches, the selection
            // is cleared.
            foreach (ItemInRefreshableList i in _listBox.Items){
                if (i.Val.Equals(_val)){
                    _listBox.SelectedItem = i;
                    return;
                }
            }

            _listBox.SelectedItem = null;
        }

        public void SetOptionList(Framework.Collections.ListChangePublisher i){
            _options.SetOptionList(i);
        }

        public void SetLabel(string l){
            _label.SetLabel(l);
        }

        public void SetEnabled(bool v){
            _listBox.Enabled = v;
            _label.SetEnabled(v);
        }

        public void SetVisible(bool v){
            _listBox.Visible = v;
            _label.SetVisible(v);
        }

        /// <summary>
        /// Read-only disables the list; passing false does nothing.
        /// </summary>
        public void SetReadOnly(bool v){
            if (v) _listBox.Enabled = false;
        }

        public void SetIcon(object theClass, string iconName){
        }

        #region SelectFromListControl Members

        public void SuspendWhileListIsChanging(){
            _suspend = true;
        }

        public void ResumeAfterListChanged(){
            // The flag is cleared before the current value is reselected among the rebuilt
            // options.
            _suspend = false;
            SelectCurrentValue();
        }

        #endregion

        #region ControlWithOptions Members

        public object CreateOptionFor(ItemInList li){
            // Each option is wrapped with references back to this bridge and to the list box.
            return new ItemInRefreshableList(this, li, _listBox);
        }

        #endregion

        #endregion
    }
}
