/*
 * A point variable whose changes are undoable. Setting Val rounds the point to the configured
 * precision. Only if the rounded point differs from the current one does it register a command,
 * whose Run and Undo assign the new or old point and raise the change notification. Attached
 * controls receive the value when added and on each refresh, and edits from controls flow back
 * through Val.
 */
namespace Framework.Variables {
	using System;
	using System.Runtime.Serialization;
	using Framework.UI;
	using System.Drawing;
	using Framework.Storage;

	/// <summary>
	/// Summary description for PointFVar.
	/// </summary>
	public class PointFVar : VariableBase,DisplayableVariable {
		private PointF _val;
		/// <summary>
		/// Passed to Framework.Math.Round on every set; PointVar and SizeVar construct with 0.
		/// </summary>
		private int _persision = 9999;

		public PointFVar(string label,PointF val) : base(label) {
			_val = val;
		}

		public PointFVar(string label, PointF val, int persision) : base(label) {
			_val = val;
			_persision = persision;
		}

		public PointF Val { 
			get { return _val; }
			set {
				PointF newVal = Framework.Math.Round(value, _persision);
				// The comparison is made after rounding, so a point that rounds to the current
				// value registers nothing.
				if (!_val.Equals(newVal)) {
					// The old value is read before the command exists, so Undo restores the point
					// as it was at this set.
					RegisterValueUpdate(new myUndoCommand(this, newVal, Val));
				}
			}
		}

		/// <summary>
		/// Skips rounding and undo registration; only the undo commands call it.
		/// </summary>
		private void SetVal(PointF newValue) {
			_val = newValue;
			MyValueChanged();
		}


		public float X {
			get { return _val.X; }
			// Goes through Val, so changing one coordinate is rounded and undoable like a full
			// set.
			set { Val = new PointF(value, _val.Y);}
		}
		public float Y {
			get { return _val.Y; }
			set { Val = new PointF(_val.X, value);}
		}

		public override void Display(ControlFactory ui) {
			ui.AddPointFControl(new myControlListener(this));
		}
		private void SetControl(PointFControl c) {
			c.SetValue(Val);
			base.SetControl(c);
		}

		protected override void RefreshValueToUI() {
			foreach (PointFControl c in Controls) {
				c.SetValue(Val);
			}
		}
	
		/// <summary>
		/// Writes two entries, under name and under name followed by " persision"; DeSerialize
		/// reads both back.
		/// </summary>
		public override void Serialize(SerializationInfo info, string name) {
			info.AddValue(name, _val);
			info.AddValue(name + " persision", _persision);
		}

		/// <summary>
		/// Assigns the fields directly, with no change notification and no undo entry.
		/// </summary>
		public override void DeSerialize(SerializationInfo info, string name) {
			_val = (PointF)info.GetValue(name, typeof (PointF));
			_persision = info.GetInt32(name + " persision");
		}

		public override void SaveTo(Saver saver, string name) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void LoadFrom(Loader loader, string name) {
			throw new Exception("The method or operation is not implemented.");
		}
		
		private class myUndoCommand : UndoableCommand {
			private PointFVar _parent;
			private PointF _newVal;
			private PointF _oldVal;

			public myUndoCommand(PointFVar parent, PointF newVal, PointF oldVal) {
				_parent = parent;
				_newVal = newVal;
				_oldVal = oldVal;
			}
			
			public void Undo() {
				_parent.SetVal(_oldVal);
			}

			public void Run() {
				_parent.SetVal(_newVal);
			}
		}

		private class myControlListener : PointFControlListener {
			private PointFVar _parent;
			public myControlListener(PointFVar parent) {
				_parent = parent;
			}

			public void ValueChanged(PointF newValue) {
				_parent.Val = newValue;
			}

			public void AddControl(PointFControl c) {
				_parent.SetControl(c);
			}
		}
	}
}
