/*
 * Wraps a single object for WinForms drag and drop, with formats given as .NET type names. Every
 * GetData overload returns the wrapped object itself when the requested format matches and null
 * otherwise, and the autoConvert flags are ignored.
 */
using System;
using System.Windows.Forms;

namespace Framework.UI.WindowsForms
{
	internal class DragAndDropDataObject : IDataObject
	{
		private object _data;

		public DragAndDropDataObject( object data )
		{
			this._data = data;
		}

		#region IDataObject Members

		public object GetData(Type format)
		{
			if (this.GetDataPresent( format ))
				return _data;
			return null;
		}

		public object GetData(string format)
		{
			if (this.GetDataPresent( format ))
				return this._data;
			return null;
		}

		public object GetData(string format, bool autoConvert)
		{
			return this.GetData(format);
		}

		public bool GetDataPresent(Type format)
		{
			if (format == null)
				return false;
			// Matches the object's own type, any base type or any implemented interface, since
			// IsInstanceOfType is used.
			return format.IsInstanceOfType( this._data );
		}

		/// <summary>
		/// String formats match the runtime type's name as given by ToString, System.Object, or the
		/// full name of an implemented interface; names of intermediate base classes do not match
		/// here.
		/// </summary>
		public bool GetDataPresent(string format)
		{
			if (this._data.GetType().ToString() == format)
				return true;

			if (format == typeof(object).FullName)
				return true;

			foreach (Type t in this._data.GetType().GetInterfaces() )
			{
				if (t.FullName == format )
					return true;
			}
			return false;
		}

		public bool GetDataPresent(string format, bool autoConvert)
		{
			return this.GetDataPresent( format );
		}

		public string[] GetFormats()
		{
			// Lists implemented interface names only, not the concrete type's name.
			object[] arr = this._data.GetType().GetInterfaces();
			string[] retVal = new string[arr.Length];
			for (int i = 0 ; i < arr.Length ; i++ )
			{
				retVal[i] = arr[i].ToString();
			}
			return retVal;
		}

		public string[] GetFormats(bool autoConvert)
		{
			return this.GetFormats();
		}

		public void SetData(object data)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void SetData(Type format, object data)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void SetData(string format, object data)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void SetData(string format, bool autoConvert, object data)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
	}
}
