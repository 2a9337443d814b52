/*
 * Shows a date field as a short-format DateTimePicker with a label and reports edits only when
 * focus leaves the picker. _val holds the last date known to both sides. SetValue updates it
 * without notifying anyone, and the Leave handler notifies the listener only when the picker
 * differs from it. The control registers with its listener at the end of construction.
 */
using System;
using Framework;
using Framework.FrameWorkTypes;
using Framework.UI;
using System.Windows.Forms;
using Framework.Images;

namespace Framework.UI.WindowsForms
{
	class WFDateControl : Framework.UI.DateControl
	{
		private System.Windows.Forms.DateTimePicker _control;
		public WFDateControl(WFControlFactoryParent area, DateControlListener listener)
		{
			_listener = listener;
            
			_label = area.AddLabel();
            _control = new System.Windows.Forms.DateTimePicker();
			_control.Format = DateTimePickerFormat.Short;
            area.AddControl(_control);
            _control.Leave +=new EventHandler(_control_Leave);
			_listener.AddControl(this);
		}

		private void _control_Leave(object sender, EventArgs e)
		{
			// Comparing with _val means leaving the picker without an edit, or after a SetValue,
			// reports nothing.
			if (_val != _control.Value)
			{
				_val = _control.Value;
				_listener.ValueChanged(_val);
			}
		}

		private DateControlListener _listener;


		
		public void SetValue(System.DateTime  val)
		{
			_val = val;
			// Skips assigning the picker when it already shows the date, which avoids a needless
			// update.
			if (_control.Value != val)
			{
                _control.Value = Math.Max(val, _control.MinDate);
			}

		}


		private Framework.UI.WindowsForms.Label _label;
		public void SetLabel(string label)
		{
			_label.SetLabel(label);
		}

		System.DateTime  _val;

		public void SetEnabled(bool v)
		{
		    _control.Enabled = v;
			_label.SetEnabled(v);
		}

		public void SetVisible(bool v)
		{
			_control.Visible = v;
			_label.SetVisible(v);
		}

		/// <summary>
		/// Only true has an effect: read-only is shown by disabling the picker, and false leaves
		/// Enabled as it is.
		/// </summary>
		public void SetReadOnly(bool v)
		{
			if (v)
			{
                _control.Enabled = false;
			}
		}
	}
}
