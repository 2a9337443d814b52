/*
 * Declares list items that take a label and a description, objects that display themselves into
 * such an item, and commands that can be selected, activated and grouped into named subtrees by a
 * provider.
 */
namespace Framework.OldFramework.Windows.Forms {
	using Framework.UI;
	public interface IDisplayableInList {
		void DisplayInList(IListItem toThisListItem);
	}

	public interface IListItem : IconableItem {
		void SetLabel(string label);
		void SetDescription(string Description);
	}

	public interface IListItemCommandCompositeProvider {
		void ProvideList(IListItemCommandComposite toMe);
	}
	public interface IListItemCommandComposite { 
		void Add(IListItemCommand command);
		IListItemCommandComposite CreateSubTree(string name);
	}
	public interface IListItemCommand : IDisplayableInList {
		void Selected();
		void Activated();
	}
}
