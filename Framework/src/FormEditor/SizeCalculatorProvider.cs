namespace Framework.FormEditor {
	/// <summary>
	/// Summary description for SizeCalculatorProvider.
	/// </summary>
	public interface SizeCalculatorProvider {
		SizeCalcualtorHelper GetSizeCalcualtorHelper();
	}
}
