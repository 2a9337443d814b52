/*
 * Holds printer page settings as six editable values: paper kind, orientation, and four margins
 * entered in millimetres. Display, visibility, enabling and change listeners are forwarded to all
 * six together. After any value changes, and after construction and deserialization, a
 * PageSettings is rebuilt from the printer defaults with these values. The printer settings and
 * the offered paper kinds are static, so every instance shares one printer. Apply hands the shared
 * printer and the rebuilt page settings to a PrintDocument.
 */
using Framework.UI;
namespace Framework.Variables {
	using System;
	using System.Collections;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using Framework.Serialization;
	using System.Runtime.Serialization;
	using Framework.Storage;
	/// <summary>
	/// Summary description for PageSettingsVar.
	/// </summary>
	public class PageSettingsVar : Variable,Serializable,VariableChangeNotifyer,Framework.Storage.Storable,DisplayableVariable {
		private ObjectVar _paperKind;
		private BoolVar _landscape;
		private IntVar _topMargin;
		private IntVar _leftMargin;
		private IntVar _rightMargin;
		private IntVar _bottomMargin;
		private static PrinterSettings.PaperSizeCollection _paperSizes;
		/// <summary>
		/// Starts as the default printer and is replaced only when SetPrinterSettings returns OK.
		/// </summary>
		private static PrinterSettings _printerSettings = new PrinterSettings();
		public PageSettingsVar(string label) {
			// The initial paper kind is the shared printer's default page size, chosen from the
			// cached paper kinds.
			_paperKind = ObjectVar.Create("Paper Size",_printerSettings.DefaultPageSettings.PaperSize.Kind,CreateOptions());
			_landscape = new BoolVar("Landscape",false);
			_topMargin = new IntVar("Top Margin", 25);
			_leftMargin = new IntVar("Left Margin", 19);
			_rightMargin = new IntVar("Right Margin", 19);
			_bottomMargin = new IntVar("Bottom Margin", 25);
			// A single listener on all six values rebuilds the page settings after any one edit.
			VariableChangeListener listener = new myVariableChangeListener(this);
			_paperKind.AddChangeListener(listener);
			_landscape.AddChangeListener(listener);
			_topMargin.AddChangeListener(listener);
			_rightMargin.AddChangeListener(listener);
			_leftMargin.AddChangeListener(listener);
			_bottomMargin.AddChangeListener(listener);
			GetPageSettings();
		}

		private static PrinterSettings.PaperSizeCollection GetPaperSizes() {
			_paperSizes = null;
			_paperSizes = _printerSettings.PaperSizes;
			return _paperSizes;
		}

		/// <summary>
		/// The list is built once and reused by all later instances, even after another printer is
		/// chosen, while GetPaperSize reads the current printer's sizes.
		/// </summary>
		private static ArrayList CreateOptions() {
			if (_optionalPaperSizes != null) {
				return _optionalPaperSizes;
			}
			_optionalPaperSizes = new ArrayList();
			foreach (PaperSize t in GetPaperSizes()) {
				_optionalPaperSizes.Add(t.Kind);
			}
			return _optionalPaperSizes;
		}
		private static ArrayList _optionalPaperSizes;

		/// <summary>
		/// Returns the current printer's paper size whose kind equals the stored kind. If none
		/// matches, for example after switching to a printer without that kind, it falls back to
		/// the printer's first size.
		/// </summary>
		private PaperSize GetPaperSize() {
			foreach (PaperSize t in GetPaperSizes()) {
				if (t.Kind == (PaperKind)_paperKind.Val) {
					return t;
				}
			}			
			return GetPaperSizes()[0];
		}

		/// <summary>
		/// Bounds and margins are in hundredths of an inch, and Bounds follows the landscape flag;
		/// multiplying by 0.254 gives millimetres. Example: a width of 850 minus left and right
		/// margins of 74 leaves 702, or about 178.3 mm.
		/// </summary>
		public System.Drawing.SizeF PrintableSizeInMilimeters {
			get {
				PageSettings pageSettings = GetPageSettings();
				System.Drawing.Rectangle bounds = pageSettings.Bounds;
				return new System.Drawing.SizeF(
					(bounds.Width - pageSettings.Margins.Left - pageSettings.Margins.Right)*0.254f,
					(pageSettings.Bounds.Height - pageSettings.Margins.Top - pageSettings.Margins.Bottom)*0.254f);
			}
		}


		public void Display(ControlFactory ui) {
			_paperKind.Display(ui);
			_landscape.Display(ui);
			_topMargin.Display(ui);
			_leftMargin.Display(ui);
			_rightMargin.Display(ui);
			_bottomMargin.Display(ui);
		}

