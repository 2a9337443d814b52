using Framework.Collections;

namespace Framework.UI
{
	/// <summary>
	/// Shows available values next to selected ones.
	/// </summary>
	public interface MultiSelectFromListControl : ListControl
	{
		void SetSelectedValues(ListChangePublisher selectedValues);

		void SetAvailableValues( ListChangePublisher availableValues);

		void AllowSort( bool v);
	}
}
