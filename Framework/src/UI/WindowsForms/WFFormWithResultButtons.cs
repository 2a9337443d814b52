/*
 * Builds a modal dialog with a field area and a strip of result buttons, and returns the result of
 * the button that closed it. GetFormWithResultButtons gives a plain dialog. GetWizardForm wraps
 * the same form in friendlyWizardForm, which adds a white title band, a dark left bar and a fixed
 * client size. Fields go through a ControlBridgeToArea over the area panel and buttons go to a
 * WFResultButtonStrip. Both are laid out only in ShowDialog, and then the form is shown and
 * disposed. Panels are docked in reverse order of adding, so the order of the Controls.Add calls
 * decides which panel takes which edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Framework.Images;
using Framework.UI.Positioning;


namespace Framework.UI.WindowsForms
{
	using Form=System.Windows.Forms.Form;
	class WFFormWithResultButtons : FormWithResultButtons
	{
        public static FriendlyForm GetWizardForm(string formName, object[] formatParams)
        {
            WFFormWithResultButtons ret = new WFFormWithResultButtons(formName,formatParams);
            // No StartPosition or height change is set on this path, unlike the plain dialog.
            ret._form.MinimizeBox = false;
            ret._form.MaximizeBox = false;
            return new friendlyWizardForm(ret);
        }

        public string Name
        {
            get
            {
                return _form.Text;
            }
        }


        public static WFFormWithResultButtons GetFormWithResultButtons(string formName, object[] formatParams)
        {
            WFFormWithResultButtons ret = new WFFormWithResultButtons(formName,formatParams);
            // Centres on the parent when the form has one, otherwise on the screen.
            ret._form.StartPosition = ret._form.Parent != null? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            // Makes the client area 45 pixels high. For example, Height 300 with client height 261
            // becomes 300 + 45 - 261 = 84.
            ret._form.Height += 45-ret._form.ClientRectangle.Height ;
            // The Fill panel is added first and the bottom line and strip after it; the later
            // controls dock first, so the strip takes the bottom edge, the line sits just above it
            // and the area fills the rest.
            ret.AddAreaPanel();
            ret.AddButtonStrip();
            return ret;
        }


		private Form _form = new Form();
		private WFResultButtonStrip _buttons = new WFResultButtonStrip();

		private Panel _areaPanel = new Panel();
		private Panel _buttonStrip = new Panel();

        private ControlBridgeToArea _area;
        private WFFormWithResultButtons(string formName, object[] formatParams)
        {
            // The title is translated and formatted with formatParams, and Name later returns this
            // text.
            _form.Text = MultiLengualSupport.TranslateFormat(formName, formatParams);
            Forms.DecorateForm(_form);
            UndoClass.AddUndoSupportToForm(_form);
            // Fields added through Add are collected by this bridge and placed on the area panel
            // only when Apply runs.
            _area = new ControlBridgeToArea(_areaPanel, _form);
            _form.SizeGripStyle = SizeGripStyle.Hide;
            _form.ShowInTaskbar = false;
        }
        private void AddAreaPanel()
        {
            _areaPanel.Dock = DockStyle.Fill;
            _form.Controls.Add(_areaPanel);
        }


		private void AddButtonStrip()
		{
			_buttonStrip.Height = 35;
			_buttonStrip.Dock = DockStyle.Bottom;
			HorizontalLine horizontalLine = new HorizontalLine();
			horizontalLine.Dock = DockStyle.Bottom;
			_form.Controls.Add(horizontalLine);
			_form.Controls.Add(_buttonStrip);
		}

		public object ShowDialog()
		{
			// Buttons and field layout happen at show time, so everything added before this call
			// is included. The form is disposed once it closes, so it is shown only once.
			AddButtonsToForm();			
			// Runs after the buttons are placed, and before the form is shown, so the field layout
			// is done.
			_area.Apply();

            Debug.WriteTimeLine("Start Show dialog of form with result button");

			_form.ShowDialog();
			_form.Dispose();
			// The result is read from the button strip, which keeps it after the form is disposed.
			return _buttons.GetResult();
		}


		private void AddButtonsToForm()
		{
			Framework.UI.Positioning.PositionalElement pos = _buttons.AddButtonsToControl(_buttonStrip, _form);
			// Places the button group 10 pixels from the strip's right edge and 5 from its bottom.
			pos.Right = _buttonStrip.ClientRectangle.Width - 10;
			pos.Bottom = _buttonStrip.ClientRectangle.Height - 5;
		}

		#region Area Members

		public void Add(params DisplayableVariable[] vars)
		{
			_area.Add(vars);
		}
		#endregion

		#region ResultButtonsContainer Members

		public void AddButton(params Object[] button)
		{
			_buttons.AddButton(button);
		}

		public void SetAcceptButton(object b)
		{
			_buttons.SetAcceptButton(b);
		}
		public void SetCancelButton(object b)
		{
			_buttons.SetCancelButton(b);
		}
		#endregion

		public void SetImage(System.Drawing.Image i)
		{
			// Converts the bitmap to an Icon, since a Form takes only an Icon.
			_form.Icon = Framework.FrameWorkTypes.Image.GetIconFromBitmap(i);
		}











        /// <summary>
        /// Forwards every FormWithResultButtons call to the wrapped form. It adds only the title
        /// band's subtitle and description.
        /// </summary>
        class friendlyWizardForm : FriendlyForm, FormWithResultButtons
        {
            private WFFormWithResultButtons _parent;
            public friendlyWizardForm(WFFormWithResultButtons parent)
            {
                _parent = parent;
                HorizontalLine horizontalLine = new HorizontalLine();
                horizontalLine.Dock = DockStyle.Top;
                // Added before the area panel, so after docking this line lies between the title
                // band and the field area.
                _parent._form.Controls.Add(horizontalLine);
				_parent.AddAreaPanel();

                

                Panel titleArea = new Panel();
                titleArea.BackColor = Color.White;
                titleArea.Height = 68;
                titleArea.Dock = DockStyle.Top;
                _parent._form.Controls.Add(titleArea);

                Panel leftLine = new Panel();
                leftLine.BackColor = Color.DarkBlue;
                leftLine.Dock = DockStyle.Left;
                leftLine.Width = 169;
                // The left bar is added after the title band and so docks before it, taking the
                // full height left above the button strip.
                _parent._form.Controls.Add(leftLine);

                _parent.AddButtonStrip();


                titleArea.Controls.Add(_title);
                titleArea.Controls.Add(_description);

                // Uses the same family, two points larger and bold.
                _title.Font = new Font(_title.Font.FontFamily, _title.Font.Size + 2, FontStyle.Bold);
                _title.Width = titleArea.ClientSize.Width - 10;
                _title.Left = 5;
                _title.Top = 2;
                _title.Height = _title.Height - 6;

                _description.Width = _title.Width;
                _description.Left = _title.Left;
                _description.Top = _title.Bottom + 1;
                // The description fills the band below the title. For example, band height 68 and
                // title bottom 20 give Top 21 and Height 47.
                _description.Height = titleArea.ClientSize.Height - _description.Top;
                // The widths above come from the band's size before the form is resized; these
                // anchors let both labels stretch when the form widens.
                _description.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                _title.Anchor = AnchorStyles.Left | AnchorStyles.Right;

				// Set after the panels are docked, so they resize to fit this fixed client size.
				_parent._form.ClientSize = new Size(562, 373);

				// Passes the form and its title to Forms.SetFormAsLocationStorable.
				Forms.SetFormAsLocationStorable(_parent._form, _parent._form.Text);
                _parent._form.ShowInTaskbar = false;
            }

            private System.Windows.Forms.Label _title = new System.Windows.Forms.Label();
            private System.Windows.Forms.Label _description = new System.Windows.Forms.Label();

            #region FormWithResultButtons Members
            public void SetSubTitle(string subTitle)
            {
                _title.Text = subTitle;
            }

            public void SetDescription(string description)
            {
                _description.Text = description;
            }

            public object ShowDialog()
            {
                return _parent.ShowDialog();
            }


            public void Add(params DisplayableVariable[] vars)
            {
                _parent.Add(vars);
            }

            public void AddButton(params Object[] button)
            {
                _parent.AddButton(button);
            }

            public void SetAcceptButton(object b)
            {
                _parent.SetAcceptButton(b);
            }
            public void SetCancelButton(object b)
            {
                _parent.SetCancelButton(b);
            }

            public void SetImage(System.Drawing.Image image)
            {
                _parent.SetImage(image);
            }

            #endregion

        }

	}
}
