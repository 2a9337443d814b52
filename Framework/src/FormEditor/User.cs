/*
 * Declares both sides of mouse interaction. A UserListener receives move, press, release and
 * cancel events. A User exposes the pointer position, movement and selection flags, cursor shape
 * changes, and the listener that currently receives input.
 */
namespace Framework.FormEditor {
	using System.Drawing;
	
	public interface UserListener {
		void MouseMoved(User user);
		void MouseDown(User user);
		void MouseUp(User user);
		void UserCanceled(User user);
	}

	/// <summary>
	/// Summary description for User.
	/// </summary>
	public interface User  {
		void CursorResizeLeftRight();
		void CursorResizeTopBottom();
		void CursorResizeTopLefBottomRight();
		void CursorResizeBottmLeftTopRight();
		void CursorMove();
		bool SingleAxelMovement{get;}
		bool SnapToGrid { get; }
		bool MultipleObjectSelect { get;}

		void SetListener(UserListener listener);
		void ReleaseListener();
		PointF Position {	get;	}

	}
}
