/*
 * Creates an image element from a file the user picks in an open dialog. It returns null when the
 * dialog is cancelled, or when loading fails, in which case the error is shown first.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Framework.UI;
using Framework.UI.WindowsForms;
using Panel=System.Windows.Forms.Panel;

#endregion


namespace Framework.FormEditor.DrawableElements.Elements{
    internal class ImageFactory : SimpleDrawableElementFactory{
        public SimpleDrawableElement CreateDrawableElement(){
            string fileName = Forms.OpenFileDialog("Please select an image file", "Jpg,Bmp,Lpeg", "Images");
            // Null from the dialog means no file was chosen.
            if (fileName == null)
                return null;

            System.Drawing.Image image;
            try{
                image = System.Drawing.Image.FromFile(fileName);
            } catch (System.Exception e){
                Msg.ShowError("Error while loading image: {0}", e);
                return null;
            }
            
            return new Image(image);
        }
        public override string ToString() {
            return MultiLengualSupport.Translate("Image");
        }
    }
}
