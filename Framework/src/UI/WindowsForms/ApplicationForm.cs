/*
 * Builds the main application window: a Fixed3D panel filling the client area serves as the work
 * area and is wrapped in an Area bridge for adding content. A menu and toolbar are attached, and
 * Ctrl+Z and Ctrl+Y are wired to undo and redo. Instances come from CreateAndShowInTaskBar; Run
 * starts the message loop on the form, and ShowDialog shows it modally.
 */
using System;
using System.Windows.Forms;
using Framework.UI.WindowsForms.MenuAndToolbar;


namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
	using Form=System.Windows.Forms.Form;
	public class ApplicationForm
	{
		Form _form;
		ControlBridgeToArea _area;
		MenuAndToolbar.MenuAndToolbar _mtb;
		Panel _workArea;
		
		public Framework.UI.Area Area
		{
			get
			{
				return _area;
			}
		}

		bool _activated = false;

		public System.Windows.Forms.Control WorkArea
		{
			get
			{
				return _workArea;
			}
		}

		public MenuAndToolbar.MenuAndToolbar MenuAndToolBar
		{
			get
			{
				return _mtb;
			}
		}
			
		private ApplicationForm( string name )
		{
			_form = Forms.CreateNewForm(name);
			_form.Width = 750;
			_form.Height = 550;
			_form.Activated +=new EventHandler(_form_Activated);
			Forms.SetFormAsLocationStorable(_form, _form.Text);
			UndoClass.AddUndoSupportToForm(_form);
			_workArea = new Panel();
			_workArea.BorderStyle = BorderStyle.Fixed3D;
			_form.Controls.Add(_workArea);
			_workArea.Dock = DockStyle.Fill;
			_area = new ControlBridgeToArea(_workArea, _form);


			_mtb = MenuAndToolbar.MenuAndToolbar.AttachMenuAndToolBarToForm(_form);
			_form.SizeChanged += new EventHandler(_form_SizeChanged);

		}

		private void _form_SizeChanged(object sender, EventArgs e)
		{

		}

		public static ApplicationForm CreateAndShowInTaskBar(string name)
		{
			ApplicationForm af = new ApplicationForm(name);
			af._form.ShowInTaskbar = true;

			return af;
		}   

		/// <summary>
		/// The enlargement runs only on the first activation; later activations return at the flag
		/// check.
		/// </summary>
		private void _form_Activated(object sender, EventArgs e)
		{
			if(_activated)
				return;
			ControlHelper.EnlargeToIncludeInnerControls(_workArea);

			_activated = true;
		}

		public void ShowDialog()
		{
			
			_form.ShowDialog();
		}

		public void Apply()
		{
			_area.Apply();
		}


		/// <summary>
		/// Clears both the work area and the menu and toolbar.
		/// </summary>
		public void Clear()
		{
			ClearWorkArea();
			
			_mtb.Clear();

		}

		public void Close()
		{
			_form.Close();
		}

		public void ClearWorkArea()
		{


			// Controls are disposed before Clear, because Controls.Clear removes them without
			// disposing them. A copy is walked, since each Dispose removes its control.
			foreach(Control control in new System.Collections.ArrayList(_workArea.Controls))
			{
				if(control!=null)
					control.Dispose();
			}
			
			_workArea.Controls.Clear();
			// A new bridge replaces the old one, so Area returns a different object after this
			// call; references taken earlier still point at the old bridge.
			_area = new ControlBridgeToArea(_workArea, _form);

		}

		public void Run()
		{
			Application.Run(_form);
		}

	}
}
