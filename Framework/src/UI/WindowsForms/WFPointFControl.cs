/*
 * Edits a PointF through two decimal text boxes that share one label. Each box has its own decimal
 * bridge whose listener replaces one coordinate of _val and keeps the other. SetInternalValue then
 * reports the point only when it differs from _val. SetValue sets _val first and then pushes both
 * coordinates into the bridges.
 */
using System;
using System.Windows.Forms;
using Framework.UI;
using System.Drawing;

namespace Framework.UI.WindowsForms
{
	class WFPointFControl : PointFControl
	{
		private DecimalControl _xControl;
		private DecimalControl _yControl;

		private PointFControlListener _listener;

		public WFPointFControl(TextBox tbX, TextBox tbY, Framework.UI.WindowsForms.Label l, PointFControlListener listener)
		{

			// Both bridges get the same label l, which SetLabel, SetEnabled and SetVisible also
			// reach through _label.
			_xControl = new TextBoxBridgeToDecimalControl(tbX, new xListener(this), l);
			_yControl = new TextBoxBridgeToDecimalControl(tbY, new yListener(this), l);
			_listener = listener;
			_label = l;
			_listener.AddControl(this);
		}


		private void SetInternalValue(System.Drawing.PointF p)
		{
			// For example, with _val at (1,2), an X edit to 3 gives (3,2), which differs and is
			// reported; an edit back to the same value is not.
			if (p != _val)
			{
				_val = p;
				_listener.ValueChanged(p);
			}
		}

		#region PointFControl Members

		private class xListener : DecimalControlListener
		{
			private WFPointFControl _parent;
			public xListener(WFPointFControl parent)
			{
				_parent = parent;
			}
			#region DecimalControlListener Members

			public void ValueChanged(decimal newValue)
			{
				_parent.SetInternalValue(new PointF(Framework.FrameWorkTypes.Decimal.ToFloat(newValue), _parent._val.Y));
			}

			/// <summary>
			/// Left empty because the point control registers itself with the outer listener
			/// instead.
			/// </summary>
			public void AddControl(DecimalControl c)
			{
			}

			#endregion
		}

		private class yListener : DecimalControlListener
		{
			private WFPointFControl _parent;
			public yListener(WFPointFControl parent)
			{
				_parent = parent;
			}
			#region DecimalControlListener Members

			public void ValueChanged(decimal newValue)
			{
				_parent.SetInternalValue(new PointF(_parent._val.X,Framework.FrameWorkTypes.Decimal.ToFloat(newValue)));
			}

			public void AddControl(DecimalControl c)
			{
			}

			#endregion
		}

		public void SetValue(System.Drawing.PointF val)
		{
			// _val is set before the boxes, so if a bridge reports the pushed value back, it
			// matches _val and is not reported again.
			_val = val;
			// The decimal casts throw OverflowException for NaN or infinite coordinates.
			_xControl.SetValue((decimal)_val.X);
			_yControl.SetValue((decimal)_val.Y);
		}

		private PointF _val;

		private Label _label;
		public void SetLabel(string label)
		{
			_label.SetLabel(label);
		}

		public void SetEnabled(bool v)
		{
			_label.SetEnabled(v);
			_xControl.SetEnabled(v);
			_yControl.SetEnabled(v);
		}

		public void SetVisible(bool v)
		{
			_label.SetVisible(v);
			_xControl.SetVisible(v);
			_yControl.SetVisible(v);
		}

		/// <summary>
		/// The shared label has no read-only state, so only the two boxes are passed the flag.
		/// </summary>
		public void SetReadOnly(bool v)
		{
			_xControl.SetReadOnly(v);
			_yControl.SetReadOnly(v);
		}

		#endregion
	}
}
