/*
 * Hosts an editable canvas under a header row made of a bold title label and a toolbar, and keeps
 * the panel sized to fit the canvas. The nested canvas control converts the canvas size between
 * millimetres and screen pixels, paints the canvas through a buffered graphics bridge, and listens
 * for canvas changes so it can repaint and resize. Mouse and keyboard input goes through the
 * nested user object to whichever listener is current, which starts as the canvas. Drops of
 * element factories add elements at the converted drop point. A mark manager must be attached
 * before the properties shortcuts or the Delete key are used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Framework.FormEditor;
using Framework.Printing;
using Framework.UI.Positioning;
using Framework.UI.WindowsForms;

namespace Framework.FormEditor
{
	/// <summary>
	/// Also acts as the command given to the toolbar's section properties action; Run opens the
	/// canvas properties dialog.
	/// </summary>
	public class FormEditorControl : Panel, Command
	{
		System.Windows.Forms.Label _label = new System.Windows.Forms.Label();
		ToolBar _tb = new ToolBar();
		/// <summary>
		/// Lays the label and the toolbar out as the two columns of one row.
		/// </summary>
		GridPositioning _gp = new GridPositioning();
		CanvasControl _canvasControl;
		Framework.UI.WindowsForms.MenuAndToolbar.MenuAndToolbar _toolbar;
		
		public FormEditorControl(Canvas c)
		{
			// Created first because CalcSize, at the end of the constructor, reads its position
			// and size.
			_canvasControl = new CanvasControl(c);
			GridPositioning.Line line= _gp.AddLine();
			line.AddColumns(_label,_tb);
			_label.Font = new Font("Tahoma",8,FontStyle.Bold);
			_label.TextAlign = ContentAlignment.MiddleLeft;
			_toolbar = Framework.UI.WindowsForms.MenuAndToolbar.MenuAndToolbar.CreateToolBar(_tb);
			_tb.Divider = false;
			// The toolbar gets a fixed wide width and no docking, so it sits where the grid layout
			// puts it instead of filling the panel.
			_tb.Width = 1000;
			_tb.Dock = DockStyle.None;
			_tb.TextAlign = ToolBarTextAlign.Right;
			_label.Height = 21;
			_toolbar.AddItemToToolBar(Framework.Variables.ActionVariable.CreateEditAction(this,"Section Properties"));
			
			Controls.Add(_label);
			Controls.Add(_tb);
			Controls.Add(_canvasControl);

			// Every resize of the canvas, including those made in DrawingChanged, reruns CalcSize
			// so the panel keeps fitting it.
			_canvasControl.SizeChanged +=new EventHandler(_canvasControl_SizeChanged);
			
			_gp.SetSpacing(5,5);
			// Apply lays out the header row before CalcSize reads the toolbar's Bottom.
			_gp.Apply();
			CalcSize();

		}

		public string CanvasName
		{
			set
			{
				// The canvas control keeps the same text, which becomes the title of its
				// properties dialog.
				_label.Text = value+":";
				_canvasControl.Text = value+":";
				// The label is sized to its text and then forced to 23 high; the grid is reapplied
				// because the label's width changed.
				_label.Size = ControlHelper.GetSizeAcordingToText(_label);
				_label.Height = 23;
				_gp.Apply();
			}
		}
		
		bool _willBePrinted = false;
		public bool WillBePrinted
		{ get{return _willBePrinted;}
		  set
		  {
			  _willBePrinted = value;
			  _canvasControl.BackColor = _willBePrinted?Color.White:Color.FromArgb(234,234,234); 

		  }
		}

		private void _canvasControl_SizeChanged(object sender, EventArgs e)
		{
			CalcSize();
		}
		
		/// <summary>
		/// Places the canvas directly under the toolbar and sets the client area to the canvas
		/// width and the canvas bottom, so header and canvas fit with nothing to spare.
		/// </summary>
		private void CalcSize()
		{
			_canvasControl.Top = _tb.Bottom;
			ClientSize = new Size(_canvasControl.Size.Width, _canvasControl.Bottom);
		}

		public void AddCommandsToToolbar(Framework.UI.DisplayableVariable c)
		{
			_toolbar.AddItemToToolBar(c);
		}
		/// <summary>
		/// Registers this canvas with the manager; the properties shortcuts and the Delete key work
		/// through this manager.
		/// </summary>
		public void SetMarkManager(MarkedElementsManagerClass markedElementsManagerClass)
		{
			
			_canvasControl.SetMarkManager(markedElementsManagerClass);
		}

		public void RemoveMarkManager(MarkedElementsManagerClass markedElementsManagerClass)
		{
			_canvasControl.RemoveMarkManager(markedElementsManagerClass);

		}
		public void Run()
		{
			_canvasControl.ShowCanvasProperties();
		}
		/// <summary>
		/// Shows the canvas at its real size: the canvas works in millimetres, and this control
		/// converts to and from screen pixels using the display DPI.
		/// </summary>
		private class CanvasControl : Control, CanvasChangeListener, SizeCalculatorProvider
        {
			MyUser _user;
			Canvas _canvas;
			MarkedElementsManagerClass _markedManager;
			/// <summary>
			/// Read only in DrawingChanged; while true the control follows the canvas size.
			/// </summary>
			bool _autoResize = true;
			
			public CanvasControl(Canvas c) : base()
			{
				// Must run before MyUser is created, because MyUser's constructor takes the canvas
				// as its first listener.
				SetCanvas(c);
				_user = new MyUser(this);
				DoubleBuffered = true;
				DragNDrop.AddDropSupport(this,new dropSupport(this));
				SetStyle(ControlStyles.UserPaint, true);
				BackColor = Color.White;
				Paint +=new PaintEventHandler(CanvasControl_Paint);

				MouseDown += new MouseEventHandler(_user.MouseDown);
				MouseMove += new MouseEventHandler(_user.MouseMove);
				MouseUp += new MouseEventHandler(_user.MouseUp);
				KeyDown +=new KeyEventHandler(_user.KeyDown);
				KeyUp +=new KeyEventHandler(_user.KeyUp);
				DoubleClick +=new EventHandler(_user.DoubleClick);
				TabStop = false;
			}
			public void SetMarkManager(MarkedElementsManagerClass markedManager)
			{
				_markedManager = markedManager;
				_markedManager.AddCanvas(_canvas);
			}

			public void RemoveMarkManager(MarkedElementsManagerClass markedManager)
			{
				if(_markedManager == null){return;}
                _markedManager.RemoveCanvas(_canvas);
				_markedManager = null;
			}

			private void SetCanvas(Canvas canvas)
			{
				// Detaches from any previous canvas so that canvas no longer reports changes here.
				if( _canvas != null)
				{
					_canvas.RemoveCanvasChangeListener(this);
				}

				_canvas = canvas;
				_canvas.SetSizeCalcualtorProvider(this);
				_canvas.AddCanvasChangeListener(this);
				// Sizes the control in pixels from the canvas size in millimetres; at 96 DPI a
				// canvas 254 mm wide gives 960 pixels.
				Size = ConvertCanvasSizeToRealWorldSizes();
				Invalidate();
			}
			

			private void AddToCanvas(SimpleDrawableElement e, PointF location)
			{
				if( e is ALine.lineAsSimpleDrawableElement)
				{
					_canvas.AddLine(location);
				}
				else
				{
					_canvas.Add(e,location);
				}
			}

			private PointF ConvertPointToCanvasSizes (PointF p) 
			{
				return ConvertPointToCanvasSizes(p.X,p.Y);
			}
			private PointF ConvertPointToCanvasSizes(float x, float y) 
			{
				// A Graphics of this control supplies the DPI for the pixel-to-millimetre
				// conversion and is disposed after use.
				using(Graphics g = CreateGraphics())
				{
					return (new GraphicsBridgeToDrawingBoard(g,_canvas.SizeF.Width,_canvas.RightToLeft)).ConvertPointToCanvasSizes(x, y);
				}
			}
			private Size ConvertCanvasSizeToRealWorldSizes()
			{
				using(Graphics g = CreateGraphics())
				{
					return (new GraphicsBridgeToDrawingBoard(g,_canvas.SizeF.Width,_canvas.RightToLeft)).ConvertSizeFToWorldSize(_canvas.SizeF);
				}
			}

			protected override bool ProcessCmdKey(ref Message msg,Keys keyData)
			{
         
				// Alt+Enter is caught here, ahead of normal key handling, to open the properties
				// of the marked elements or of the canvas.
				if((keyData == (Keys.Alt|Keys.Enter)))
				{
					ShowProperties();
					return true;
				}
				return base.ProcessCmdKey(ref msg, keyData);
			}

			protected override bool ProcessDialogKey(Keys keyData)
			{
				// Reports Return as handled so it is not used for dialog processing such as a
				// form's accept button.
				if((keyData == Keys.Return))
				{
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}
			private void CanvasControl_Paint(object sender, PaintEventArgs e)
			{
				BufferedGraphicsContext currentContext;
				BufferedGraphics myBuffer;

				// Gets a reference to the current BufferedGraphicsContext
				currentContext = BufferedGraphicsManager.Current;
				// The buffer limit is set one pixel beyond the control's size so the whole client
				// area fits within the context's buffer.
				currentContext.MaximumBuffer = new Size(this.Width + 1, this.Height + 1);
               myBuffer = currentContext.Allocate(e.Graphics,
							this.ClientRectangle);

				// Draw to the back buffer
				myBuffer.Graphics.Clear(BackColor);
				// The back buffer is cleared to the back colour first: white for a canvas that
				// goes to print, light grey for the others.
				_canvas.Paint(new GraphicsBridgeToDrawingBoard(myBuffer.Graphics,_canvas.Width,_canvas.RightToLeft),true);

				// Render the contents of the BufferedGraphics instance to the screen
               myBuffer.Render(e.Graphics);
				// The buffer is released after each paint and a new one is allocated on the next.
				myBuffer.Dispose();

			}
			public void DrawingChanged() 
			{
				Invalidate();
				// Invalidate comes first so the content repaints even when the size stays the
				// same; a size change raises SizeChanged, which resizes the outer panel.
				if(_autoResize && Size != ConvertCanvasSizeToRealWorldSizes())
				{
					Size = ConvertCanvasSizeToRealWorldSizes();
				}
			}

			public SizeCalcualtorHelper GetSizeCalcualtorHelper()
			{
				using(Graphics g = CreateGraphics())
				{
					return new GraphicsBridgeToDrawingBoard(CreateGraphics(),_canvas.Width,_canvas.RightToLeft);
				}
			}

			public void ShowCanvasProperties() 
			{
				Framework.UI.DialogOkCancelForm f = Framework.UI.WindowsForms.Forms.GetOkCancelForm("{0} Properties",new object[]{Text});

				_canvas.ShowProperties(f);
				f.ShowDialog();
			}

			private void ShowMarkedElementsProperties()
			{
				Framework.UI.DialogOkCancelForm f = Framework.UI.WindowsForms.Forms.GetOkCancelForm("Property Sheet");

				_markedManager.ShowProperties(f);
				f.ShowDialog();
			}

			/// <summary>
			/// Opens the marked elements' properties when any are marked, otherwise the canvas
			/// properties; it reads the mark manager, so one must have been set.
			/// </summary>
			private void ShowProperties()
			{
				if(_markedManager.HasMarkedElements())
				{
					ShowMarkedElementsProperties();
				}
				else
				{
					ShowCanvasProperties();
				}	
			}
			#region Drag and drop

            #region Nested type: dropSupport

            /// <summary>
            /// Accepts only drops whose data holds a SimpleDrawableElementFactory and places the
            /// new element where it is dropped.
            /// </summary>
            private class dropSupport : DragNDrop.DropStrategy
			{
				CanvasControl _parent;

				public dropSupport(CanvasControl parent)
				{
					_parent = parent;
				}
				public bool AllowDrop(DragNDrop.DropDataObject dropData)
				{
					return dropData.IsTypeOf(typeof(SimpleDrawableElementFactory));
				}

				public void Drop(DragNDrop.DropDataObject dropData, Point location)
				{
					SimpleDrawableElementFactory factory = (SimpleDrawableElementFactory)dropData.GetData(typeof(SimpleDrawableElementFactory));
					// Converts the drop point from pixels to canvas millimetres, mirrored when the
					// canvas is right to left.
					PointF p = _parent.ConvertPointToCanvasSizes(location);
					
					// A line factory is not asked for an element; the canvas adds a line at the
					// point instead.
					if( factory is ALine.lineAsSimpleDrawableElement)
					{
						_parent._canvas.AddLine(p);
					}
					else
					{
						SimpleDrawableElement element = factory.CreateDrawableElement();
						// A factory that returns null adds nothing.
						if(element== null) return;
						_parent._canvas.Add(element,p);
					}
				}
			}

			#endregion

			#endregion

			#region Nested type: MyUser

            /// <summary>
            /// Turns the control's mouse and keyboard events into calls on the current listener,
            /// which starts as the canvas, can be swapped with SetListener and goes back to the
            /// canvas on ReleaseListener.
            /// </summary>
            private class MyUser : User
			{
				UserListener _listener;
				CanvasControl _parent;
				PointF _position = new PointF();
				bool _multipleControlSelect;
				bool _singleAxelMovement;
				bool _snapToGrid; 

				public MyUser(CanvasControl parent)
				{
					_parent = parent;
					SetListener(_parent._canvas);
					_parent.Cursor = Cursors.Default;
				}
				public void CursorResizeLeftRight()
				{
					_parent.Cursor = Cursors.SizeWE;
				}

				public void CursorResizeTopBottom()
				{
					_parent.Cursor = Cursors.SizeNS;
				}

				public void CursorResizeTopLefBottomRight()
				{
					_parent.Cursor = Cursors.SizeNWSE;
				}

				public void CursorResizeBottmLeftTopRight()
				{
					_parent.Cursor = Cursors.SizeNESW;
				}

				public void SetListener(UserListener listener)
				{
					_listener = listener;
				}

				public void ReleaseListener()
				{
					SetListener(_parent._canvas);	
					// After switching back to the canvas, a MouseMoved at the stored position is
					// sent to it right away.
					_listener.MouseMoved(this);
					_parent.Cursor = Cursors.Default;
				}

				/// <summary>
				/// Mouse position in canvas millimetres, updated on each MouseMove before the
				/// listener is told.
				/// </summary>
				public PointF Position
				{
					get{return _position;}
				}
				public void CursorMove()
				{
					_parent.Cursor = Cursors.Hand;
				}

				public bool SingleAxelMovement
				{
					// These read the live modifier state and need that key alone: with Ctrl and
					// Shift both held, all three give false.
					get{return (ModifierKeys == Keys.Control);}
				}

				public bool MultipleObjectSelect
				{
					get{return (ModifierKeys == Keys.Control);}
				}
				public bool SnapToGrid
				{
					get{return (ModifierKeys == Keys.Shift);}
				}
				public void MouseMove(object sender, MouseEventArgs e)
				{
					_position = _parent.ConvertPointToCanvasSizes(e.X,e.Y);
					_listener.MouseMoved(this);
				}

				public void MouseDown(object sender, MouseEventArgs e)
				{
					// Focus is taken so the key events below reach this control.
					_parent.Focus();
					_listener.MouseDown(this);
				}

				public void MouseUp(object sender, MouseEventArgs e)
				{
					_listener.MouseUp(this);
				}

				public void KeyDown(Object sender, KeyEventArgs e)
				{
					// Ctrl+P and Alt+Enter open properties and stop further handling of the key.
					if( (e.KeyCode == Keys.P && e.Control) ||
						(e.KeyCode == Keys.Enter && e.Alt)   )
					{
						_parent.ShowProperties();
						e.Handled = true;
						return;
					}
					if( e.KeyCode == Keys.Escape)
					{
						_listener.UserCanceled(this);
					}
					else
					{	
						// Every other key, Delete included, updates the stored modifier flags;
						// Delete also removes the marked elements.
						SetKeyboardObservers(e);
						if( e.KeyCode == Keys.Delete)
						{
							_parent._markedManager.RemoveMarkedElements();
						}
					}
				}

				private void SetKeyboardObservers(KeyEventArgs e)
				{
					_singleAxelMovement = e.Control;
					_multipleControlSelect = e.Control;
					_snapToGrid = e.Shift;
				}
				public void KeyUp(Object sender, KeyEventArgs e)
				{
					SetKeyboardObservers(e);
				}
				public void DoubleClick(object sender, EventArgs e)
				{
					_parent.ShowProperties();
				}
			}

			#endregion
		}
	}
}
