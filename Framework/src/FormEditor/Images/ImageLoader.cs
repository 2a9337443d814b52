/*
 * Loads images and icons from the resources bound to this type: images through ImageProvider with
 * the single private instance, icons straight from the resource manager by name.
 */
using System;
using System.Drawing;
using System.Resources;
using Framework.OldFramework.Windows.Forms;

namespace Framework.Images
{
	public class ImageLoader
	{
		static ResourceManager _resources = new ResourceManager(typeof(ImageLoader));
		static object _instance = new ImageLoader();

		private ImageLoader()
		{
		}

		public static void init(){}

		public static Image LoadImage(String imageName)
		{
			return ImageProvider.LoadImage(_instance, imageName);
		}

		public static Icon LoadIcon(String name)
		{
			return (Icon)(_resources.GetObject(name));
		}
		
	}
}
