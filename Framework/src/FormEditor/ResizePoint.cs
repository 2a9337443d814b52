namespace Framework.FormEditor {
	using System.Drawing;
	using Framework.UI;

	/// <summary>
	/// Summary description for ResizePoint.
	/// </summary>
	internal interface ResizePoint {
		void Paint(DrawingBoard g, RectangleF rect);
		bool DetermineUserListener(User user);
		void SetParent(ResizePointParent parent);
	}
}
