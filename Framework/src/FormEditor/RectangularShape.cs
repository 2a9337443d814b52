namespace Framework.FormEditor {
	using System.Drawing;
	using Framework.UI.Positioning;

	/// <summary>
	/// Summary description for RectangularShape.
	/// </summary>
	public interface RectangularShape : PositionalElement {
		PointF Location {get;set;}
		SizeF Size { get;set;}
	}
}
