/*
 * A two-point line element for the form editor, whose endpoints, color and width live in
 * observable variables that report their changes through one shared VarChange listener to the
 * element's own change listeners. Dragging goes through a preview cycle: SimulateMoveAndResize
 * computes shifted copies of the endpoints for Paint to draw, then CommitSimulation writes them
 * back or CancelSimulation drops them. Selection is a swappable mark state, UnMarked or the nested
 * Marked, which paints the selection border and two resize handles and decides whether the line
 * captures the user. The bounding-box members (Left, Top, Width and the rest) are derived from the
 * two endpoints, so they hold whichever endpoint is further left or higher.
 */
#region Using Directives
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;
using Framework.Variables;
using Framework.UI;
using Framework.UI.Positioning;

#endregion


namespace Framework.FormEditor{
    [Serializable]
    public class ALine : DrawableElement, MarkedElement,ResizablePositionElement,ISerializable,Line{
        /// <summary>
        /// These four variables are the line's whole editable and serialized state; every
        /// constructor creates them in init before any other use.
        /// </summary>
        PointFVar _a;
        PointFVar _b;
        ColorVar _color;
        FloatVar _width;
        /// <summary>
        /// Simulated endpoints during a drag, valid while _simulating.
        /// </summary>
        PointF _sb;
        PointF _sa;
        bool _simulating;

        /// <summary>
        /// IChanged tells these listeners in the order they were added; a listener added twice is
        /// told twice.
        /// </summary>
        ArrayList _changeListeners = new ArrayList();
        /// <summary>
        /// Starts unmarked, also after deserialization, because field initializers run for every
        /// constructor.
        /// </summary>
        MarkState _markState = new UnMarked();

        public ALine(PointF a, PointF b){
            init(a, b);
        }

        public ALine(){
            init(new PointF(0,0),new PointF(50,0));
        }

        /// <summary>
        /// Builds fresh variables and hooks a single VarChange to all four, so any change they
        /// report reaches IChanged.
        /// </summary>
        void init(PointF a,PointF b){
            _a = new PointFVar("PointF A", a,2);
            _b = new PointFVar("PointF B", b,2);
            _color = new ColorVar();
            _width = new FloatVar("Width", 1,2);
            VarChange change = new VarChange(this);
            _a.AddChangeListener(change);
            _b.AddChangeListener(change);
            _color.AddChangeListener(change);
            _width.AddChangeListener(change);
        }
        /// <summary>
        /// The committed line is always drawn. The preview is drawn over it only while a drag is
        /// being simulated, and the marking information is drawn last so the handles stay visible.
        /// </summary>
        public void Paint(DrawingBoard g,bool includeMarkingInformation){
            g.DrawLine(_a.Val,_b.Val,_color.Val,_width.Val);

            if (_simulating)
                g.DrawSimulatedLine(_sa,_sb);
            
            if (includeMarkingInformation)
                _markState.Paint(g);
        }

        /// <summary>
        /// With UnMarked this is always false, so only a marked line can capture the user here.
        /// </summary>
        public bool DetermineUserListener(User user){
            return _markState.DetermineUserListener(user);   
        }

        /// <summary>
        /// A moves by the position delta and B by the position plus size delta, so size changes
        /// stretch the line from B. Example: A (0,0) and B (50,0) with deltas (5,0,10,0) give A
        /// (5,0) and B (65,0).
        /// </summary>
        public void MoveAndResize(float xDelta, float yDelta, float wDelta, float hDelta){
            _a.Val = Offset(_a.Val, xDelta, yDelta);
            _b.Val = Offset(_b.Val, xDelta + wDelta, yDelta + hDelta);
        }

        PointF Offset(PointF p, float x, float y){
            return new PointF(p.X + x, p.Y + y);
        }

        /// <summary>
        /// Each call starts from the committed endpoints, so it replaces the previous preview
        /// instead of adding to it; the variables stay untouched until CommitSimulation.
        /// </summary>
        public void SimulateMoveAndResize(ResizeCommand c){
            _sa = _a.Val;
            _sb = _b.Val;
            _sa = Framework.FrameWorkTypes.PointF.OffSet(_sa,c.xDelta,c.yDelta);
            _sb = Framework.FrameWorkTypes.PointF.OffSet(_sb,c.xDelta + c.wDelta, c.yDelta + c.hDelta);
            _simulating = true;
            IChanged();
        }

        public void CancelSimulation(){
            _simulating = false;
            IChanged();
        }

        public void CommitSimulation(){
            // Nothing to commit when no simulation is pending.
            if (!_simulating)
                return;
            _a.Val = _sa;
            _b.Val = _sb;
            _simulating = false;
            IChanged();
        }

