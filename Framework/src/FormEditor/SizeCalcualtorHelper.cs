namespace Framework.FormEditor {
	using System.Drawing;

	/// <summary>
	/// Summary description for SizeCalcualtorHelper.
	/// </summary>
	public interface SizeCalcualtorHelper {
		SizeF CalcStringSize(string s, Font font);
		/// <summary>
		/// Converts a size into the canvas's own units.
		/// </summary>
		SizeF ConvertSizeToCanvasSizes(SizeF size);
	}
}
