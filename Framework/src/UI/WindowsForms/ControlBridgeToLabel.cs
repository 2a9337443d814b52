/*
 * Adapts a WinForms label to the framework's label interface, resizing it to fit new text and
 * asking the owning area to reflow only when that size actually changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Framework.UI.WindowsForms
{
	internal class ControlBridgeToLabel : Label, Control
	{
		System.Windows.Forms.Label _control;

		private WFControlFactoryParent _parent;

		public ControlBridgeToLabel( System.Windows.Forms.Label control , WFControlFactoryParent parent )
		{
			this._control = control;
			this._parent = parent;
		}

		public void SetLabel(string label)
		{
			if (label == _control.Text )
				return;

			this._control.Text = label;
			Size s = ControlHelper.GetSizeAcordingToText( _control );
			// When the measured size is equal, RefreshLayout is skipped, so new text of the same
			// measured size causes no relayout.
			if (s != _control.Size )
			{
				_control.Size = s;
				_parent.RefreshLayout();
			}
		}
		public void SetEnabled(bool v) {_control.Enabled = v;}
		public void SetVisible(bool v) {_control.Visible = v;}
		/// <summary>
		/// Labels are never editable, so read-only changes nothing.
		/// </summary>
		public void SetReadOnly(bool v) 
		{
		}
	}
}
