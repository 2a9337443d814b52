/*
 * A resize handle for a marked element: each nested subclass places itself on a corner or edge of
 * the rectangle passed to Paint, picks a matching cursor, and turns mouse movement into position
 * and size deltas for its parent's SimulateMoveAndResize. Hovering over the painted square
 * installs WaitForResizeToStart, and a press there records the pointer origin and hands the user
 * to the handle itself. While the handle holds the user, each move sends deltas measured from that
 * origin; mouse up commits the parent's simulation and cancel drops it, and both release the user.
 * Hit-testing uses the square from the last Paint, so a handle must be painted before it can be
 * grabbed.
 */
#region Using Directives

using System;
using System.Drawing;

#endregion


namespace Framework.FormEditor {
    public abstract class AResizePoint : AUserListener, ResizePoint {
        /// <summary>
        /// Side length of the square handle.
        /// </summary>
        const float _pointHeight = 2.0f;
        const float _pointWidth = 2.0f;
        /// <summary>
        /// Pointer position at the press. Every delta is measured from it, so each move states the
        /// total change since the press, not since the last move.
        /// </summary>
        float _mouseOriginalX;
        float _mouseOriginalY;
        ResizePointParent _parent;
        /// <summary>
        /// Set only in DrawResizePoint; until then it is empty and no point falls inside it.
        /// </summary>
        RectangleF _rect = new RectangleF();
        PointF _location = new PointF();
        public abstract void Paint(DrawingBoard g, RectangleF rect);

        public abstract void MouseMoved(PointF newPosition);

        protected abstract void SetCursor(User user);

        public void SetParent(ResizePointParent parent) {
            _parent = parent;
        }

        /// <summary>
        /// The offset nudges the square by a tenth of its value before centering. Example: TopLeft
        /// at (10,10) with offsets of -2 gives a square at (8.8,8.8) of size 2, while zero offsets
        /// center it on the point at (x-1,y-1).
        /// </summary>
        private void DrawResizePoint(DrawingBoard g, float x, float y, float xOffSet, float yOffSet) {
            _location = new PointF(x, y);
            _rect = new RectangleF(x + xOffSet / 10.0f - 1f, y + yOffSet / 10.0f - 1.0f, _pointWidth, _pointHeight);
            g.DrawResizePoint(_rect);
        }

        /// <summary>
        /// Claims the user only when the pointer is over this handle, and then waits for a press
        /// rather than resizing at once.
        /// </summary>
        public bool DetermineUserListener(User user) {
            if (!_rect.Contains(user.Position))
                return false;

            user.SetListener(new WaitForResizeToStart(this));
            SetCursor(user);
            return true;
        }

        class WaitForResizeToStart : AUserListener {
            AResizePoint _parent;

            public WaitForResizeToStart(AResizePoint parent) {
                _parent = parent;
            }

            public override void MouseDown(User user) {
                _parent._mouseOriginalX = user.Position.X;
                _parent._mouseOriginalY = user.Position.Y;
                user.SetListener(_parent);
            }

            /// <summary>
            /// Leaving the handle before pressing gives the user back.
            /// </summary>
            public override void MouseMoved(User user) {
                if (!_parent._rect.Contains(user.Position))
                    user.ReleaseListener();
            }
        }


        /// <summary>
        /// Reached only after WaitForResizeToStart has handed the user to this handle.
        /// </summary>
        public override void MouseUp(User user) {
            _parent.CommitSimulation();
            user.ReleaseListener();
        }

        public override void MouseMoved(User user) {
            MouseMoved(user.Position);
        }

        /// <summary>
        /// Discards the preview instead of committing it.
        /// </summary>
        public override void UserCanceled(User user) {
            _parent.CancelSimulation();
            user.ReleaseListener();
        }
        public class TopLeft : AResizePoint {
            public override void Paint(DrawingBoard g, RectangleF rect) {
                DrawResizePoint(g, rect.X, rect.Y, -2.0f, -2.0f);
            }

            protected override void SetCursor(User designer) {
                designer.CursorResizeTopLefBottomRight();
            }

            public override void MouseMoved(PointF Position) {
                // Position follows the pointer and size moves by the opposite amount, so the
                // opposite corner stays fixed. Example: origin (100,100) moved to (90,95) sends
                // (-10,-5,10,5); for ALine, A moves by (-10,-5) and B by (0,0).
                _parent.SimulateMoveAndResize(Position.X - _mouseOriginalX, Position.Y - _mouseOriginalY, -Position.X + _mouseOriginalX, -Position.Y + _mouseOriginalY);
            }
        }