        public void ShowProperties(Area area){
            area.Add(_a, _b, _color, _width);
        }

        public void AddChangeListener(DrawableElementChangeListener listener){
            _changeListeners.Add(listener);
        }

        public void RemoveChangeListener(DrawableElementChangeListener listener){
            _changeListeners.Remove(listener);
        }

        void IChanged(){
            foreach (DrawableElementChangeListener l in _changeListeners){
                l.ElementChanged();
            }
        }

        /// <summary>
        /// Hit-tests against the committed endpoints and width, not against the preview.
        /// </summary>
        public bool Contains(PointF p){
            return LinearLine.LineFactory.CreateNewLine(_a.Val,_b.Val,_width.Val).Contains(p,2);
        }

        /// <summary>
        /// True only when an endpoint lies inside the rectangle; a line that crosses the rectangle
        /// with both endpoints outside gives false.
        /// </summary>
        public bool IntersectsWith(RectangleF rect){
            if (rect.Contains(_a.Val) || rect.Contains(_b.Val)){
                return true;
            }
            else{
                return false;
            }
        }

        /// <summary>
        /// Clamps only against A: if the move would push A below zero on an axis, the delta is cut
        /// so A lands on zero. Example: A.X of 5 with an xDelta of -8 becomes an xDelta of -5. B is
        /// not checked.
        /// </summary>
        public void FixResizeCommand(ResizeCommand c){
            if ( _a.Val.X + c.xDelta < 0)
                    c.xDelta = -_a.Val.X;
            if (_a.Val.Y + c.yDelta < 0)
                c.yDelta = -_a.Val.Y;
        }

        /// <summary>
        /// An already marked line keeps its current Marked state, so a second mark does not rebuild
        /// it or reassign the user's listener.
        /// </summary>
        public void Mark(MarkedParent markedParent, User user){
            if (_markState is Marked)
                return;
            _markState = new Marked(this, markedParent, user);
            IChanged();
        }

        /// <summary>
        /// Always replaces the state and notifies, even when the line is already unmarked.
        /// </summary>
        public void UnMark(){
            _markState = new UnMarked();
            IChanged();
        }

        #region Line Members
        public PointF Location {
	        get {
                return _a.Val;
	        }
	        set {
                // Passes the offset from A with zero size deltas, so both endpoints move and the
                // shape is kept. Example: A (0,0) and B (50,0), set to (10,5), give B (60,5).
                MoveAndResize(value.X-_a.Val.X,value.Y-_a.Val.Y,0,0);
            }
        }




        /// <summary>
        /// init must run first so the variables and their listeners exist. The keys must match
        /// those written by GetObjectData, and change listeners are not restored here.
        /// </summary>
        public ALine(SerializationInfo info, StreamingContext context) {
            init(new PointF(), new PointF());
            _a.DeSerialize(info, "a");
            _b.DeSerialize(info,"b");
            _color.DeSerialize(info,"color");
            _width.DeSerialize(info,"width");
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            _a.Serialize(info,"a");
            _b.Serialize(info, "b");
            _color.Serialize(info, "color");
            _width.Serialize(info, "width");
        }
        /// <summary>
        /// A single instance is shared by all four variables.
        /// </summary>
        class VarChange:VariableChangeListener{
            ALine _parent;
            public VarChange(ALine parent) {
                _parent=parent;
            }
            public void ValueChanged() {
                _parent.IChanged();
            }
        }
        public PointF A {
        	get {
                return _a.Val;
        	}
        	set {
                _a.Val=value;
        	}
        }
        public PointF B {
        	get {
                return _b.Val;
        	}
        	set {
                _b.Val=value;
        	}
        }
        #endregion


        class Marked:MarkedBase{
            ALine _parent;
            public Marked(ALine parent, MarkedParent markedParent, User user) : base(markedParent,parent, user){
                _parent = parent;
                // Only two handles; they land on A and B through the rectangle built below.
                SetResizePoints(new AResizePoint.TopLeft(),new AResizePoint.BottomRight());
            }

            public override void PaintSelectedIndicatorAndResizePoints(DrawingBoard g) {
                g.DrawSelectedLineBorder(_parent._a.Val, _parent._b.Val);
            }

