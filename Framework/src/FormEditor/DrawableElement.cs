/*
 * Declares an element placed on a canvas. It paints itself, answers hit and intersection tests,
 * and resizes either directly or through a simulated move that is later cancelled or committed. It
 * reports changes and deletion to DrawableElementChangeListener instances and can produce a
 * duplicate of itself.
 */
namespace Framework.FormEditor {
	using System.Drawing;
	using Framework.UI.Positioning;
	using Framework.UI;
	using Framework.Variables;
	
	/// <summary>
	/// Summary description for DrawableElement.
	/// </summary>
	public interface DrawableElement : MarkedElement, ResizablePositionElement, PositionalElement {
		void Paint(DrawingBoard g, bool includeMarkingInformation);
		bool DetermineUserListener(User user);
		void MoveAndResize(float xDelta, float yDelta, float wDelta, float hDelta);
		void SimulateMoveAndResize(ResizeCommand c);
		void CancelSimulation();
		void CommitSimulation();
		void FixResizeCommand(ResizeCommand c);
		void AddChangeListener(DrawableElementChangeListener listener);
		void RemoveChangeListener(DrawableElementChangeListener listener);
		void ShowProperties(Area area);
		SizeF PreferedSize{get;}
		bool IntersectsWith(RectangleF rect);
		bool Contains(SimpleDrawableElement e);
		DrawableElement Duplicate();
	}

	public interface DrawableElementChangeListener {
		void ElementChanged();
		void ElementDeleted();
	}
}
