/*
 * Wraps a WinForms Button as an action control: clicks go to the listener as action requests, and
 * the constructor registers the bridge with the listener so it can set the label and state. A new
 * label widens the button to fit the text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Framework.UI.WindowsForms
{
	class ButtonBridgeToActionControl : ActionControl
	{
		Button _button;
		ActionControlListener _listener;

		public ButtonBridgeToActionControl(ActionControlListener listener, WFControlFactoryParent parent)
		{
			_button = new Button();
			_listener = listener;

			parent.AddActionControl(_button);

			

			_button.Click += new EventHandler(_button_Click);

			_listener.AddControl(this);
		}

		private void _button_Click(object sender, EventArgs e)
		{
			_listener.ActionRequested();
		}

		#region ActionControl Members

		public void SetLabel(string l)
		{
			_button.Text = l;
			ResizeButton();
		}

		/// <summary>
		/// The button only grows and never shrinks below its current width.
		/// </summary>
		private void ResizeButton()
		{
			Size s = ControlHelper.GetSizeAcordingToText(_button);
			_button.Width = Math.Max(_button.Width, s.Width);
		}

		public void SetEnabled(bool v)
		{
			_button.Enabled = v;
		}

		public void SetVisible(bool v)
		{
			_button.Visible = v;
		}

		public void SetReadOnly(bool v)
		{
			// Passing false leaves Enabled as it is, so only SetEnabled turns the button back on.
			if(v) _button.Enabled = false;
		}

		#endregion
	}
}
