/*
 * Wraps a WinForms control as a resizable positional element, so grid layouts and bindings can
 * move and size it through float coordinates. Setters truncate to whole pixels, so 10.7 becomes
 * 10, and they skip the assignment when the truncated value already matches. Bottom and Right are
 * derived from Top and Left plus the current size, and setting them moves the control while
 * keeping its size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Framework.UI.Positioning;

namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
	public class ControlBridgeToPositionalElement : ResizablePositionElement 
	{
		private Control _c;

		public ControlBridgeToPositionalElement( Control c )
		{
			this._c = c;
		}

		/// <summary>
		/// Returns one element per control, in the same order; an empty array gives an empty
		/// result.
		/// </summary>
		public static PositionalElement[] Create( params Control[] controls )
		{
			PositionalElement[] retVal = new PositionalElement[ controls.GetLength( 0 ) ];
			for (int i = 0 ;i < controls.GetLength( 0 ) ; i++ )
				retVal[i] = new ControlBridgeToPositionalElement( controls[i] );

			return retVal;
		}


		#region PositionalElement Members

		public float Left
		{
			get
			{
				return _c.Location.X;
			}
			set
			{
				Point p = _c.Location;
				if (p.X != (int) value )
					_c.Location = new Point( (int) value , _c.Location.Y );
			}
		}

		public float Top
		{
			get
			{
				return _c.Location.Y;
			}
			set
			{
				Point p = _c.Location;
				if (p.Y != (int) value )
					_c.Location = new Point( _c.Location.X , (int) value );
			}
		}

		public float Width
		{
			get
			{
				return _c.Size.Width;
			}
			set
			{
				if (_c.Size.Width != (int) value )
					_c.Size = new Size( (int) value , _c.Height);
			}
		}

		public float Height
		{
			get
			{
				return _c.Size.Height;
			}
			set
			{
				if (_c.Size.Height != (int) value )
					_c.Size = new Size( _c.Width , (int) value );
			}
		}

		public float Bottom
		{
			get
			{
				return this.Top + this.Height;
			}
			set 
			{	
				// Uses the current Height, so with Height 30, setting Bottom to 100 puts Top at
				// 70.
				this.Top = value - Height;
			}
		}

		public float Right
		{
			get
			{
				return Left + Width;
			}
			set
			{
				Left = value - Width;
			}
		}

		public void SetWidth(float value)
		{
			Width = value;
		}

		public void SetHeight(float value)
		{
			Height = value;
		}


		public override string ToString() 
		{
			return String.Format("{0} {1}", this._c.ToString() , _c.Size.ToString() );
		}
		#endregion

	}
}