        public class Top : AResizePoint {
            public override void Paint(DrawingBoard g, RectangleF rect) {
                DrawResizePoint(g, rect.X + rect.Width / 2.0f, rect.Y, 0.0f, -2.0f);
            }

            protected override void SetCursor(User designer) {
                designer.CursorResizeTopBottom();
            }

            public override void MouseMoved(PointF Position) {
                // Only the top edge moves: the vertical shift is taken back out of the height.
                _parent.SimulateMoveAndResize(0.0f, Position.Y - _mouseOriginalY, 0.0f, -Position.Y + _mouseOriginalY);
            }
        }

        public class TopRight : AResizePoint {
            public override void Paint(DrawingBoard g, RectangleF rect) {
                DrawResizePoint(g, rect.X + rect.Width, rect.Y, 0.0f, -2.0f);
            }

            protected override void SetCursor(User designer) {
                designer.CursorResizeBottmLeftTopRight();
            }

            public override void MouseMoved(PointF Position) {
                // The top edge moves and the width grows with X, while the height shrinks by the
                // vertical shift.
                _parent.SimulateMoveAndResize(0.0f, Position.Y - _mouseOriginalY, Position.X - _mouseOriginalX, -Position.Y + _mouseOriginalY);
            }
        }

        public class Left : AResizePoint {
            public override void Paint(DrawingBoard g, RectangleF rect) {
                DrawResizePoint(g, rect.X, rect.Y + rect.Height / 2.0f, -2.0f, 0.0f);
            }

            protected override void SetCursor(User designer) {
                designer.CursorResizeLeftRight();
            }

            public override void MouseMoved(PointF Position) {
                // The mirror of Top on the X axis: the left edge moves and the right one stays.
                _parent.SimulateMoveAndResize(Position.X - _mouseOriginalX, 0.0f, _mouseOriginalX - Position.X, 0.0f);
            }
        }

        public class Right : AResizePoint {
            public override void Paint(DrawingBoard g, RectangleF rect) {
                DrawResizePoint(g, rect.X + rect.Width, rect.Y + rect.Height / 2.0f, 0.0f, 0.0f);
            }

            protected override void SetCursor(User designer) {
                designer.CursorResizeLeftRight();
            }

            public override void MouseMoved(PointF Position) {
                // Only the width changes; the position stays.
                _parent.SimulateMoveAndResize(0.0f, 0.0f, Position.X - _mouseOriginalX, 0.0f);
            }
        }

        public class BottomLeft : AResizePoint {
            public override void Paint(DrawingBoard g, RectangleF rect) {
                DrawResizePoint(g, rect.X, rect.Y + rect.Height, -2.0f, 0.0f);
            }

            protected override void SetCursor(User designer) {
                designer.CursorResizeBottmLeftTopRight();
            }

            public override void MouseMoved(PointF Position) {
                // The left edge moves with X and the height grows with Y.
                _parent.SimulateMoveAndResize(Position.X - _mouseOriginalX, 0.0f, -Position.X + _mouseOriginalX, Position.Y - _mouseOriginalY);
            }
        }

        public class Bottom : AResizePoint {
            public override void Paint(DrawingBoard g, RectangleF rect) {
                DrawResizePoint(g, rect.X + rect.Width / 2.0f, rect.Y + rect.Height, 0.0f, 0.0f);
            }

            protected override void SetCursor(User designer) {
                designer.CursorResizeTopBottom();
            }

            public override void MouseMoved(PointF Position) {
                // Only the height changes.
                _parent.SimulateMoveAndResize(0.0f, 0.0f, 0.0f, Position.Y - _mouseOriginalY);
            }
        }

        public class BottomRight : AResizePoint {
            public override void Paint(DrawingBoard g, RectangleF rect) {
                DrawResizePoint(g, rect.X + rect.Width, rect.Y + rect.Height, 0.0f, 0.0f);
            }

            protected override void SetCursor(User designer) {
                designer.CursorResizeTopLefBottomRight();
            }

            public override void MouseMoved(PointF Position) {
                // Both size deltas follow the pointer and the position stays. Example: origin
                // (100,100) moved to (110,120) sends (0,0,10,20).
                _parent.SimulateMoveAndResize(0.0f, 0.0f,Position.X - _mouseOriginalX, Position.Y - _mouseOriginalY);
            }
        }
    }
}
