/*
 * Keeps one control's position or size in step with another's. Each binding hooks the anchor
 * control's SizeChanged and LocationChanged events and reruns a strategy on the target; the
 * strategy also runs once at creation. Align and match strategies set the target outright from the
 * source. The Bind strategies remember the last source edge or size and shift the target by the
 * change, keeping whatever offset it had. Binding objects are not stored anywhere; the anchor's
 * event handlers keep them reachable for as long as the anchor is.
 */
using System;
using System.Windows.Forms;

using Framework.UI.Positioning;

namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
	public class ControlToControlBinding
	{
		private ControlToControlBinding( Control anchor , BindingStrategy strategy)
		{
			this.Init( anchor , strategy );
		}

		private void Init( Control anchor, BindingStrategy strategy)
		{
			_stategy = strategy;
			// Both events trigger the same strategy, so a strategy that tracks only one value does
			// nothing when the other changes.
			anchor.SizeChanged += new EventHandler( this.OnControlSizeChanged );
			anchor.LocationChanged += new EventHandler( this.OnControlLocationChanged );
			// Runs the strategy immediately: align and match strategies position the target now,
			// while delta strategies find no change and only refresh their remembered value.
			this.Apply();	
		}
		private void Apply()
		{
			_stategy.ApplyChange();
		}

		private void OnControlLocationChanged(object sender, EventArgs e)
		{
			this.Apply();
		}

		private void OnControlSizeChanged(object sender, EventArgs e)
		{
			this.Apply();
		}

		private BindingStrategy _stategy;

		#region Methods

		/// <summary>
		/// Convert the controls into ResizablePositionElement.
		/// As long as there is a bridge to ResizablePositionElement's method
		/// any change to the source ResizablePositionElement will cause a
		/// change in the dazination ResizablePositionElement
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		public static ResizablePositionElement ConvertControlToPositionalElement(Control c)
		{
			// Each call makes a new wrapper that reads the control's live location and size, so
			// separate wrappers for one control always agree.
			return new ControlBridgeToPositionalElement( c );
		}

		public static void AlignToRight(Control source, Control target)
		{
			new ControlToControlBinding( source , new AlignToRightStrategy( ConvertControlToPositionalElement(source) , ConvertControlToPositionalElement(target) ) );
		}
		public static void AlignToButtom(Control source, Control target)
		{
			new ControlToControlBinding( source , new AlignToButtomStrategy( ConvertControlToPositionalElement(source) , ConvertControlToPositionalElement(target) ) );
		}
		/// <summary>
		/// Match source and target widths
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		public static void MatchWidth(Control a, Control b)
		{
			// Binding in both directions mirrors a width change on either control; the echo stops
			// because the wrapper skips assigning a width equal to the current one.
			new ControlToControlBinding( a , new MatchWidthStrategy( ConvertControlToPositionalElement(a) , ConvertControlToPositionalElement(b) ) );
			new ControlToControlBinding( b , new MatchWidthStrategy( ConvertControlToPositionalElement(b) , ConvertControlToPositionalElement(a) ) );
		}

		public static void BindHeightToBottom( Control source, Control target )
		{
			new ControlToControlBinding( source , new BindHeightToBottomClass( ConvertControlToPositionalElement(source) , ConvertControlToPositionalElement(target) ) );
		}
		public static void BindWidthToRight( Control source, Control target )
		{
			new ControlToControlBinding( source , new BindWidthToRightClass( ConvertControlToPositionalElement(source) , ConvertControlToPositionalElement(target) ) );
		}
		public static void BindLeftToRight( Control source, PositionalElement target){
			new ControlToControlBinding( source , new BindLeftToRightClass( ConvertControlToPositionalElement(source) , target ));
		}
		public static void BindLeftToRight( Control source, Control target )
		{
			BindLeftToRight( source , ConvertControlToPositionalElement(target));
		}

		public static void BindLeftToWidth( Control source, PositionalElement target){
			new ControlToControlBinding( source , new BindLeftToWidthClass( ConvertControlToPositionalElement(source) , target ));
		}
		public static void BindLeftToWidth( Control source, Control target )
		{
			BindLeftToWidth( source , ConvertControlToPositionalElement(target));
		}

		public static void BindTopToBottom( Control source, Control target){
			BindTopToBottom( source , ConvertControlToPositionalElement(target));
		}
		public static void BindTopToBottom( Control source, PositionalElement target)
		{
			new ControlToControlBinding( source , new BindTopToBottomClass( ConvertControlToPositionalElement(source) , target ));
		}

		public static void BindTopToHeight( Control source, Control target){
			BindTopToHeight( source , ConvertControlToPositionalElement(target));
		}
		public static void BindTopToHeight( Control source, PositionalElement target)
		{
			new ControlToControlBinding( source , new BindTopToHeightClass( ConvertControlToPositionalElement(source) , target ));
		}

		public static void BindLocationToBottomRight(Control source, PositionalElement target)
		{
			// Two independent bindings are registered on source, one for horizontal and one for
			// vertical movement.
			BindLeftToRight( source , target ); 
			BindTopToBottom( source , target );
		}
		public static void BindLocationToSize(Control source, PositionalElement target)
		{
			BindLeftToWidth( source , target ); 
			// Again two bindings, so the target follows changes to both the width and the height
			// of source.
			BindTopToHeight( source , target );
		}

		public static void BindSizeToBottomRight(Control source, Control target)
		{
			BindWidthToRight( source , target ); 
			BindHeightToBottom( source , target );
		}

		#endregion


		#region Nested Classes

		// Use the Strategy pattern to reduce code duplication and
		// to clear things up.
		private interface BindingStrategy{
			/// <summary>
			/// The single operation each binding reruns on every source event; it reads the source
			/// and writes the target.
			/// </summary>
			void ApplyChange();
		}

		/// <summary>
		/// Align the controls next to each other.
		/// </summary>
		private class AlignToRightStrategy : BindingStrategy
		{
			private PositionalElement _source;
			private PositionalElement _target;

			#region Methods

			public AlignToRightStrategy(PositionalElement source, PositionalElement target)
			{
				this._source = source;
				this._target = target;
			}
			public void ApplyChange()
			{
				// The one-pixel gap keeps the target just right of the source: a source at Left 10
				// with Width 80 puts the target at 91.
				this._target.Left = this._source.Left + this._source.Width + 1;
			}

			#endregion

		}

		/// <summary>
		/// Align the controls next to each other.
		/// </summary>
		private class AlignToButtomStrategy : BindingStrategy
		{
			private PositionalElement _source;
			private PositionalElement _target;

			#region Methods

			public AlignToButtomStrategy(PositionalElement source, PositionalElement target)
			{
				this._source = source;
				this._target = target;
			}

			public void ApplyChange()		
			{
				// The same one-pixel gap applies vertically: Top 20 with Height 30 puts the
				// target's Top at 51.
				this._target.Top = this._source.Top + this._source.Height + 1;
			}
			#endregion

		}

		private class MatchWidthStrategy : BindingStrategy
		{
			private PositionalElement _source;
			private ResizablePositionElement _target;

			#region Methods

			public MatchWidthStrategy( PositionalElement source , ResizablePositionElement target )
			{
				this._source = source;
				this._target = target;
			}

			public void ApplyChange()
			{
				_target.SetWidth( _source.Width );
			}

			#endregion

		}

		private class BindHeightToBottomClass : BindingStrategy
		{
			private PositionalElement _source;
			private ResizablePositionElement _target;
			/// <summary>
			/// Last seen source bottom edge; ApplyChange compares against it and refreshes it after
			/// every call.
			/// </summary>
			private float _oldBottom;

			public BindHeightToBottomClass( PositionalElement source , ResizablePositionElement target )
			{
				this._source = source;
				this._target = target;
				_oldBottom = source.Top + source.Height;
			}

			#region Methods

			public void ApplyChange()
			{
				if (_oldBottom != this._source.Top + this._source.Height )
					_target.SetHeight( _target.Height + ( _source.Top + _source.Height ) - _oldBottom );

				_oldBottom = this._source.Top + this._source.Height;
			}

			#endregion

		}

		private class BindWidthToRightClass : BindingStrategy
		{
			private PositionalElement _source;
			private ResizablePositionElement _target;
			private float _oldRight;

			public BindWidthToRightClass( PositionalElement source , ResizablePositionElement target )
			{
				this._source = source;
				this._target = target;
				_oldRight = source.Left + source.Width;
			}

			#region Methods
			public void ApplyChange()
			{
				if (_oldRight != this._source.Left + this._source.Width )
					_target.SetWidth( _target.Width + ( _source.Left + _source.Width ) - _oldRight );

				_oldRight = this._source.Left + this._source.Width;
			}

			#endregion

		}

		private class BindLeftToRightClass : BindingStrategy
		{
			private PositionalElement _source;
			private PositionalElement _target;
			private float _oldRight;

			public BindLeftToRightClass( PositionalElement source , PositionalElement target )
			{
				this._source = source;
				this._target = target;
				_oldRight = source.Left + source.Width;
			}

			#region Methods

			public void ApplyChange()
			{
				if (_oldRight != _source.Left + _source.Width )
					_target.Left +=  _source.Left + _source.Width  - _oldRight;

				_oldRight = this._source.Left + this._source.Width;
			}
			#endregion

		}

		private class BindLeftToWidthClass : BindingStrategy
		{
			private PositionalElement _source;
			private PositionalElement _target;
			private float _oldWidth;

			public BindLeftToWidthClass( PositionalElement source , PositionalElement target )
			{
				this._source = source;
				this._target = target;
				_oldWidth = source.Width;
			}

			#region Methods

			public void ApplyChange()
			{
				if (_oldWidth != _source.Width )
					_target.Left +=  _source.Width - _oldWidth;

				_oldWidth = this._source.Width;
			}
			#endregion

		}

		private class BindTopToBottomClass : BindingStrategy
		{
			private PositionalElement _source;
			private PositionalElement _target;
			private float _oldBottom;

			public BindTopToBottomClass( PositionalElement source , PositionalElement target )
			{
				this._source = source;
				this._target = target;
				_oldBottom = source.Top + source.Height;
			}

			#region Methods

			public void ApplyChange()
			{
				if (_oldBottom != _source.Top + _source.Height )
					_target.Top +=  _source.Top + _source.Height - _oldBottom;

				_oldBottom = this._source.Top + this._source.Height;
			}

			#endregion

		}

		private class BindTopToHeightClass : BindingStrategy
		{
			private PositionalElement _source;
			private PositionalElement _target;
			private float _oldHeight;

			public BindTopToHeightClass( PositionalElement source , PositionalElement target )
			{
				this._source = source;
				this._target = target;
				_oldHeight = source.Height;
			}

			#region Methods

			public void ApplyChange()
			{
				if (_oldHeight != _source.Height )
					_target.Top +=  _source.Height - _oldHeight;

				_oldHeight = this._source.Height;
			}
			#endregion

		}
		#endregion
	}
}
