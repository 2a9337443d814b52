using System.Drawing;
using System.Windows.Forms;

namespace Framework.UI.WindowsForms
{
	/// <summary>
	/// An image is added once; later calls find its index.
	/// </summary>
	public class WFImageList
	{
		public WFImageList()
		{
			_imageList = new ImageList();
		}

		public ImageList ImageList
		{
			get
			{
				return _imageList;
			}
		}
		private ImageList _imageList;
		private System.Collections.ArrayList _images = new System.Collections.ArrayList();

		public int GetIndexOf(Image image)
		{			
			int i = _images.IndexOf(image);
			if (i == -1)
			{
				i = _images.Add(image);
				_imageList.Images.Add(image);
			}
			return i;
		}
	}
}
