using System;
using System.Data;
using System.Xml;

namespace Framework
{
	/// <summary>
	/// * Create text file called LanguageSupport.xml in staging directory
	///		With the structure of this class
	/// * The class reades the file and following that, translate all strings
	///		used by the RailGang application to there local language
	/// 
	/// * Missing terms are appended to the file, for future translation
	/// </summary>
	public class MultiLengualSupport
	{
		const string _datasetName = "MultiLengualSupport";
		const string _tableName = "ValueToTranslate";
		const string _translationColumn = "Translation";

		static System.Data.DataSet _ds ;
		/// <summary>
		/// Table of terms. The column Value is the primary key, holding the original text, and the
		/// column Translation holds the translated text.
		/// </summary>
		static DataTable _dt { get { return _ds.Tables[_tableName];}}

		/// <summary>
		/// False when the file exists but could not be read, so that saving does not overwrite the
		/// translations stored in it.
		/// </summary>
		static bool _canSave = true;

		/// <summary>
		/// normal term, we assume the file will be saved from the code
		/// </summary>
		static string _fileName {get { return  System.Windows.Forms.Application.StartupPath + "\\LanguageSupport.xml" ; } }

		static MultiLengualSupport()
		{
			_ds = new DataSet(_datasetName);
			DataTable dt = _ds.Tables.Add(_tableName);

			dt.PrimaryKey = new DataColumn[]{dt.Columns.Add("Value")};
			dt.Columns.Add(_translationColumn);
			

			// A missing or unreadable file is ignored, and the table starts empty; an unreadable
			// one is also never written.
			try
			{
				using (XmlTextReader reader = new XmlTextReader(_fileName))
				{
					reader.XmlResolver = null;
					_ds.ReadXml(reader);
				}
			}
			catch (System.Exception)
			{
				_canSave = !System.IO.File.Exists(_fileName);
			}	
		}

		public static string Translate(string s)
		{
			DataRow dr = _dt.Rows.Find(s);
			if (dr != null)
			{
				string tr = (string)dr[_translationColumn,DataRowVersion.Current];

				// An empty translation means the term is not yet translated, so the original text
				// is returned.
				if (tr != "")
					return tr;
				else
					return s;
			}
			else
			{
				// An unknown term is added with an empty translation, and the whole file is
				// rewritten at once, so that it can be translated later. A file that could not be
				// read is left as it is.
				_dt.Rows.Add(new object[]{s,""});

				SaveNewTerms();
				return s;
			}
		}

		public static string TranslateFormat(string f, params object[] p)
		{
			// With no format, the first argument is returned as text. For example,
			// TranslateFormat("", 5) gives "5".
			if ((f == null) || (f == ""))
				if ((p == null) || (p.Length == 0))
					return "";
				else
					return string.Format("{0}",p);

			if (p == null)
				return Translate(f);
		
			return string.Format(Translate(f),p);
		}

		public static void SaveNewTerms()
		{
			if (_canSave)
				_ds.WriteXml(_fileName);
		}

		public interface TranslationProvider
		{
			string TranslateFormat(string f, params object[] p);
		}

		public class TranslationProviderDefaultClass : TranslationProvider
		{
			#region TranslationProvider Members

			public string TranslateFormat(string f, params object[] p)
			{
				return MultiLengualSupport.TranslateFormat(f,p);
			}

			#endregion
		}

		/// <summary>
		/// Binds the grid to the term table so that translations can be edited. Adding rows through
		/// the grid is turned off.
		/// </summary>
		public static void DisplayToDataGrid(System.Windows.Forms.DataGrid dg)
		{
			DataView dv = _dt.DefaultView;
			dv.AllowNew = false;
			dg.DataSource = dv;
		}
	}
}
