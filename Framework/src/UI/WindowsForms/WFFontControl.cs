/*
 * Shows a font as its name in a read-only text box drawn in that font, with a "..." button that
 * opens the standard font dialog. A font chosen in the dialog goes only to the listener. The box
 * and _val change only when SetValue is called, so the display follows whatever the listener sends
 * back. The control registers with its listener after its widgets are added.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Framework.FrameWorkTypes;
using Framework.UI;

namespace Framework.UI.WindowsForms
{
	class WFFontControl : Framework.UI.FontControl
	{
		private FontControlListener _listener;
		private TextBox _tb;
		private Label _label;
		private Button _button;

		public WFFontControl(WFControlFactoryParent area, FontControlListener listener)
		{
			_listener = listener;
            _label = area.AddLabel();

			_tb = new TextBox();
			_tb.ReadOnly = true;
			_tb.Width = 200;
			area.AddControl(_tb);

			_button = new Button();
			_button.Text = "...";
			_button.Width = 25;
			area.AddControl(_button);

			_button.Click+=new EventHandler(b_Click);


			_listener.AddControl(this);
		}


		System.Drawing.Font _val;

		private void b_Click(object sender, EventArgs e)
		{
			FontDialog fd = new FontDialog();
			// The dialog starts from the last font passed to SetValue, or from its default if none
			// was set.
			fd.Font = _val;
			if (fd.ShowDialog() == DialogResult.OK)
			{
				// _val is not updated here; a cancelled dialog leaves everything unchanged.
				_listener.ValueChanged(fd.Font);
			}
		}

		#region FontControl Members

		public void SetValue(System.Drawing.Font val)
		{
			_val = val;
			// val must not be null, since its Name is read and it becomes the box's font.
			_tb.Text = val.Name;
			_tb.Font = _val;
		}


		public void SetLabel(string l)
		{
			_label.SetLabel(l);
		}

		public void SetEnabled(bool v)
		{
			_tb.Enabled = v;
			_button.Enabled = v;
			_label.SetEnabled(v);
		}

		public void SetVisible(bool v)
		{
			_tb.Visible = v;
			_button.Visible = v;
			_label.SetVisible(v);
		}

		/// <summary>
		/// Only true has an effect: it disables the button, so the font can't be changed, while the
		/// box still shows it.
		/// </summary>
		public void SetReadOnly(bool v)
		{
			if (v)
			{
                _button.Enabled = false;
			}
		}	

		#endregion
	}
}
