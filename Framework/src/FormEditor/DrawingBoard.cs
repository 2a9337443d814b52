/*
 * Declares the drawing surface that canvases and elements paint onto. Selection borders, resize
 * points and provisional (simulated) shapes each have their own calls, separate from plain text,
 * line, rectangle and image drawing.
 */
namespace Framework.FormEditor {
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for DrawingBoard.
	/// </summary>
	public interface DrawingBoard {
		void DrawSelectRectangle(RectangleF rect);
		void DrawSelectedElementBorder(RectangleF rect);
		void DrawSelectedLineBorder(PointF a, PointF b);
		void DrawResizePoint(RectangleF rect);
		void DrawSimulatedRectangle(RectangleF rect);
		void DrawSimulatedLine(PointF a, PointF b);
		/// <summary>
		/// This overload and the two-point DrawLine take no font or colour, so the implementation
		/// chooses them.
		/// </summary>
		void DrawString(string text, RectangleF rect);
		void DrawString(string s, Font font, Color color, RectangleF layoutRectangle, StringFormat format);
		/// <summary>
		/// Draws page numbering; pageNumFormat is the format text for the page number.
		/// </summary>
		void DrawPageInfo(string pageNumFormat, Font font, Color color, RectangleF layoutRectangle, StringFormat format);
		void DrawLine(PointF a, PointF b);
		void DrawLine(PointF a, PointF b, Color c, float width);
		void DrawRectangle(Color color, RectangleF rect, float lineWidth);
		void FillRectangle(Color c, RectangleF rect);
		void DrawImage(Image image, RectangleF rect);
	}
}
