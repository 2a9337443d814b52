/*
 * Shared state for a selected element: it holds that element's resize handles, paints the
 * subclass's selection indicator and then each handle at the rectangle the subclass supplies, and
 * decides which listener gets the user. Handles are tested before the element body, so a handle
 * wins where they overlap. Building an instance at once hands the user to a MovementUserListener
 * flagged true, and a later press on the body starts one flagged false.
 */
using System.Collections;
using System.Drawing;

namespace Framework.FormEditor{
    abstract class MarkedBase : AUserListener, MarkState{
        MarkedParent _parent;
        MarkedElement _element;

        public MarkedBase(MarkedParent parent, MarkedElement element, User user){
            _element = element;
            _parent = parent;
            MarkAcordingToClickWhenUnMarked(user);
           
        }

        /// <summary>
        /// Handles receive the marked parent, not the element, as their parent.
        /// </summary>
        protected void SetResizePoints(params ResizePoint[] resizePoints){
            foreach (ResizePoint resizePoint in resizePoints)
                resizePoint.SetParent(_parent);
            _resizePoints.AddRange(resizePoints);
        }

        public void Paint(DrawingBoard g){
            PaintSelectedIndicatorAndResizePoints(g);
            foreach (ResizePoint resizePoint in _resizePoints){
                resizePoint.Paint(g, GetRectabgleForResizePointsPaint());
            }
        }

        protected abstract RectangleF GetRectabgleForResizePointsPaint();

        public abstract void PaintSelectedIndicatorAndResizePoints(DrawingBoard g);


        public bool DetermineUserListener(User user){
            foreach (ResizePoint resizePoint in _resizePoints){
                if (resizePoint.DetermineUserListener(user)){
                    return true;
                }
            }
            if (!_element.Contains(user.Position)){
                return false;
            }
            user.SetListener(this);
            return true;
        }

        public override void MouseMoved(User user){
            foreach (ResizePoint resizePoint in _resizePoints){
                if (resizePoint.DetermineUserListener(user)){
                    return;
                }
            }
            if (!_element.Contains(user.Position)){
                user.ReleaseListener();
            }
        }

        public override void MouseDown(User user){
            user.SetListener(new MovementUserListener(_parent, _element, user, false));
        }

        /// <summary>
        /// Field initializers run before any constructor body, so this list exists when a subclass
        /// constructor calls SetResizePoints after the base constructor has finished.
        /// </summary>
        ArrayList _resizePoints = new ArrayList();

        void MarkAcordingToClickWhenUnMarked(User user){
            user.SetListener(new MovementUserListener(_parent, _element, user, true));
        }
    }
}
