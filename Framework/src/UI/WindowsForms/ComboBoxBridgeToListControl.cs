/*
 * Connects a WinForms combo box and its label to a list-selection listener. Options are managed by
 * ControlWithOptionsSupportForUI, which is given the combo's items and this bridge as its
 * container. Display items come from CreateOptionFor. The suspend/resume pair silences selection
 * reports during list changes and reselects the current value afterward. User selections are
 * reported only when they differ from _val, the value last set from the model.
 */
using System;
using System.Windows.Forms;

namespace Framework.UI.WindowsForms
{
	class ComboBoxBridgeToListControl :  SelectFromListControl, ControlWithOptions, ControlWithOptionsSupportForUI.OptionsContainer
	{
		SelectFromListControlListener _listener;
		myComboBox _comboBox;
		ControlWithOptionsSupportForUI _options;
		Label _label;

		ItemInList _val;


		/// <summary>
		/// While true, SelectedIndexChanged reports nothing.
		/// </summary>
		bool _suspend = false;

		public ComboBoxBridgeToListControl(WFControlFactoryParent area, SelectFromListControlListener listener)
		{
			_listener = listener;
			_label =  area.AddLabel();
			_comboBox = new myComboBox(this);
			_comboBox.Width = 200;
			_comboBox.LostFocus +=new EventHandler(_comboBox_LostFocus);
			_comboBox.SelectedIndexChanged +=new EventHandler(_comboBox_SelectedIndexChanged);
			_comboBox.SelectionChangeCommitted +=new EventHandler(_comboBox_LostFocus);
			area.AddControl(_comboBox);
			_options	= new ControlWithOptionsSupportForUI(_comboBox.Items, this);
			_listener.AddControl(this);
		}

		
		private void _comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(_suspend)
				return;

			ItemInList newVal;

			if(_comboBox.SelectedIndex == -1)
			{
				newVal = null;
			}
			else
			{
				// Each entry wraps a model item; its Val is what gets reported.
				newVal = (_comboBox.Items[_comboBox.SelectedIndex] as ItemInRefreshableList).Val;
			}
			
			// != compares references, and _val is not updated here, so it changes only through
			// SetValue.
			if(newVal != _val)
				_listener.ValueChanged(newVal);
		}

		/// <summary>
		/// Also handles SelectionChangeCommitted. With nothing selected, typed text is matched by
		/// FindString (first item starting with the text, ignoring case), and the text is cleared
		/// if nothing matches. Setting SelectedIndex raises SelectedIndexChanged, which reports the
		/// match.
		/// </summary>
		private void _comboBox_LostFocus(object sender, EventArgs e)
		{
			if(_comboBox.SelectedIndex != -1)
				return;

			_comboBox.SelectedIndex = _comboBox.FindString(_comboBox.Text);
			if(_comboBox.SelectedIndex == -1)
				_comboBox.Text = "";
		}

	        
		public void SetValue(ItemInList val)
		{
			// Reference equality, so setting the same object again skips the search.
			if(_val == val)
				return;

			_val = val;

			SelectCurrentValue();
		}

		private void SelectCurrentValue()
		{
			if( _val == null)
			{
				// Not suspended, but SelectedIndexChanged then sees null equal to _val and reports
				// nothing.
				_comboBox.SelectedIndex = -1;
				return;
			}

			for(int i = 0; i < _comboBox.Items.Count; i++)
			{
				
				// Items are matched with Equals, unlike the reference checks elsewhere.
				if( ((_comboBox.Items[i] as ItemInRefreshableList).Val ).Equals( _val))
				{
					_comboBox.SelectedIndex = i;
					return;
				}
			}
			
			
			// Suspended, so clearing the selection is not reported as a user edit and _val is kept.
			bool suspend = _suspend;
			// Saving and restoring the previous flag keeps a surrounding suspension in effect.
			_suspend = true;
			_comboBox.SelectedIndex = -1;
			_suspend = suspend;
		}
        
		public void SetOptionList(Framework.Collections.ListChangePublisher i)
		{
			_options.SetOptionList(i);
		}

		public void SetLabel(string l)
		{
			_label.SetLabel(l);
		}

		public void SetEnabled(bool v)
		{
			_comboBox.Enabled = v;
			_label.SetEnabled(v);
		}

		public void SetVisible(bool v)
		{
			_comboBox.Visible = v;
			_label.SetVisible(v);
		}

		public void SetReadOnly(bool v)
		{
			// Read-only is shown by disabling; false leaves Enabled unchanged, so re-enabling goes
			// through SetEnabled.
			if(v) _comboBox.Enabled = false;
		}

		#region ControlWithOptions Members

		public void SetIcon(object theClass, string iconName)
		{
		}

		public void SuspendWhileListIsChanging()
		{
			_suspend = true;
		}

		public void ResumeAfterListChanged()
		{
			_suspend = false;
			
			// Reselects because the list change may have moved or replaced the matching item.
			if(_val != null)
				SelectCurrentValue();
		}

		public object CreateOptionFor(ItemInList li)
		{
			return new ItemInRefreshableList(this, li, _comboBox);
		}

		#endregion
		
		class myComboBox : ComboBox, RefreshableList
		{
			ComboBoxBridgeToListControl _parent;

			public myComboBox(ComboBoxBridgeToListControl parent)
			{
				_parent = parent;
			}

			/// <summary>
			/// base.RefreshItem re-reads the item's text; the suspend/resume pair keeps events
			/// raised meanwhile from being reported and reselects _val afterward.
			/// </summary>
			public void RefreshItem(object item)
			{
				_parent.SuspendWhileListIsChanging();
				base.RefreshItem(this.Items.IndexOf(item));
				_parent.ResumeAfterListChanged();
			}
		}
	}
}
