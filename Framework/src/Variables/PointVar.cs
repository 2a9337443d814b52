/*
 * Exposes an integer point stored in a contained PointFVar created with precision 0. The getter
 * truncates each coordinate toward zero, and the setter goes through the float variable's rounding
 * and undo.
 */
namespace Framework.Variables {
	using Framework.UI;
	using Framework.Storage;
	using System.Drawing;

	/// <summary>
	/// Summary description for PointVar.
	/// </summary>
	public class PointVar : VariableContainerBase {
		private PointFVar _baseVar;

		public PointVar(string label,Point val) : base(label) {
			_baseVar = new PointFVar(label, new PointF(val.X, val.Y), 0);
			AddContainedVariable(_baseVar);
		}

		public Point Val { 
			get { return new Point((int)_baseVar.X, (int)_baseVar.Y); }
			set { _baseVar.Val = new PointF(value.X, value.Y); }
		}
	}
}
