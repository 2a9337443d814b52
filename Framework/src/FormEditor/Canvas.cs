/*
 * Declares a drawing surface that paints its elements, places simple elements as rectangular
 * shapes or lines, notifies change listeners, and holds a marking manager. It can be cut into a
 * partial canvas between two vertical offsets. Through its base interfaces it also takes user
 * input and supplies size calculation.
 */
namespace Framework.FormEditor {
	using System.Drawing;
	using Framework.UI;
	using Framework.Variables;
	/// <summary>
	/// Summary description for Canvas.
	/// </summary>
	public interface Canvas : UserListener, SizeCalculatorProvider {
		void Paint(DrawingBoard g, bool includeMarkingInformation);
		void AddCanvasChangeListener(CanvasChangeListener listener);
		void RemoveCanvasChangeListener(CanvasChangeListener listener);

		RectangularShape Add(SimpleDrawableElement element, PointF location);
		RectangularShape Add(SimpleDrawableElement element);
		Line AddLine(PointF location);
		
		void Remove(DrawableElement element);
		SizeF SizeF {get;set;}
		float Width{get;set;}
		void ShowProperties(Area area);
		void SetSizeCalcualtorProvider(SizeCalculatorProvider parent);
		void ClearAllElements();
		bool RightToLeft { get;set;}
		RectangularShape Find(SimpleDrawableElement element);

		Canvas CreatePartialCanvas(float fromYOffset, float toYOffset);
		void OffSetAllItems(PointF point);

		void SetMarkManager(MarkedElementsManager manager);
		void RemoveMarkManager(MarkedElementsManager manager);
		
		void Refresh();

		void FindElementsIn(RectangleF rect, DrawableElementCommand andCallThis);
	}

	public interface CanvasChangeListener {
		void DrawingChanged();
	}
}
