/*
 * Holds the drawing's ordered elements and its size, both as observable variables, paints the
 * elements, and routes mouse events to them or to a mark manager. Each element added through Add
 * gets a drawableElementChangeListener that passes its changes through ElementChanged to every
 * CanvasChangeListener and removes the element when ElementDeleted is called on it. The list and
 * size variables pass their changes on the same way. Only the elements and the size are
 * serialized, so OnDeserialization re-attaches the element listeners afterwards. SetMarkManager
 * must run before painting with marking information or handling mouse events, because those calls
 * use the manager directly.
 */
#region Using Directives

using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Framework.UI;
using DrawingBoard=Framework.FormEditor.DrawingBoard;
using Framework.Variables;
using Panel=System.Windows.Forms.Panel;
using Msg=Framework.UI.WindowsForms.Msg;
#endregion


namespace Framework.FormEditor {
    [Serializable]
    public class CanvasClass : AUserListener, Canvas, ISerializable, IDeserializationCallback,SizeCalculatorProvider {
        ArrayList _changeListener = new ArrayList();
        MarkedElementsManager _markManager;
        /// <summary>
        /// List order is paint order: earlier elements are drawn first and lie underneath.
        /// </summary>
        ArrayVar _elements;
        SizeFVar _size;
        /// <summary>
        /// Stored, and its change is announced through ElementChanged.
        /// </summary>
        bool _right2Left ;
        CanvasPropertiesProvider _propertyProvider;

        /// <summary>
        /// Holds the fallback built in init until SetSizeCalcualtorProvider replaces it.
        /// </summary>
        SizeCalculatorProvider _sizeCalculatorProvider;

        public CanvasClass() {
            init();
        }


        /// <summary>
        /// Listeners are not serialized, so this re-subscribes the canvas to each restored element
        /// once the whole object graph is built.
        /// </summary>
        public void OnDeserialization(object sender) {
            foreach (DrawableElement element in _elements) {
                element.AddChangeListener(new drawableElementChangeListener(this, element));
            }
        }

        /// <summary>
        /// Each variable gets a listener, so a change to the size or the list reaches the
        /// CanvasChangeListeners.
        /// </summary>
        void init() {
            _sizeCalculatorProvider = new FallbackSizeCalculatorProvider();
            _size = new SizeFVar("Size", new SizeF(0,0),2);
            _size.AddChangeListener(new mySizeChangeListener(this));
            _elements = ArrayVar.Create("Elements in drawing");
            _elements.AddChangeListener(new elementsChange(this));
            
        }

        /// <summary>
        /// init runs first so the variables exist before loading; the keys must match those written
        /// by GetObjectData.
        /// </summary>
        public CanvasClass(SerializationInfo info, StreamingContext context) {
            init();
            _elements.DeSerialize(info, "ELEMENTS");
            _size.DeSerialize(info, "size");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            _elements.Serialize(info, "ELEMENTS");
            _size.Serialize(info, "size");
        }

        public void Paint(DrawingBoard g, bool includeMarkingInformation) {
            // makes shure that the elements below are painted first
            foreach (DrawableElement element in _elements)
                element.Paint(g, includeMarkingInformation);

            // The marking overlay goes on top of every element.
            if (includeMarkingInformation)
                _markManager.Paint(g);
        }
        /// <summary>
        /// Subscribes to the element before announcing the change.
        /// </summary>
        void Add(DrawableElement element) {
            _elements.Add(element);
            element.AddChangeListener(new drawableElementChangeListener(this, element));
            ElementChanged();
        }

        public RectangularShape Add(SimpleDrawableElement element) {
            return Add(element, new PointF(0, 0));
        }

        public RectangularShape Add(SimpleDrawableElement element, PointF location) {
            // A plain element is wrapped in a RectangleDrawableElement tied to this canvas; the
            // wrapper, not the original, goes into the list and is returned.
            RectangleDrawableElement drawableElement = new RectangleDrawableElement(element,this);
            drawableElement.Location = location;
            Add(drawableElement);
            return drawableElement;
        }

        public Line AddLine(PointF location) {
            ALine element = new ALine();
            // A new line runs from (0,0) to (50,0), so a location of (20,30) yields a line from
            // (20,30) to (70,30).
            element.Location = location;
            Add(element);
            return element;
        }

        

        public void AddCanvasChangeListener(CanvasChangeListener listener) {
            _changeListener.Add(listener);
        }

        public void RemoveCanvasChangeListener(CanvasChangeListener listener) {
            _changeListener.Remove(listener);
        }

        /// <summary>
        /// Refresh announces the removal to the canvas listeners.
        /// </summary>
        public void Remove(DrawableElement e) {
            _elements.Remove(e);
            Refresh();
        }

        public SizeF SizeF {
            get {
                return _size.Val;
            }
            set {
                _size.Val = value;
            }
        }

        /// <summary>
        /// A registered provider replaces the default size field entirely.
        /// </summary>
        public void ShowProperties(Area area) {
            if (_propertyProvider != null) {
                _propertyProvider.ShowProperties(area);
            } else {
                area.Add(_size);                
            }
            
        }

        public void SetProprtiesProvider(CanvasPropertiesProvider p) {
            _propertyProvider = p;
        }

        public void AddSizeToProperties(Area area) {
            area.Add(_size);
        }

        public void AddHeightToProperties(Area area) {
            _size.DisplayHeight(area);
        }

        public void SetSizeCalcualtorProvider(SizeCalculatorProvider parent) {
            _sizeCalculatorProvider = parent;   
        }

