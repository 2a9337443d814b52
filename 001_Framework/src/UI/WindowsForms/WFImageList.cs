using System.Drawing;
using System.Windows.Forms;

namespace Framework.UI.WindowsForms
{
	/// <summary>
	/// Images are appended, never looked up, so each call grows the list even for an image already
	/// added.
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

		public int GetIndexOf(Image image)
		{			
			// The count before adding is the index the new image gets.
			int i = _imageList.Images.Count;
			_imageList.Images.Add(image);
			return i;
		}
	}
}
