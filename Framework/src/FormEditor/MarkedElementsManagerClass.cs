/*
 * Keeps track of which drawable elements are marked across one or more canvases and applies
 * form-editor layout commands to them. The outer class holds a combined list of marked elements.
 * One nested CanvasMarkings per added canvas holds that canvas's own list, handles its blank-area
 * clicks and rubber-band selection, and forwards drag previews back to the outer class. Every mark
 * and unmark updates both lists and then enables or disables the toolbar actions by selection
 * count. Each action wraps a small Command that calls one private layout method, which works on a
 * positional group built over the marked elements or loops over them directly.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Framework.Images;
using Framework.FrameWorkTypes.Float;
using Framework.UI;
using Framework.UI.Positioning;
using Framework.UI.WindowsForms;
using Framework.UI.WindowsForms.MenuAndToolbar;
using Framework.Variables;

namespace Framework.FormEditor {
    public class MarkedElementsManagerClass {
        /// <summary>
        /// Combined list of marked elements from all canvases. Each entry is added together with an
        /// entry in the marking canvas's own list, and its Count drives the enabling of the
        /// actions.
        /// </summary>
        private ArrayList _markedElements = new ArrayList();
        /// <summary>
        /// Maps each added Canvas to its CanvasMarkings. It is keyed by the canvas object, so
        /// AddCanvas and RemoveCanvas can test for duplicates and absent canvases.
        /// </summary>
        private Hashtable _canvasesMarkings = new Hashtable();
        private bool _right2Left;
        private ActionVariable _bLeftAlign;
        private ActionVariable _bCenterAlign;
        private ActionVariable _bRightAlign;
        private ActionVariable _bCenterHotizontal;
        private ActionVariable _bTopAlign;
        private ActionVariable _bMiddleAlign;
        private ActionVariable _bBottomAlign;
        private ActionVariable _bCenterVertical;
        private ActionVariable _bMaximumWidth;
        private ActionVariable _bMinimumWidth;
        private ActionVariable _bPreferedWidth;
        private ActionVariable _bMaximimHeight;
        private ActionVariable _bMinimumHeight;
        private ActionVariable _bPreferedHeight;
        private ActionVariable _bPreferedSize;
        private ActionVariable _bHorizontalSpace;
        private ActionVariable _bVerticalSpace;
        /// <summary>
        /// The same FloatVar is handed to the Horizontal Spacing dialog each time, so a value
        /// accepted once is the one offered next time; it starts at 3.
        /// </summary>
        private readonly FloatVar _horizontalSpacing = new FloatVar("Spacing", 3f);
        /// <summary>
        /// Vertical counterpart of _horizontalSpacing; it starts at 2.
        /// </summary>
        private readonly FloatVar _verticalSpacing = new FloatVar("Spacing", 2f);
        /// <summary>
        /// Actions enabled only when two or more elements are marked; filled in the constructor.
        /// </summary>
        private ActionVariable[] _buttonsThatNeedMoreThenOneSelected;
        /// <summary>
        /// Actions enabled as soon as one element is marked.
        /// </summary>
        private ActionVariable[] _buttonsThatNeedOne;
        private ActionVariable _propertiesButton;

        public MarkedElementsManagerClass() {
            // Each assignment inside the array initializers stores the action in its field and in
            // the array at once. As a result, the fields used by CreateToolForm and the arrays
            // used by SetButtonsEnabaling refer to the same objects.
            _buttonsThatNeedMoreThenOneSelected =
                new ActionVariable[] {
                                         _bLeftAlign =
                                         new ActionVariable("Algin to Left", new LeftAlignCommand(this),
                                                            ImageLoader.LoadImage("AlignObjectsLeft.bmp")),
                                         _bCenterAlign =
                                         new ActionVariable("Align to Center", new HorizontalCenterCommand(this),
                                                            ImageLoader.LoadImage(
                                                                "AlignObjectsCenteredHorizontalHS.bmp")),
                                         _bRightAlign =
                                         new ActionVariable("Align to Right", new RightAlignCommand(this),
                                                            ImageLoader.LoadImage("AlignObjectsRight.bmp")),
                                         _bTopAlign =
                                         new ActionVariable("Align to Top", new TopAlignCommand(this),
                                                            ImageLoader.LoadImage("AlignObjectsTop.bmp")),
                                         _bMiddleAlign =
                                         new ActionVariable("Align to Middle", new VerticalCenterCommand(this),
                                                            ImageLoader.LoadImage(
                                                                "AlignObjectsCenteredVerticalHS.bmp")),
                                         _bBottomAlign =
                                         new ActionVariable("Align to Bottom", new BottomAlignCommand(this),
                                                            ImageLoader.LoadImage("AlignObjectsBottom.bmp")),
                                         _bMaximumWidth =
                                         new ActionVariable("Maximum Width", new MaximumWidthCommand(this),
                                                            ImageLoader.LoadImage("maximumWidth.bmp")),
                                         _bMinimumWidth =
                                         new ActionVariable("Minimum Width", new MinimumWidthCommand(this),
                                                            ImageLoader.LoadImage("minimumWidth.bmp")),
                                         _bMaximimHeight =
                                         new ActionVariable("Maximum Height", new MaximumHeightCommand(this),
                                                            ImageLoader.LoadImage("maximumHeight.bmp")),
                                         _bMinimumHeight =
                                         new ActionVariable("Minimum Height", new MinimumHeightCommand(this),
                                                            ImageLoader.LoadImage("minimumHeight.bmp")),
                                         _bHorizontalSpace =
                                         new ActionVariable("Horizontal Spacing", new HorizontalSpacingCommand(this),
                                                            ImageLoader.LoadImage("horizontalSpacing.bmp")),
                                         _bVerticalSpace =
                                         new ActionVariable("Vertical Spacing", new VerticalSpacingCommand(this),
                                                            ImageLoader.LoadImage("verticalSpacing.bmp"))
                                     };
            // These work per element or against the canvas, so one marked element is enough:
            // preferred sizes are read from each element, centering is relative to the canvas
            // size, and Properties shows the first marked element.
            _buttonsThatNeedOne =
                new ActionVariable[]
                    {
                        _bPreferedWidth =
                        new ActionVariable("Preferred Width", new PreferedWidthCommand(this),
                                           ImageLoader.LoadImage("horizontalSize.bmp")),
                        _bPreferedHeight =
                        new ActionVariable("Preferred Height", new PreferredHeightCommand(this),
                                           ImageLoader.LoadImage("verticalSize.bmp")),
                        _bPreferedSize =
                        new ActionVariable("Preferred Size", new PreferredSizeCommand(this),
                                           ImageLoader.LoadImage("preferedSize.bmp")),
                        _bCenterHotizontal =
                        new ActionVariable("Center Horizontally", new HorizontalCenterToFormCommand(this),
                                           ImageLoader.LoadImage("centerHorizontaly.bmp")),
                        _bCenterVertical =
                        new ActionVariable("Center Vertically", new VerticalCenterToFormCommand(this),
                                           ImageLoader.LoadImage("centerVerticaly.bmp")),
                        _propertiesButton =
                        ActionVariable.CreateEditAction(delegate{ShowProperties();})
                    };
            // Runs while the list is still empty, so every action starts disabled.
            SetButtonsEnabaling();
            // The label also becomes the title of the dialog opened by ShowProperties().
            _propertiesButton.Label = "Properties";
        }

        /// <summary>
        /// Recomputes Enabled from the combined count and is called after each change to
        /// _markedElements. For example, with one element marked only _buttonsThatNeedOne are
        /// enabled; with two, both arrays are.
        /// </summary>
        private void SetButtonsEnabaling() {
            foreach (ActionVariable av in _buttonsThatNeedMoreThenOneSelected) {
                av.Enabled = _markedElements.Count > 1;
            }
            foreach (ActionVariable av in _buttonsThatNeedOne) {
                av.Enabled = _markedElements.Count > 0;
            }
        }

        /// <summary>
        /// Read by LeftAlign and RightAlign when a command runs, so a change takes effect on the
        /// next alignment.
        /// </summary>
        public bool Right2Left {
            get { return _right2Left; }
            set { _right2Left = value; }
        }

        /// <summary>
        /// A canvas that was already added is ignored. Otherwise the new CanvasMarkings installs
        /// itself as the canvas's mark manager in its constructor, so from then on that canvas
        /// reports clicks and mark requests to it.
        /// </summary>
        public void AddCanvas(Canvas c) {
            if (_canvasesMarkings.Contains(c)) {
                return;
            }
            CanvasMarkings cm = new CanvasMarkings(this, c);
            _canvasesMarkings.Add(c, cm);
        }

        /// <summary>
        /// Clears that canvas's marks, in its own list and in the combined one, and detaches its
        /// mark manager before dropping the entry. Removing a canvas that was never added does
        /// nothing.
        /// </summary>
        public void RemoveCanvas(Canvas c) {
            if (!_canvasesMarkings.Contains(c)) {
                return;
            }
            ((CanvasMarkings) _canvasesMarkings[c]).UnRegister();
            _canvasesMarkings.Remove(c);
        }

        public bool HasMarkedElements() {
            return (_markedElements.Count != 0);
        }

        /// <summary>
        /// Opens an OK/Cancel dialog titled with the Properties label, lets the first marked
        /// element fill it, and shows it modally.
        /// </summary>
        private void ShowProperties() {
            DialogOkCancelForm form = Forms.GetOkCancelForm(_propertiesButton.Label);
            ShowProperties(form);
            form.ShowDialog();
        }

        /// <summary>
        /// Only the first marked element shows its properties, because the loop breaks after one
        /// pass. An empty list adds nothing to the area.
        /// </summary>
        public void ShowProperties(Area area) {
            foreach (DrawableElement e in _markedElements) {
                e.ShowProperties(area);
                break;
            }
        }

        /// <summary>
        /// Every element receives the same ResizeCommandClass built from the deltas. All elements
        /// get FixResizeCommand before any of them simulates, so no element previews with a command
        /// that a later element may still adjust.
        /// </summary>
        public void SimulateMoveAndResize(float xDelta, float yDelta, float wDelta, float hDelta) {
            ResizeCommand resizeCommand = new ResizeCommandClass(xDelta, yDelta, wDelta, hDelta);
            foreach (DrawableElement e in _markedElements) {
                e.FixResizeCommand(resizeCommand);
            }
            foreach (DrawableElement e in _markedElements) {
                e.SimulateMoveAndResize(resizeCommand);
            }
        }

        /// <summary>
        /// Reverts the preview on every marked element without registering anything with the undo
        /// provider.
        /// </summary>
        public void CancelSimulation() {
            foreach (DrawableElement e in _markedElements) {
                e.CancelSimulation();
            }
        }

        /// <summary>
        /// Hands the commit to the undo provider as a DoCommitCommand labelled "Move and resize",
        /// rather than calling DoCommit directly, so that the elements' commits happen inside an
        /// undoable command.
        /// </summary>
        public void CommitSimulation() {
            UndoClass.UndoProvider.RegisterCommandThatAllConsequncesWillBeUndoable(new DoCommitCommand(this), "Move and resize");
        }

        /// <summary>
        /// Wraps DoCommit so the undo provider can run it for the owning manager.
        /// </summary>
        private class DoCommitCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public DoCommitCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.DoCommit();
            }
        }

        private void DoCommit() {
            foreach (DrawableElement e in _markedElements) {
                e.CommitSimulation();
            }
        }

        /// <summary>
        /// Clears each canvas's marks and local list first, then the combined list.
        /// CanvasMarkings.UnMarkAll leaves the combined list untouched, so the Clear here keeps the
        /// two lists in step.
        /// </summary>
        public void UnMarkAll() {
            foreach (CanvasMarkings cm in _canvasesMarkings.Values) {
                cm.UnMarkAll();
            }
            _markedElements.Clear();
            SetButtonsEnabaling();
        }

        /// <summary>
        /// Each canvas removes its own marked elements from itself. The combined list is then
        /// emptied, which leaves every action disabled.
        /// </summary>
        public void RemoveMarkedElements() {
            foreach (CanvasMarkings cm in _canvasesMarkings.Values) {
                cm.RemoveMarkedElemenets();
            }
            _markedElements.Clear();
            SetButtonsEnabaling();
        }

        /// <summary>
        /// Per-canvas marking state. As the canvas's mark manager it receives blank-area mouse
        /// events and mark requests, keeps the elements marked on this canvas, and mirrors each
        /// change into the outer combined list.
        /// </summary>
        private class CanvasMarkings : MarkedElementsManager, MarkedParent, ResizePointParent {
            private readonly MarkedElementsManagerClass _parent;
            private readonly Canvas _canvas;
            /// <summary>
            /// Rubber-band selector for this canvas, drawn through Paint.
            /// </summary>
            private readonly MultiMarkAreaManager _multiMarkManager;
            /// <summary>
            /// Elements marked on this canvas only; every mark or unmark here is mirrored in
            /// _parent._markedElements.
            /// </summary>
            private ArrayList _markedElements = new ArrayList();

            /// <summary>
            /// Registers with the canvas before anything else, so this object is the canvas's mark
            /// manager from construction on; UnRegister removes it again.
            /// </summary>
            public CanvasMarkings(MarkedElementsManagerClass parent, Canvas canvas) {
                _canvas = canvas;
                _canvas.SetMarkManager(this);
                _multiMarkManager = new MultiMarkAreaManager(this);
                _parent = parent;
            }

            /// <summary>
            /// A release on empty canvas clears the marks on every canvas, not just this one.
            /// </summary>
            public void MouseUpInBlankArea(User user) {
                _parent.UnMarkAll();
            }

            /// <summary>
            /// A press on empty canvas starts a rubber-band selection that takes over the user's
            /// following mouse events.
            /// </summary>
            public void MouseDownInBlankArea(User user) {
                _multiMarkManager.TakeResponsibility(user);
            }

            public void Paint(DrawingBoard g) {
                _multiMarkManager.Paint(g);
            }

            /// <summary>
            /// Gives the canvas a listener for an element that is not yet marked, so that a press
            /// on the element marks it.
            /// </summary>
            public UserListener CreateUnmarkedElementUserListener(DrawableElement e) {
                return new UnmarkedElementUserListener(this, e);
            }

            /// <summary>
            /// A plain click replaces the whole selection across all canvases; with
            /// MultipleObjectSelect it adds to the selection instead.
            /// </summary>
            public void MarkSingleElement(MarkedElement me, User user) {
                if (!user.MultipleObjectSelect) {
                    _parent.UnMarkAll();
                }
                MarkElement(me, user);
            }

            /// <summary>
            /// A duplicate is ignored, so an element is never listed twice here. Otherwise the
            /// element is told it is marked, added to both lists, and the actions are re-enabled by
            /// the new count. For example, a second mark raises the count to 2 and enables the
            /// alignment actions.
            /// </summary>
            public void MarkElement(MarkedElement e, User user) {
                if (_markedElements.Contains(e)) {
                    return;
                }
                e.Mark(this, user);
                _markedElements.Add(e);
                _parent._markedElements.Add(e);
                _parent.SetButtonsEnabaling();
            }

            /// <summary>
            /// Clears only this canvas's marks and list; callers clear the combined list themselves
            /// (see the outer UnMarkAll).
            /// </summary>
            public void UnMarkAll() {
                foreach (MarkedElement e in _markedElements) {
                    e.UnMark();
                }
                _markedElements.Clear();
            }

            /// <summary>
            /// Unmarking an element that is not marked here does nothing. Otherwise it leaves both
            /// lists, and the actions are re-enabled by the new count.
            /// </summary>
            public void UnMark(MarkedElement me) {
                if (!_markedElements.Contains(me)) {
                    return;
                }
                me.UnMark();
                _markedElements.Remove(me);
                _parent._markedElements.Remove(me);
                _parent.SetButtonsEnabaling();
            }

            /// <summary>
            /// Because the call goes to the outer manager, a drag started on this canvas moves the
            /// marked elements of every canvas.
            /// </summary>
            public void SimulateMoveAndResize(float xDelta, float yDelta, float wDelta, float hDelta) {
                _parent.SimulateMoveAndResize(xDelta, yDelta, wDelta, hDelta);
            }

            public void CancelSimulation() {
                _parent.CancelSimulation();
            }

            public void CommitSimulation() {
                _parent.CommitSimulation();
            }

            /// <summary>
            /// Removes this canvas's marked elements from the canvas and clears the local list; the
            /// outer RemoveMarkedElements empties the combined list afterwards.
            /// </summary>
            internal void RemoveMarkedElemenets() {
                foreach (DrawableElement de in _markedElements) {
                    _canvas.Remove(de);
                }
                _markedElements.Clear();
            }

            /// <summary>
            /// Removes the elements from the combined list before UnMarkAll clears the local list,
            /// because after that the local list no longer names them.
            /// </summary>
            internal void UnRegister() {
                foreach (MarkedElement e in _markedElements) {
                    _parent._markedElements.Remove(e);
                }
                UnMarkAll();
                _canvas.RemoveMarkManager(this);
                _parent.SetButtonsEnabaling();
            }

            /// <summary>
            /// Moves this canvas's marked elements as one group so the group is centred within the
            /// canvas width. For example, canvas width 400 and group width 100 give Left = 150.
            /// </summary>
            internal void HorizontalCenterToForm() {
                PositionalElementsGroup group = GetElementsGroup();
                group.Left = (_canvas.Width - group.Width)/2;
            }

            private PositionalElementsGroupClass GetElementsGroup() {
                return new PositionalElementsGroupClass(_markedElements);
            }

            /// <summary>
            /// Same as HorizontalCenterToForm on the vertical axis, using the canvas's SizeF
            /// height. For example, height 300 and group height 60 give Top = 120.
            /// </summary>
            internal void VerticalCenterToForm() {
                PositionalElementsGroup group = GetElementsGroup();
                group.Top = (_canvas.SizeF.Height - group.Height)/2;
            }

            /// <summary>
            /// Spaces only this canvas's marked elements; the outer VerticalSpacing calls it once
            /// per canvas.
            /// </summary>
            internal void VerticalSpacing(float spacing) {
                GetElementsGroup().VerticalSpacing(spacing);
            }

            /// <summary>
            /// Listener for an element that is not yet marked: a press marks it, and leaving its
            /// bounds hands the user back.
            /// </summary>
            private class UnmarkedElementUserListener : AUserListener {
                private readonly DrawableElement _element;
                private readonly CanvasMarkings _parent;

                public UnmarkedElementUserListener(CanvasMarkings parent, DrawableElement element) {
                    _parent = parent;
                    _element = element;
                }

                public override void MouseDown(User user) {
                    _parent.MarkSingleElement(_element, user);
                }

                public override void MouseMoved(User user) {
                    // Once the pointer leaves the element, the listener releases the user so that
                    // later events go elsewhere.
                    if (!_element.Contains(user.Position)) {
                        user.ReleaseListener();
                    }
                }
            }

            /// <summary>
            /// Rubber-band selection. It follows a drag that starts with a blank-area press, paints
            /// the rectangle while active, and on release marks the elements inside. It also serves
            /// as the DrawableElementCommand passed to FindElementsIn.
            /// </summary>
            private class MultiMarkAreaManager : AUserListener, DrawableElementCommand {
                private readonly CanvasMarkings _parent;
                /// <summary>
                /// The user saved at the press; Excecute marks with it because the element callback
                /// carries no user.
                /// </summary>
                private User _user;
                private PointF _startPosition;
                private RectangleF _rect = new RectangleF();
                /// <summary>
                /// _active controls painting, and _moved distinguishes a click from a drag.
                /// </summary>
                private bool _active;
                private bool _moved;

                public MultiMarkAreaManager(CanvasMarkings parent) {
                    _parent = parent;
                }

                /// <summary>
                /// Takes over the user's mouse events and starts a new band at the current
                /// position. It resets _moved so that an earlier drag does not carry over.
                /// </summary>
                public void TakeResponsibility(User user) {
                    user.SetListener(this);
                    _user = user;
                    _startPosition = user.Position;
                    _active = true;
                    _moved = false;
                }

                /// <summary>
                /// A release without any movement counts as a click on empty canvas and clears all
                /// marks. After a drag, the elements inside the band are marked.
                /// </summary>
                public override void MouseUp(User user) {
                    if (!_moved) {
                        _parent._parent.UnMarkAll();
                    }
                    else {
                        MarkItemsInRectangle(_rect, user);
                    }
                    _parent._canvas.Refresh();
                    user.ReleaseListener();

                    _active = false;
                }

                public override void MouseMoved(User user) {
                    _moved = true;
                    // Normalises the band so its width and height are never negative, whatever the
                    // drag direction. For example, start (50, 80) and pointer (20, 100) give X 20,
                    // Y 80, width 30, height 20.
                    _rect =
                        new RectangleF(System.Math.Min(_startPosition.X, user.Position.X),
                                       System.Math.Min(_startPosition.Y, user.Position.Y),
                                       System.Math.Abs(_startPosition.X - user.Position.X),
                                       System.Math.Abs(_startPosition.Y - user.Position.Y));
                    // Repaints so the band follows the pointer.
                    _parent._canvas.Refresh();
                }

                public void Paint(DrawingBoard g) {
                    if (_active) {
                        g.DrawSelectRectangle(_rect);
                    }
                }

                /// <summary>
                /// Without MultipleObjectSelect, the band replaces the selection on all canvases;
                /// with it, the found elements are added. This object is passed as the command
                /// applied to the elements found in the rectangle.
                /// </summary>
                private void MarkItemsInRectangle(RectangleF rectangle, User user) {
                    if (!user.MultipleObjectSelect) {
                        _parent._parent.UnMarkAll();
                    }
                    _parent._canvas.FindElementsIn(rectangle, this);
                }

                /// <summary>
                /// Marks through MarkElement, so elements that are already marked are skipped.
                /// </summary>
                public void Excecute(DrawableElement e) {
                    _parent.MarkElement(e, _user);
                }
            }
        }

        /// <summary>
        /// Builds the Drawing Aids tool window with separator-divided groups: horizontal alignment,
        /// vertical alignment, width sizing, height sizing, preferred size, spacing, and the undo
        /// control. Properties is not placed here; AddToToolBar adds it.
        /// </summary>
        public System.Windows.Forms.Form CreateToolForm() {
            var toolForm = Forms.CreateToolForm("Drawing Aids");

            toolForm.Add(_bLeftAlign);
            toolForm.Add(_bCenterAlign);
            toolForm.Add(_bRightAlign);
            toolForm.Add(_bCenterHotizontal);
            toolForm.AddSeperator();

            toolForm.Add(_bTopAlign);
            toolForm.Add(_bMiddleAlign);
            toolForm.Add(_bBottomAlign);
            toolForm.Add(_bCenterVertical);
            toolForm.AddSeperator();

            toolForm.Add(_bMaximumWidth);
            toolForm.Add(_bMinimumWidth);
            toolForm.Add(_bPreferedWidth);
            toolForm.AddSeperator();

            toolForm.Add(_bMaximimHeight);
            toolForm.Add(_bMinimumHeight);
            toolForm.Add(_bPreferedHeight);
            toolForm.AddSeperator();
            toolForm.Add(_bPreferedSize);
            toolForm.AddSeperator();


            toolForm.Add(_bHorizontalSpace);
            toolForm.Add(_bVerticalSpace);
            toolForm.AddSeperator();

            toolForm.Add(UndoClass.Displayable);
            // Initial size of the tool window, in pixels.
            toolForm.Size = new Size(120, 160);

            return toolForm.Form;
        }

        /// <summary>
        /// Builds a fresh group over the combined list on each call, so a reference edge read from
        /// one group and applied through another refers to the same elements.
        /// </summary>
        private PositionalElementsGroupClass GetElementsGroup() {
            return new PositionalElementsGroupClass(_markedElements);
        }

        /// <summary>
        /// In right-to-left mode the edges swap, and Align to Right aligns every element to the
        /// group's Left. Otherwise it aligns every element to the group's Right.
        /// </summary>
        private void RightAlign() {
            if (_right2Left) {
                GetElementsGroup().LeftAlign(GetElementsGroup().Left);
            }
            else {
                GetElementsGroup().RightAlign(GetElementsGroup().Right);
            }
        }

        /// <summary>
        /// Mirror of RightAlign: normally aligns to the group's Left, and in right-to-left mode to
        /// its Right.
        /// </summary>
        private void LeftAlign() {
            if (!_right2Left) {
                GetElementsGroup().LeftAlign(GetElementsGroup().Left);
            }
            else {
                GetElementsGroup().RightAlign(GetElementsGroup().Right);
            }
        }

        #region horizontal

        /// <summary>
        /// Passes the group's horizontal middle as the centre line. For example, Left 10 and Width
        /// 100 give 60.
        /// </summary>
        private void HorizontalCenter() {
            PositionalElementsGroup group = new PositionalElementsGroupClass(_markedElements);
            group.HorizontalCenter(group.Left + group.Width/2);
        }

        /// <summary>
        /// Each canvas centres its own marked elements within its own width.
        /// </summary>
        private void HorizontalCenterToForm() {
            foreach (CanvasMarkings cm in _canvasesMarkings.Values) {
                cm.HorizontalCenterToForm();
            }
        }

        /// <summary>
        /// Works in two passes: first it finds the largest width among the marked elements, then it
        /// sets every element to that width. For example, widths 40, 70 and 55 all become 70.
        /// </summary>
        private void MaximumWidth() {
            MaxInGroup max = new MaxInGroup();
            foreach (DrawableElement de in _markedElements) {
                max.AddValue(de.Width);
            }
            foreach (DrawableElement de in _markedElements) {
                de.SetWidth(max.Result);
            }
        }

        /// <summary>
        /// Same two passes using the smallest width: widths 40, 70 and 55 all become 40.
        /// </summary>
        private void MinimumWidth() {
            MinInGroup min = new MinInGroup();
            foreach (DrawableElement de in _markedElements) {
                min.AddValue(de.Width);
            }
            foreach (DrawableElement de in _markedElements) {
                de.SetWidth(min.Result);
            }
        }

        /// <summary>
        /// Each element takes its own preferred width, so the elements can end up with different
        /// widths.
        /// </summary>
        private void PreferedWidth() {
            foreach (DrawableElement de in _markedElements) {
                de.SetWidth(de.PreferedSize.Width);
            }
        }

        /// <summary>
        /// Asks for the gap in a dialog preset from _horizontalSpacing and applies it to the
        /// combined group only when the dialog returns true; cancelling changes nothing.
        /// </summary>
        private void HorizontalSpacing() {
            if (Forms.GetOkCancelForm("Horizontal Spacing", _horizontalSpacing).ShowDialog()) {
                GetElementsGroup().HorizontalSpacing(_horizontalSpacing.Val);
            }
        }

        /// <summary>
        /// The reference edge is the group's Top, and every element is aligned to it.
        /// </summary>
        private void TopAlign() {
            GetElementsGroup().TopAlign(GetElementsGroup().Top);
        }

        /// <summary>
        /// Same as TopAlign, using the group's Bottom as the reference edge.
        /// </summary>
        private void BottomAlign() {
            GetElementsGroup().BottomAlign(GetElementsGroup().Bottom);
        }

        #endregion

        #region vertical

        /// <summary>
        /// Vertical counterpart of HorizontalCenter. For example, Top 20 and Height 60 give a
        /// centre line at 50.
        /// </summary>
        private void VerticalCenter() {
            PositionalElementsGroup group = new PositionalElementsGroupClass(_markedElements);
            group.VerticalCenter(group.Top + group.Height/2);
        }

        /// <summary>
        /// Each canvas centres its own marked elements within its own height.
        /// </summary>
        private void VerticalCenterToForm() {
            foreach (CanvasMarkings cm in _canvasesMarkings.Values) {
                cm.VerticalCenterToForm();
            }
        }

        /// <summary>
        /// Two passes as in MaximumWidth, using heights. For example, heights 30 and 45 both become
        /// 45.
        /// </summary>
        private void MaximumHeight() {
            MaxInGroup max = new MaxInGroup();
            foreach (DrawableElement de in _markedElements) {
                max.AddValue(de.Height);
            }
            foreach (DrawableElement de in _markedElements) {
                de.SetHeight(max.Result);
            }
        }

        /// <summary>
        /// Two passes using the smallest height.
        /// </summary>
        private void MinimumHeight() {
            MinInGroup min = new MinInGroup();
            foreach (DrawableElement de in _markedElements) {
                min.AddValue(de.Height);
            }
            foreach (DrawableElement de in _markedElements) {
                de.SetHeight(min.Result);
            }
        }

        private void PreferredHeight() {
            foreach (DrawableElement de in _markedElements) {
                de.SetHeight(de.PreferedSize.Height);
            }
        }

        /// <summary>
        /// Unlike HorizontalSpacing, the gap is applied per canvas, so each canvas's marked
        /// elements are spaced only among themselves.
        /// </summary>
        private void VerticalSpacing() {
            if (Forms.GetOkCancelForm("Vertical Spacing", _verticalSpacing).ShowDialog()) {
                foreach (CanvasMarkings cm in _canvasesMarkings.Values) {
                    cm.VerticalSpacing(_verticalSpacing.Val);
                }
            }
        }

        /// <summary>
        /// Sets the width first, then the height, each taken from the element's own preferred size.
        /// </summary>
        private void PreferredSize() {
            PreferedWidth();
            PreferredHeight();
        }

        #endregion

        #region command classes

        /// <summary>
        /// Each command class below holds the manager and calls one private layout method from Run,
        /// so that an ActionVariable can trigger it.
        /// </summary>
        private class RightAlignCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public RightAlignCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.RightAlign();
            }
        }

        private class LeftAlignCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public LeftAlignCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.LeftAlign();
            }
        }

        private class HorizontalCenterCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public HorizontalCenterCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.HorizontalCenter();
            }
        }

        private class HorizontalCenterToFormCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public HorizontalCenterToFormCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.HorizontalCenterToForm();
            }
        }

        private class MaximumWidthCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public MaximumWidthCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.MaximumWidth();
            }
        }

        private class MinimumWidthCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public MinimumWidthCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.MinimumWidth();
            }
        }

        private class PreferedWidthCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public PreferedWidthCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.PreferedWidth();
            }
        }


        private class HorizontalSpacingCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public HorizontalSpacingCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.HorizontalSpacing();
            }
        }

        private class TopAlignCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public TopAlignCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.TopAlign();
            }
        }

        private class BottomAlignCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public BottomAlignCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.BottomAlign();
            }
        }

        private class VerticalCenterCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public VerticalCenterCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.VerticalCenter();
            }
        }

        private class VerticalCenterToFormCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public VerticalCenterToFormCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.VerticalCenterToForm();
            }
        }

        private class MaximumHeightCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public MaximumHeightCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.MaximumHeight();
            }
        }

        private class MinimumHeightCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public MinimumHeightCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.MinimumHeight();
            }
        }

        private class PreferredHeightCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public PreferredHeightCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.PreferredHeight();
            }
        }

        private class VerticalSpacingCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public VerticalSpacingCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.VerticalSpacing();
            }
        }

        private class PreferredSizeCommand : Command {
            private readonly MarkedElementsManagerClass _parent;

            public PreferredSizeCommand(MarkedElementsManagerClass parent) {
                _parent = parent;
            }

            public void Run() {
                _parent.PreferredSize();
            }
        }

        #endregion

        /// <summary>
        /// Adds a separator and then the Properties action at the given menu or toolbar location.
        /// </summary>
        public void AddToToolBar(string location, MenuAndToolbar tb) {
            tb.AddMenuSeperator(location);
            tb.AddItem(location, _propertiesButton);
        }
    }
}
