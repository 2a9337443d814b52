/*
 * Lays out controls supplied by displayable variables in a two-column grid on a WinForms control,
 * and grows a chosen control when the grid does not fit. Each row holds a label in column 0 and,
 * in column 1, a nested grid with that row's controls. AdvanceLine opens a row and queues the
 * previous row's nested grid for layout. Controls are only collected while variables are added.
 * Apply positions them and then adds them to the host, and after that RefreshLayout can reflow the
 * grid when a label's text changes its size.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using Framework.UI.Positioning;

namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
	public class ControlBridgeToArea : Area, WFControlFactoryParent
	{
		private static int _lineHeight = 25;
		private static int _leftPadding = 3;
		private static int _topPadding = 6;

		private	int _lineNum = -1;
		private Framework.UI.Positioning.GridPositioning.Line _currentLine;
		private GridPositioning _layout = new GridPositioning();

		private Control _control;
		private int _xPosition;
		private WFControlFactory _myDisplayHelper;
		private System.Windows.Forms.Control _control2Enlarge;

		private ArrayList _controlsToAdd = new ArrayList();
		private ArrayList _controLines = new ArrayList();

		private GridPositioning _currentControlLineGrid = new GridPositioning();
		private GridPositioning.Line _currentControlLine;

		
		private ArrayList _labels = new ArrayList();

		/// <summary>
		/// Set once a row is opened, and cleared before each variable is displayed and before each
		/// label, so a variable's label and its controls land on the same row instead of each
		/// opening a new one.
		/// </summary>
		private bool _lineAdvanced;
		/// <summary>
		/// Lets consecutive action controls share one row; any label or ordinary control clears it.
		/// </summary>
		private bool _lastControlWasButton;
		private bool _wasInited;

		public ControlBridgeToArea( Control p )
		{
			this._control = p;
			this._layout.SetSpacing( 10 , 7 );
			this._myDisplayHelper = new WFControlFactory( this );
			this._control2Enlarge = p;
		}

		/// <summary>
		/// Controls are placed in p and measured against p's client area, but any growth is applied
		/// to control2Enlarge, for example an enclosing window.
		/// </summary>
		public ControlBridgeToArea( System.Windows.Forms.Control p , System.Windows.Forms.Control control2Enlarge)
		{
			this._control = p;
			this._layout.SetSpacing( 10 , 7 );
			this._myDisplayHelper = new WFControlFactory( this );
			this._control2Enlarge = control2Enlarge;
		}


		private void init()
		{
			this._currentControlLine = this._currentControlLineGrid.AddLine();
		}

		


		private void AdvanceLine()
		{
			if (_lineAdvanced)
				return;
			_lineNum ++;
			this._currentLine = _layout.AddLine();
			_xPosition = _leftPadding;
			// The finished row's nested grid is kept so RefreshPositionsAndSizes can lay it out.
			_controLines.Add(_currentControlLineGrid);
			_currentControlLineGrid = new GridPositioning();
			_currentControlLine = _currentControlLineGrid.AddLine();
			_lineAdvanced = true;
		}

		public void Add(params DisplayableVariable[] vars )
		{
			foreach (DisplayableVariable v in vars )
			{
				_lineAdvanced = false;
				v.Display( this._myDisplayHelper );
			}
		}

		public void AddControl(Control c )
		{
			this._lastControlWasButton = false;
			this.AdvanceLine();
			_currentControlLine.AddColumns( c );
			_controlsToAdd.Add( c );
			// Column 1 of the current row always points at that row's nested grid of controls.
			_currentLine.SetColumn( 1 , _currentControlLineGrid );
		}
		public Label AddLabel()
		{
			this._lastControlWasButton = false;
			this._lineAdvanced = false;
			this.AdvanceLine();
			System.Windows.Forms.Label l = new System.Windows.Forms.Label();

			// Starts one pixel wide; the label bridge resizes it to its text when the label is
			// set.
			l.Width = 1;

			this._controlsToAdd.Add( l );
			_currentLine.SetColumn( 0 , l );
			this._labels.Add( l );
			return new ControlBridgeToLabel( l , this );
		}

		private void CalcLabelsWidth()
		{
			foreach (System.Windows.Forms.Label l in this._labels )
				l.Size = ControlHelper.GetSizeAcordingToText( l );
		}

		/// <summary>
		/// Set the size settings according to control
		/// </summary>
		public void Apply()
		{
			// Forces one more advance so the last row's nested grid is queued; without it that
			// row's controls would never be positioned.
			this._lineAdvanced = false;
			this.AdvanceLine();
			this._wasInited = true;

			this.RefreshPositionsAndSizes();
			
			Control[] arr =  (Control[]) _controlsToAdd.ToArray( typeof( Control ));
			foreach (Control c in arr )
				_control.Controls.Add( c );
		}

		private void RefreshPositionsAndSizes()
		{
			foreach (GridPositioning p in this._controLines)
			{
				p.SetSpacing( 6, 6 );
				p.Apply();
			}

			this._layout.Apply();

			this._layout.Top = _topPadding;
			this._layout.Left = _leftPadding;

			// Grows only by the overflow and never shrinks: with the grid bottom at 200 and a
			// client height of 180, the height grows by 200 + 6 - 180 = 26.
			this._control2Enlarge.Height += Math.Max( (int) _layout.Bottom + 6 - this._control.ClientRectangle.Height , 0);
			this._control2Enlarge.Width += Math.Max( (int) _layout.Width + 6 - this._control.ClientRectangle.Width , 0);
		}

		public void AddActionControl(Control c )
		{
			if (!this._lastControlWasButton )
			{
				this._lineAdvanced = false;
				this.AdvanceLine();
			}

			_currentControlLine.AddColumns( c );
			_controlsToAdd.Add( c );
			_currentLine.SetColumn( 1 , _currentControlLineGrid );

			this._lastControlWasButton = true;
		}

		public void RefreshLayout()
		{
			if (!this._wasInited )
				return;
			this.RefreshPositionsAndSizes();
		}
	}
}
