/*
 * Wraps a System.Drawing image as a drawable element that paints into whatever rectangle the
 * caller passes. Its preferred size is the bitmap's pixel size converted to canvas units.
 * Serialization stores only the image under a single key, so change listeners registered before
 * saving are not restored after loading.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Framework.UI;
using Framework.UI.WindowsForms;
using Panel=System.Windows.Forms.Panel;

#endregion


namespace Framework.FormEditor.DrawableElements.Elements{
    [Serializable]
    internal class Image : SimpleDrawableElement, ISerializable{
        System.Drawing.Image _image;

        /// <summary>
        /// Holds listeners added through AddChangeListener; not serialized.
        /// </summary>
        ArrayList _changeListeners = new ArrayList();

        public Image(System.Drawing.Image image){
            _image = image;
        }

        public Image(SerializationInfo info, StreamingContext context){
            // Key must match "image" used in GetObjectData.
            _image = (System.Drawing.Image) info.GetValue("image", typeof (System.Drawing.Image));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context){
            info.AddValue("image", _image);
        }

        public void Paint(DrawingBoard g, RectangleF rect){
            g.DrawImage(_image, rect);
        }

        public override string ToString(){
            return MultiLengualSupport.Translate("Image");
        }


        public void AddChangeListener(DrawableElementChangeListener listener){
            _changeListeners.Add(listener);
        }

        public void RemoveChangeListener(DrawableElementChangeListener listener){
            _changeListeners.Remove(listener);
        }

        /// <summary>
        /// Adds nothing to the area, so the property panel lists no editable values for an image.
        /// </summary>
        public void ShowProperties(Area area){}

        /// <summary>
        /// Preferred size is the bitmap's pixel size converted into canvas units by the helper.
        /// </summary>
        public SizeF GetPreferredSize(SizeCalcualtorHelper helper){
            return helper.ConvertSizeToCanvasSizes(new SizeF(_image.Size.Width, _image.Size.Height));
        }

        public bool CanResize{
            // Lets callers paint the image into rectangles of any size, not only its preferred
            // size.
            get { return true;}
        }
    }
}
