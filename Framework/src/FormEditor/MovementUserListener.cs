/*
 * Drags the marked elements after a press on one of them, previewing the move as offsets from the
 * press position. On release it commits the move; if nothing moved, it first unmarks the pressed
 * element.
 */
using System.Drawing;
using Framework.UI;

namespace Framework.FormEditor {
    internal class MovementUserListener : AUserListener {
        private readonly MarkedParent _parent;
        private readonly MarkedElement _element;
        private bool _moved;
        private readonly PointF _startLocation;
        /// <summary>
        /// When justMarked is true, _moved starts true, so releasing without moving keeps the newly
        /// marked element; pressing an already marked element and releasing in place unmarks it.
        /// </summary>
        public MovementUserListener(MarkedParent parent, MarkedElement element, User user, bool justMarked) {
            _element = element;
            _startLocation = user.Position;
            _parent = parent;
            _moved = justMarked;
            user.CursorMove();
        }

        public override void MouseMoved(User user) {
            // Ignores move events that report the start position before any drag, so they do not
            // count as one; once dragged, a return to the start simulates a zero move.
            if (user.Position == _startLocation && !_moved)
                return;
            _moved = true;
            PointF p = user.Position;
            // Single-axis movement keeps only the larger offset. For example, start (10, 10) and
            // pointer (40, 25) move by (30, 0).
            if (user.SingleAxelMovement) {
                if (System.Math.Abs(p.X - _startLocation.X) > System.Math.Abs(p.Y - _startLocation.Y)) {
                    _parent.SimulateMoveAndResize(p.X - _startLocation.X, 0, 0, 0);
                }
                else{
                    _parent.SimulateMoveAndResize(0, p.Y - _startLocation.Y, 0, 0);
                }
            }
            else {
                _parent.SimulateMoveAndResize(p.X - _startLocation.X, p.Y - _startLocation.Y, 0, 0);
            }
        }

        public override void MouseUp(User user) {
            if (!_moved) {
                _parent.UnMark(_element);
            }
            _parent.CommitSimulation();
            user.ReleaseListener();
        }

        public override void UserCanceled(User user) {
            _parent.CancelSimulation();
            user.ReleaseListener();
        }
    }
}
