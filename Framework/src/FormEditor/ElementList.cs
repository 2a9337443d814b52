/*
 * Declares a list of available element factories, grouped by owner so that one owner's entries can
 * be removed together or one at a time.
 */
namespace Framework.FormEditor {
	using Framework.Collections;
	using Framework.UI;
	using Framework.UI.Positioning;

	/// <summary>
	/// Summary description for ElementList.
	/// </summary>
	public interface ElementList {
		void AddAvailbleElement(object owner, SimpleDrawableElementFactory element);
		void RemoveOwnerElements(object owner);
		void RemoveElement(object owner, SimpleDrawableElementFactory element);
		void RefreshItemsNames();
	}	
}
