/*
 * Static helpers for the framework's WinForms windows. They build OK and OK/Cancel dialogs around
 * WFFormWithResultButtons, apply the shared icon, font and help file to forms, save and restore
 * form positions in per-user files, and wrap common file dialogs. Icon, help file and font are
 * static settings, so each form picks up whatever was set before it was decorated.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Framework.IO;
using Framework.Variables;


namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
	using Form=System.Windows.Forms.Form;
	public class Forms	
	{
		#region Nested Classes

		private class ShowHelp : Command
		{
			#region Methods

			public void Run()
			{
				// A fresh control serves only as the parent for the help window; the file comes
				// from SetHelpChmFile.
				Help.ShowHelp( new Control() , _helpFileName );
			}
			#endregion

		}
		private class myForm : Form
		{
		}

		/// <summary>
		/// An OK-only dialog built on the OK/Cancel wrapper, with both the cancel and accept roles
		/// given the translated OK text.
		/// </summary>
		private class OkFormClass : DialogOkForm, Area , ImageableItem
		{
			private OKCancelFormClass _form;
			private bool _itemsWereAdded;

			public OkFormClass( string formName , object[] formatParams)
			{
				this._form= new OKCancelFormClass( formName ,formatParams, false);
			}

			#region Methods
			public void ShowDialog()
			{
				// A form to which nothing was added is never shown, so ShowDialog on an empty OK
				// form silently does nothing.
				if (!this._itemsWereAdded)
					return;

				this._form.ShowDialog();
			}

			public void Add( params DisplayableVariable[] vars )
			{
				this._itemsWereAdded = true;
				this._form.Add( vars );
			}

			public void SetImage(Image i)
			{
				this._form.SetImage( i );
			}
			#endregion

		}
		private class OKCancelFormClass : DialogOkCancelForm, Area, ImageableItem
		{
			private WFFormWithResultButtons _form;
			private string _okButton;
			private string _cancelButton;

			public OKCancelFormClass( string formName , object[] formatParams, bool addCancelButton)
			{
				this._okButton = MultiLengualSupport.Translate("OK");
				this._cancelButton = MultiLengualSupport.Translate("Cancel");
				this._form = WFFormWithResultButtons.GetFormWithResultButtons( formName , formatParams);
				if (addCancelButton )
					this._form.SetCancelButton( this._cancelButton );
				else
					this._form.SetCancelButton( this._okButton );
				this._form.SetAcceptButton( this._okButton );
			}		
	
			#region Methods

			public bool ShowDialog()
			{
				showCommand c = new showCommand(this);
				// The display runs as a command registered with the undo provider under the form's
				// name.
				UndoClass.UndoProvider.RegisterCommandThatAllConsequncesWillBeUndoable( c , _form.Name );
				// Result stays at its default of false unless Run has set it by the time
				// registration returns.
				return c.Result;
			}

			public void Add( params DisplayableVariable[] vars )
			{
				this._form.Add( vars );
			}

			public void SetImage(Image i)
			{
				this._form.SetImage( i );
			}

			private class showCommand : Command
			{
				public bool Result;
				private OKCancelFormClass _parent;

				public showCommand(OKCancelFormClass parent)
				{
					this._parent = parent;
				}
				public void Run()
				{
					// The form's result is compared with the translated OK text; any other result,
					// including the cancel text, leads to UndoAll and a false result.
					if (this._parent._okButton.Equals( this._parent._form.ShowDialog() ))
					{
						this.Result = true;
						return;
					}
					UndoClass.UndoManager.UndoAll();
					this.Result= false;
				}
			}
			#endregion

		}

		/// <summary>
		/// Holds the form and its name so the Closing handler knows which file to write.
		/// </summary>
		private class BindFormLocationToFile
		{
			private Form _form;
			private string _name;
			public BindFormLocationToFile(Form form, string uniqueName)
			{
				this._form = form;
				this._name = uniqueName;
			}
			public void f_Closing(object sender, CancelEventArgs e)
			{
				Forms.StoreFormLocation( this._form , this._name );
			}

		}
		#endregion

		private static string _helpFileName = string.Empty;
		private static Icon _applicationIcon ;
		private static Font _font = new Font("Tahoma", 8);

		private Forms()
		{

		}

		#region Methods

		public static void SetApplicationIcon(Icon icon)
		{
			Forms._applicationIcon = icon;
		}

		public static void SetHelpChmFile( string helpFileName )
		{
			_helpFileName = helpFileName;
		}

		public static DisplayableVariable GetHelpDisplayableVariable()
		{
			ActionVariable retVal = new ActionVariable( "Help" , new ShowHelp()  ); 
			// Showing help is kept out of the undo history.
			retVal.DisableUndoMechanizm();
			return retVal;
		}	

		public static DialogOkForm GetOkForm( string formName , object[] formatParams , params DisplayableVariable[] items)
		{
			DialogOkForm retVal = new OkFormClass( formName , formatParams);
			if (items.Length > 0)
				retVal.Add(items);

			return retVal ;
		}
		public static DialogOkForm GetOkForm( string formName , params DisplayableVariable[] items)
		{
			return GetOkForm( formName , null , items );
		}

		public static DialogOkCancelForm GetOkCancelForm( string formName , params DisplayableVariable[] items)
		{
			return GetOkCancelForm( formName , null , items );
		}

		public static DialogOkCancelForm GetOkCancelForm( string formName ,  object[] formatParams , params DisplayableVariable[] items)
		{
			OKCancelFormClass retVal = new OKCancelFormClass( formName ,  formatParams, true);
			if (items.Length > 0 )
				retVal.Add(items );
			return retVal ;
		}



		public static FriendlyForm GetWizardForm( string formName , params object[] formatParams)
		{
			return WFFormWithResultButtons.GetWizardForm( formName , formatParams );
		}

		public static ToolForm CreateToolForm(string formName)
		{
			return new ToolForm(formName);
		}

		public static void DecorateForm( Form form )
		{
			form.Icon = _applicationIcon;
			form.Font = _font;
			// Help is attached only when a help file was set, enabling F1 help for the form.
			if (_helpFileName != string.Empty )
			{
				HelpProvider helpProdiver = new HelpProvider();
				helpProdiver.HelpNamespace = _helpFileName;
				helpProdiver.SetShowHelp( form , true);
			}
		}

		public static void SetFormAsNonResizable(Form f)
		{
			f.FormBorderStyle = FormBorderStyle.FixedSingle;
			f.MaximizeBox = false;
			f.MinimizeBox = false;
		}

		public static Form CreateNewForm(string name)
		{
			Form retVal = new myForm();
			retVal.Text = name;
			Forms.DecorateForm( retVal );
			return retVal;
		}

		public static void StoreFormLocation( Form form , string name )
		{
			string s = Forms.GetFormFileName( name );

			using (StreamWriter writer = new StreamWriter( s , false ) )
			{
				// Writes "x,y" with invariant digits, for example 120,-8, overwriting any earlier
				// file.
				writer.Write( form.Location.X.ToString( CultureInfo.InvariantCulture ) + "," + form.Location.Y.ToString( CultureInfo.InvariantCulture ) );
			}

		}

		public static void SetFormAsLocationStorable(Form f , string uniqueName )
		{
			// Restores the position first, then saves it again on every close.
			Forms.LoadFormLocation( f , uniqueName );
			f.Closing += new CancelEventHandler( ( new BindFormLocationToFile(f, uniqueName)).f_Closing );
		}

		
		private static string GetFormFileName( string name )
		{
			// The name goes through FixFileName and the file lands in the per-user application
			// data folder, so each unique name maps to its own file.
			return System.Windows.Forms.Application.UserAppDataPath + "\\" + Framework.IO.Path.FixFileName( name );
		}

		public static void LoadFormLocation(Form form , string name )
		{
			if (!File.Exists( Forms.GetFormFileName( name ) ))
				return;

			// Read or parse errors are swallowed, so a broken file never stops the form from
			// opening.
			try
			{
				string[] parts;
				using (StreamReader reader = new StreamReader( GetFormFileName( name ) ) )
				{
					parts = reader.ReadToEnd().Split( ',' );
				}

				int x;
				int y;
				// Anything other than exactly two integers is ignored: "120,45" gives (120, 45),
				// while "120" or "a,b" leaves the form where it is.
				if (parts.Length != 2 ||
					!int.TryParse( parts[0] , NumberStyles.Integer , CultureInfo.InvariantCulture , out x ) ||
					!int.TryParse( parts[1] , NumberStyles.Integer , CultureInfo.InvariantCulture , out y ))
					return;

				form.Location = new Point( x , y );

				// A manual start position keeps the restored location from being overridden when
				// the form is shown.
				form.StartPosition = FormStartPosition.Manual;
			} 
			catch
			{
			}
		}

		public static string SaveFileDialog(string title , string fileExtension, string fileDescription)
		{
			SaveFileDialog sd = new SaveFileDialog();
			sd.Title = title;
			sd.Filter = fileDescription + "|*." + fileExtension;
			// Cancelling returns an empty string, while OpenFileDialog returns null.
			if (sd.ShowDialog() != DialogResult.OK)
				return string.Empty;
			string fileName = sd.FileName;
			// Adds the extension when it is missing: "report" with "csv" becomes "report.csv".
			if (!fileName.EndsWith(fileExtension ) )
				fileName += "." + fileExtension;
			return fileName;
		}

		public static string OpenFileDialog(string title , string fileExtension, string fileDescription)
		{
			OpenFileDialog od = new OpenFileDialog();
			od.Title = title;
			od.Filter = fileDescription + "|";
			// Extensions are joined with semicolons after the single bar: "Images" with "png,jpg"
			// yields "Images|*.png;*.jpg". The first extension gets no separator because the
			// filter still ends with the bar.
			foreach (string s in fileExtension.Split(',') )
			{
				if (! od.Filter.EndsWith("|" ) )
					od.Filter += ";";
				od.Filter += "*." + s;
			}

			if (od.ShowDialog() != DialogResult.OK)
				return null;
			return od.FileName;

		}

		public static Command CreateCommandWithProgressIndicator(Command command, string name, params DisplayableVariable[] items )
		{
			return new ProgressIndicatorClass( command, name , items);
		} 
		public static Command CreateCommandWithProgressIndicator(CommandDelegate command, string name, params DisplayableVariable[] items )
		{
			// A delegate is first wrapped as a Command, so both overloads share one progress
			// wrapper.
			return CreateCommandWithProgressIndicator( CommandClass.BridgeForDelegate( command ) , name , items );
		} 
		#endregion
	}
}
