/*
 * Wraps one element factory so it can be carried through Windows Forms drag and drop as an
 * IDataObject. Every GetData and GetDataPresent overload ends in one of the two GetDataPresent
 * checks, so the Type and string forms accept the same request. The string form is the name
 * produced by typeof(...).ToString(), which is also the one entry GetFormats reports. The only
 * state is the factory reference set at construction.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion

#region Using Directives

using System.Drawing.Printing;
using Framework.UI;
using Framework.UI.WindowsForms;
#endregion
namespace Framework.FormEditor {
    /// <summary>
    /// Read-only drag/drop payload holding one element factory; the only format offered is the
    /// factory type's full name, and every SetData overload throws.
    /// </summary>
    class DataObjectForSimpleDrawableElement : IDataObject {
        /// <summary>
        /// The single payload, set by either constructor and never replaced, since every SetData
        /// overload throws.
        /// </summary>
        SimpleDrawableElementFactory _factory;
        public DataObjectForSimpleDrawableElement(SimpleDrawableElementFactory factory) {
            _factory = factory;
        }

        #region IDataObject Members

        /// <summary>
        /// Casts without a check, so a non-factory argument throws InvalidCastException here rather
        /// than when the data is read.
        /// </summary>
        public DataObjectForSimpleDrawableElement(object factory) {
            _factory = (SimpleDrawableElementFactory)factory;
        }
        /// <summary>
        /// Returns the factory only when asked for its exact type; anything else yields null.
        /// </summary>
        public object GetData(Type format) {
            if (GetDataPresent(format))
                return _factory;
            else
                return null;
        }

        public object GetData(string format) {
           if (GetDataPresent(format))
                return _factory;
            else
                return null;
        }

        /// <summary>
        /// autoConvert is ignored since no other formats exist.
        /// </summary>
        public object GetData(string format, bool autoConvert) {
            return GetData(format);
        }

        public bool GetDataPresent(Type format) {
            // Exact type equality, so asking with a concrete factory class instead of the
            // interface type returns false.
            return format == typeof(SimpleDrawableElementFactory);
        }

        public bool GetDataPresent(string format) {
            // Ordinal, case-sensitive string comparison against the same name GetFormats returns.
            return format == typeof(SimpleDrawableElementFactory).ToString();
        }

        public bool GetDataPresent(string format, bool autoConvert) {
            return GetDataPresent(format);
        }

        public string[] GetFormats() {
            return new string[]{ typeof(SimpleDrawableElementFactory).ToString()} ;
        }

        public string[] GetFormats(bool autoConvert) {
            return GetFormats();
        }

        public void SetData(object data) {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SetData(Type format, object data) {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SetData(string format, object data) {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SetData(string format, bool autoConvert, object data) {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
