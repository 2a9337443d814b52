/*
 * Wraps a translatable ObjectVar whose options are all StringAlignment values, defaulting to Near
 * when no value is given, and exposes it as a typed StringAlignment.
 */
namespace Framework.Variables {
	using System;
	using Framework.UI;
	using System.Drawing;
	using Framework.Storage;

	/// <summary>
	/// Summary description for StringAlignmentVar.
	/// </summary>
	public class StringAlignmentVar : VariableContainerBase {
		private ObjectVar _baseVar;

		public StringAlignmentVar(string label,StringAlignment val) : base(label) {
			init(label, val);
		}
		public StringAlignmentVar(string label) : base(label) {
			init(label, StringAlignment.Near);
		}

		private void init(string label, StringAlignment val) {
			_baseVar = ObjectVar.CreateTranslatable(label, val, Enum.GetValues(typeof(StringAlignment)));
			AddContainedVariable(_baseVar);
		}

		public StringAlignment Val { 
			// The cast holds because every offered option is a StringAlignment.
			get { return (StringAlignment)_baseVar.Val; }
			set { _baseVar.Val = value; }
		}
	}
}