		/// <summary>
		/// Static, so a printer chosen in the dialog applies to every instance; cancelling keeps
		/// the previous printer.
		/// </summary>
		public static void SetPrinterSettings() {
			PrintDialog pd = new PrintDialog();
			pd.PrinterSettings = _printerSettings;
			DialogResult dr = pd.ShowDialog();
			if (dr == DialogResult.OK) {
				_printerSettings = pd.PrinterSettings;
			}
		}
		
		public void Apply(PrintDocument printDoc) {
			printDoc.PrinterSettings = _printerSettings;
			PageSettings ps = GetPageSettings();
			printDoc.DefaultPageSettings = ps;
			printDoc.DefaultPageSettings.Margins = ps.Margins;
		}

		/// <summary>
		/// Starts from the printer's default page settings and overrides orientation, paper and
		/// margins. Margins are converted from millimetres to hundredths of an inch by dividing by
		/// 0.254 and truncating: the default 25 mm becomes 98, and 19 mm becomes 74.
		/// </summary>
		private PageSettings GetPageSettings() {
			PageSettings pageSettings = _printerSettings.DefaultPageSettings;
			pageSettings.Landscape = _landscape.Val;
			pageSettings.PaperSize = GetPaperSize();
			pageSettings.Margins = new Margins(
				(int)(_leftMargin.Val/.254),
				(int)(_rightMargin.Val/.254), 
				(int)(_topMargin.Val/.254), 
				(int)(_bottomMargin.Val/.254));
			return pageSettings;
		}

		/// <summary>
		/// Uses fixed keys rather than the name parameter, so these keys must match the ones read
		/// in DeSerialize.
		/// </summary>
		public void Serialize(SerializationInfo info, string name) {
			_landscape.Serialize(info, "landscape");
			_paperKind.Serialize(info, "pageSize");
			_bottomMargin.Serialize(info, "bottomMargin");
			_rightMargin.Serialize(info, "rightMargin");
			_leftMargin.Serialize(info, "leftMargin");
			_topMargin.Serialize(info, "topMargin");
		}

		public void DeSerialize(SerializationInfo info, string name) {
			_paperKind.DeSerialize(info, "pageSize");
			_landscape.DeSerialize(info, "landscape");
			// Exceptions here are swallowed, and margins are read top, left, right, bottom. A
			// margin whose read fails keeps its current value, and so do all margins after it.
			try {
				_topMargin.DeSerialize(info, "topMargin");
				_leftMargin.DeSerialize(info, "leftMargin");
				_rightMargin.DeSerialize(info, "rightMargin");
				_bottomMargin.DeSerialize(info, "bottomMargin");
			} catch {}
			GetPageSettings();
		}

		public void SaveTo(Saver saver, string name) {
			throw new Exception("The method or operation is not implemented.");
		}

		public void LoadFrom(Loader loader, string name) {
			throw new Exception("The method or operation is not implemented.");
		}

		public void SetLabel(string label, params object[] formatParams){
		}

		public bool Visible { set {
			_landscape.Visible = value;
			_paperKind.Visible = value;
			_topMargin.Visible = value;
			_leftMargin.Visible = value;
			_rightMargin.Visible = value;
			_bottomMargin.Visible = value;
		}}
		public bool Enabled { set {
			_landscape.Enabled = value;
			_paperKind.Enabled = value;
			_topMargin.Enabled = value;
			_leftMargin.Enabled = value;
			_rightMargin.Enabled = value;
			_bottomMargin.Enabled = value;
		}}
		/// <summary>
		/// The listener is attached to each of the six values, so one edit to any value calls it
		/// once.
		/// </summary>
		public void AddChangeListener(VariableChangeListener listener) {
			_landscape.AddChangeListener(listener);
			_paperKind.AddChangeListener(listener);
			_topMargin.AddChangeListener(listener);
			_rightMargin.AddChangeListener(listener);
			_leftMargin.AddChangeListener(listener);
			_bottomMargin.AddChangeListener(listener);
		}

		public void RemoveChangeListener(VariableChangeListener listener) {
			_landscape.RemoveChangeListener(listener);
			_paperKind.RemoveChangeListener(listener);
			_topMargin.RemoveChangeListener(listener);
			_rightMargin.RemoveChangeListener(listener);
			_leftMargin.RemoveChangeListener(listener);
			_bottomMargin.RemoveChangeListener(listener);
		}

		public bool ReadOnly {
			set { throw new Framework.Exception("The method or operation is not implemented."); }
		}

		private class myVariableChangeListener : VariableChangeListener {
			private PageSettingsVar _parent;
			public myVariableChangeListener(PageSettingsVar parent) {
				_parent = parent;
			}
			public void ValueChanged() {
				_parent.GetPageSettings();
			}
		}
	}
}
