/*
 * Connects a WinForms CheckBox to a BoolControl listener: each real change by the user is reported
 * once, and values set from the model update the box without being echoed back.
 */
using System;
using System.Windows.Forms;

namespace Framework.UI.WindowsForms
{
	class CheckBoxBridgeToBoolControl : BoolControl
	{
		CheckBox _CheckBox;
		bool _val;
		BoolControlListener _listener;

		public CheckBoxBridgeToBoolControl(WFControlFactoryParent parent, BoolControlListener listener )
		{
			_CheckBox = new CheckBox();
			parent.AddControl(_CheckBox);

			_listener = listener;
			_listener.AddControl(this);

			_CheckBox.LostFocus +=new EventHandler(_CheckBox_Leave);
			_CheckBox.CheckedChanged +=new EventHandler(_CheckBox_Leave);
		}

		

		/// <summary>
		/// Both LostFocus and CheckedChanged come here, and the comparison with _val reports each
		/// change once. Example: SetValue(true) sets _val first, so the CheckedChanged it triggers
		/// finds no difference and reports nothing.
		/// </summary>
		private void _CheckBox_Leave(object sender, EventArgs e)
		{
			if ( _val != _CheckBox.Checked ) 
			{
				_val = _CheckBox.Checked;
				_listener.ValueChanged (_val);
			}
		}

		#region BoolControl Members

		public void SetValue(bool val)
		{
			_val = val;
			_CheckBox.Checked = _val;
		}

		public void SetLabel(string label)
		{
			_CheckBox.Text = label;
			_CheckBox.Width = ControlHelper.GetSizeAcordingToText(_CheckBox).Width;
		}
        		
		public void SetEnabled(bool v)
		{
			_CheckBox.Enabled = v;
		}

		public void SetVisible(bool v)
		{
			_CheckBox.Visible = v;
		}

		public void SetReadOnly(bool v)
		{
			// With AutoCheck off, clicks no longer toggle the box, though it stays enabled.
			_CheckBox.AutoCheck = !v;
		}

		#endregion
	}
}