            /// <summary>
            /// a little hack here because the line points are not ment for determinig if the mouse
            /// cliks on a resize point, therefor i render a fake rect just to be able to render
            /// the resize points.
            /// </summary>
            /// <returns></returns>
            protected override RectangleF GetRectabgleForResizePointsPaint() {
                // Example: A (10,10) and B (40,30) give the rectangle (10,10,30,20), so TopLeft
                // paints at A and BottomRight at B. Width or height go negative when B is left of
                // or above A.
                return new RectangleF(
                    _parent._a.Val,
                    new SizeF(_parent._b.Val.X-_parent._a.Val.X,_parent._b.Val.Y-_parent._a.Val.Y)
                    );
            }
        }

        #region ASizedDrawableElement Members
        /// <summary>
        /// A line never contains another element, so CanvasClass.Find never matches a line.
        /// </summary>
        public bool Contains(SimpleDrawableElement e) {
            return false;
        }

        /// <summary>
        /// Copies only the four values; the copy gets its own empty listener list and starts
        /// unmarked.
        /// </summary>
        public DrawableElement Duplicate() {
            ALine newLine = new ALine();
            newLine._a.Val = this._a.Val;
            newLine._b.Val = this._b.Val;
            newLine._color.Val = this._color.Val;
            newLine._width.Val = this._width.Val;
            return newLine;

        }

        /// <summary>
        /// Moves the endpoint with the smaller X (A on a tie), so the right end stays put. Example:
        /// A.X 10 and B.X 40 with SetWidth(50) give A.X += 30 - 50, so A.X becomes -10 and the
        /// width becomes 50.
        /// </summary>
        public void SetWidth(float value) {
            PointFVar focus = _a.X > _b.X ? _b : _a; //this way the focused point will be at least as well the left upp one
            focus.X += Width - value;
        }

        /// <summary>
        /// The same rule on the Y axis: the upper endpoint moves and the lower one stays put.
        /// </summary>
        public void SetHeight(float value) {
            PointFVar focus = _a.Y > _b.Y ? _b : _a; //this way the focused point will be at least as well the left upp one
            focus.Y += Height - value;
        }

        public float Left {
            get {
                return Math.Min(_a.X, _b.X);
            }
            // Shifts both endpoints by the same amount, so the width is kept. Example: X values 30
            // and 50 with Left set to 10 become 10 and 30.
            set {
                float delta = value - Left;
                _a.X += delta;
                _b.X += delta;
            }
        }

        public float Top {
            get {
                return Math.Min(_a.Y, _b.Y);
            }
            // Like Left: both endpoints shift, so the height is kept.
            set {
                float delta = value - Top;
                _a.Y += delta;
                _b.Y += delta;
            }
        }

        public float Bottom {
            get {
                return Math.Max(_a.Y, _b.Y);
            }
            // Measured from the lower endpoint, but both endpoints shift by the same delta.
            set {
                float delta = value - Bottom;
                _a.Y += delta;
                _b.Y += delta;
            }
        }

        public float Right {
            get {
                return Math.Max(_a.X, _b.X);
            }
            // Measured from the right endpoint, but both endpoints shift by the same delta.
            set {
                float delta = value - Right;
                _a.X += delta;
                _b.X += delta;
            }
        }

        public float Height {
            get {
                // Absolute differences, so Width and Height never go negative whichever endpoint
                // comes first.
                return Math.Abs(_a.Y- _b.Y);
            }
        }

        public float Width {
            get {
                return Math.Abs(_a.X - _b.X);
            }
        }

        /// <summary>
        /// The size of the bounding box of the two endpoints.
        /// </summary>
        public SizeF PreferedSize {
            get {
                return new SizeF(Width, Height);
            }
        }
        #endregion

        public class lineAsSimpleDrawableElement:SimpleDrawableElement,SimpleDrawableElementFactory{
            public void Paint(DrawingBoard g, RectangleF rect) {
                throw new Exception("The method or operation is not implemented.");
            }

            public void AddChangeListener(DrawableElementChangeListener listener) {
                throw new Exception("The method or operation is not implemented.");
            }

            public void RemoveChangeListener(DrawableElementChangeListener listener) {
                throw new Exception("The method or operation is not implemented.");
            }

            public void ShowProperties(Area area) {
                throw new Exception("The method or operation is not implemented.");
            }

            /// <summary>
            /// Returns this same instance rather than a new element.
            /// </summary>
            public SimpleDrawableElement CreateDrawableElement() {
                return this;
            }

            public SizeF GetPreferredSize(SizeCalcualtorHelper helper) {
                throw new Exception("The method or operation is not implemented.");
            }

            /// <summary>
            /// The label shown for this entry, passed through the translation lookup.
            /// </summary>
            public override string ToString() {
                return MultiLengualSupport.Translate("Line");
            }

            public bool CanResize {
                get { throw new Exception("The method or operation is not implemented."); }
            }
        }
    }
}