        public bool RightToLeft {
            get { return _right2Left;  }
            set {
                _right2Left = value;
                ElementChanged();
            }
        }

        public void ClearAllElements() {
            _elements.Clear();
            ElementChanged();
        }

        public float Width {
            get {
                return _size.Width;
            }
            set {
                _size.Width = value;
            }
        }

        /// <summary>
        /// Returns the first element in list order that is a RectangularShape holding the given
        /// element, or null when none does.
        /// </summary>
        public RectangularShape Find(SimpleDrawableElement element) {
            foreach (DrawableElement e in _elements) {
                if (e is RectangularShape && e.Contains(element))
                    return e as RectangularShape;
            }
            return null;
        }

        /// <summary>
        /// Keeps elements whose Location.Y lies in the inclusive range, as independent duplicates
        /// at their original coordinates. Example: a range of 100 to 200 keeps Y 200 and drops Y
        /// 201. The duplicates go straight into the list, bypassing Add, so no element listener is
        /// attached to them.
        /// </summary>
        public Canvas CreatePartialCanvas(float fromYOffset, float toYOffset) {
            CanvasClass newCanvas = new CanvasClass();
            newCanvas.SizeF = SizeF;
            foreach (DrawableElement element in _elements) {
                if (element.Location.Y <= toYOffset)
                    if (element.Location.Y >= fromYOffset)
                        newCanvas._elements.Add(element.Duplicate());
            }
            return newCanvas;
        }

        public void OffSetAllItems(PointF point) {
            // A pure move with zero size deltas; each element runs the same simulate-then-commit
            // path that a drag uses.
            ResizeCommand command = new ResizeCommandClass(point.X, point.Y,0, 0);
            foreach (DrawableElement element in _elements) {
                element.SimulateMoveAndResize(command);
                element.CommitSimulation();
            }
        }



        /// <summary>
        /// Elements are tried in list order, so where several lie under the pointer, the earliest
        /// (lowest-painted) one wins. A marked element may claim the user through its handles or
        /// body; otherwise the mark manager supplies a listener for an unmarked element under the
        /// pointer. The cast requires every element to implement MarkedElement.
        /// </summary>
        public override void MouseMoved(User user) {
            foreach (DrawableElement element in _elements) {
                if (element.DetermineUserListener(user))
                    break;
                if (((MarkedElement)element).Contains(user.Position)) {
                    user.SetListener(_markManager.CreateUnmarkedElementUserListener(element));
                    break;
                }
            }
        }

        /// <summary>
        /// Presses and releases reach the canvas only when no element holds the user, so they count
        /// as clicks in a blank area.
        /// </summary>
        public override void MouseUp(User user) {
            _markManager.MouseUpInBlankArea(user);
        }

        public override void MouseDown(User user) {
            _markManager.MouseDownInBlankArea(user);
        }

        #region ElementEvents

        public void ElementChanged() {
            foreach (CanvasChangeListener l in _changeListener) {
                l.DrawingChanged();
            }
        }

       

        #endregion

        class elementsChange : VariableChangeListener {
            CanvasClass _parent;

            public elementsChange(CanvasClass parent) {
                _parent = parent;
            }
            public void ValueChanged() {
                _parent.Refresh();
            }
        }
        class drawableElementChangeListener : DrawableElementChangeListener {
            CanvasClass _parent;
            /// <summary>
            /// Kept so that ElementDeleted removes exactly this element from the list.
            /// </summary>
            object     _element;
            public drawableElementChangeListener(CanvasClass parent, object element) {
                _parent = parent;
                _element = element;
            }

            public void ElementChanged() {
                _parent.ElementChanged();
            }

            public void ElementDeleted() {
                _parent._elements.Remove(_element);
                _parent.ElementChanged();
            }
        }
        class FallbackSizeCalculatorProvider : SizeCalculatorProvider {
            GraphicsBridgeToDrawingBoard _g;

            public FallbackSizeCalculatorProvider() {
                // A throwaway control supplies a Graphics for size measurement; the control is
                // disposed once the bridge holds that Graphics.
                System.Windows.Forms.Control c = new System.Windows.Forms.Control();
                _g = new GraphicsBridgeToDrawingBoard(c.CreateGraphics(), 0.0f, false);
                c.Dispose();
            }

            public SizeCalcualtorHelper GetSizeCalcualtorHelper() {
                return _g;
            }
        }

        public SizeCalcualtorHelper GetSizeCalcualtorHelper() {
            return _sizeCalculatorProvider.GetSizeCalcualtorHelper();
        }

        public void SetMarkManager(MarkedElementsManager manager) {
            _markManager = manager;
        }

        public void Refresh() {
            ElementChanged();
        }

        /// <summary>
        /// For lines, intersecting means that an endpoint lies inside the rectangle.
        /// </summary>
        public void FindElementsIn(RectangleF rect, DrawableElementCommand andCallThis) {
            foreach(DrawableElement element in _elements)
                if(element.IntersectsWith(rect))
                    andCallThis.Excecute(element);
	
        }

        /// <summary>
        /// Clears the manager whichever instance is passed.
        /// </summary>
        public void RemoveMarkManager(MarkedElementsManager manager) {
            _markManager = null;
        }

        class mySizeChangeListener:VariableChangeListener {
            CanvasClass _parent;
            public mySizeChangeListener(CanvasClass parent) {
                _parent=parent;
            }

            public void ValueChanged() {
                _parent.ElementChanged();
            }
        }
        /// <summary>
        /// Lets an owner replace the canvas's property panel; see ShowProperties.
        /// </summary>
        public interface CanvasPropertiesProvider {
            void ShowProperties(Area area);
        }
    }
}
