/*
 * Stores a size in a contained PointFVar, with X as the width and Y as the height. A separate
 * Height float variable is kept in step through a two-way binding so the height can be displayed
 * on its own. Only the point variable is added as serializable. After deserialization the height
 * is therefore copied back from the point.
 */
using System.Drawing;
using Framework.UI;
using System.Runtime.Serialization;
using Framework.Storage;
namespace Framework.Variables {
	#region Class Declaration
	public class SizeFVar : VariableContainerBase {
		private PointFVar _baseVar;
		private FloatVar _height;
		#region Constructors
		public SizeFVar(string label,SizeF val) : base(label) {
			// Same default precision as PointFVar.
			init(label, val, 9999);
			}

		public SizeFVar(string label, SizeF val,int persision) : base(label) {
			init(label, val, persision);
		}

		/// <summary>
		/// Starts from an empty size of 0 by 0.
		/// </summary>
		public SizeFVar(string label, int persision) : base(label) {
			init(label, new SizeF(), persision);
		}

		private void init(string label, SizeF val, int persision) {
			_baseVar = new PointFVar(label, new PointF(val.Width,val.Height), persision);
			AddContainedVariable(_baseVar);
			_height = new FloatVar("Height", _baseVar.Y);
			AddNonSerializableContainedVariable(_height);
			VariableBase.Bind2Variables(_baseVar, _height, new heightBinding(this));
		}
		#endregion Constructors
		#region Body
		public SizeF Val { 
			get { return new SizeF(_baseVar.Val); }
			set { _baseVar.Val = new PointF(value.Width, value.Height); }
		}


		private class heightBinding : VariableBinding {
			private SizeFVar _parent;
			public heightBinding(SizeFVar parent) {_parent = parent;}
			/// <summary>
			/// Copies the point's Y into the height variable.
			/// </summary>
			public void VariableAChanged() {_parent._height.Val = _parent.Height;}
			/// <summary>
			/// Writes the height variable back through Height, so the change is rounded and
			/// undoable on the point.
			/// </summary>
			public void VariableBChanged() {_parent.Height = _parent._height.Val;}
		}

		#region Properties
		public float Width {
			get { return _baseVar.X; }
			set { _baseVar.X = value; }
		}
		public float Height {
			get { return _baseVar.Y; }
			set {_baseVar.Y = value; }
		}
		#endregion Properties
		public void DisplayHeight(Area area) {
			area.Add(_height);
		}

		public override void Display(ControlFactory ui) {
			_baseVar.Display(ui);
		}
		#region Serialization Methouds
		public override void DeSerialize(SerializationInfo info, string name) {
			base.DeSerialize(info, name);
			// Needed because PointFVar.DeSerialize assigns its value without raising a change,
			// which the binding would need to update the height.
			_height.Val = _baseVar.Val.Y;
		}

		#endregion Serialization Methouds
		#endregion Body
	}
	#endregion Class Declaration
}
