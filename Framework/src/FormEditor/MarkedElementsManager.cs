/*
 * Reacts to mouse presses in blank canvas areas, paints the marking, and supplies listeners for
 * unmarked elements.
 */
namespace Framework.FormEditor {
	/// <summary>
	/// Summary description for MarkedElementsManager.
	/// </summary>
	public interface MarkedElementsManager {
		void MouseUpInBlankArea(User user);
		void MouseDownInBlankArea(User user);
		void Paint(DrawingBoard g);
		UserListener CreateUnmarkedElementUserListener(DrawableElement e);
	}
}
