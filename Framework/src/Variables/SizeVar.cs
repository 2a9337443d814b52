/*
 * Exposes an integer size through a contained SizeFVar created with precision 0, truncating width
 * and height toward zero on read.
 */
namespace Framework.Variables {
	using Framework.UI;
	using System.Drawing;
	using Framework.Storage;

	/// <summary>
	/// Summary description for SizeVar.
	/// </summary>
	public class SizeVar : VariableContainerBase {
		private SizeFVar _baseVar;

		public SizeVar(string label,Size val) : base(label) {
			_baseVar = new SizeFVar(label, val, 0);
			AddContainedVariable(_baseVar);
		}

		public Size Val { 
			get { return new Size((int)_baseVar.Width, (int)_baseVar.Height); }
			set { _baseVar.Val = new SizeF(value.Width, value.Height); }
		}
	}
}
