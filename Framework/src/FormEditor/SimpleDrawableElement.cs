/*
 * Declares content that paints into a given rectangle, reports changes to listeners, shows its
 * properties, reports a preferred size through a helper, and says whether it can resize.
 */
namespace Framework.FormEditor {
	using System.Drawing;
	using Framework.UI;

	/// <summary>
	/// Summary description for SimpleDrawableElement.
	/// </summary>
	public interface SimpleDrawableElement {
		void Paint(DrawingBoard g, RectangleF rect);
		void AddChangeListener(DrawableElementChangeListener listener);
		void RemoveChangeListener(DrawableElementChangeListener listener);
		void ShowProperties(Area area);
		SizeF GetPreferredSize(SizeCalcualtorHelper helper);
		bool CanResize{get;}
	}
}
