/*
 * Three ways to react when the user asks to edit an item: ignore it, forward it to an
 * EditableItem, or show a Displayable in an OK/Cancel dialog. The last two ignore items of any
 * other type.
 */
using System.Windows.Forms;
using Framework.UI.WindowsForms;

namespace Framework.UI
{
	class UserEditStrategyMoke: UserEditStrategy
	{
		#region UserEditStrategy Members

		public void UserAskedToEditItem(object o)
		{
		}

		#endregion
	}

	class EditableItemEditStrategy: UserEditStrategy
	{
		#region UserEditStrategy Members

		public void UserAskedToEditItem(object o)
		{
			EditableItem item = o as EditableItem;
			if(item != null)
				item.UserAskedToEdit();
		}

		#endregion
	}

	class displayableEditStrategy: UserEditStrategy
	{
		#region UserEditStrategy Members

		public void UserAskedToEditItem(object o)
		{
			Displayable displayable = o as Displayable;
			if(displayable == null)
				return;

			// The item displays itself into the form, which is then shown modally; the dialog
			// result is not checked here.
			DialogOkCancelForm form = Forms.GetOkCancelForm("Edit {0}", new object[] { displayable }, new DisplayableVariable[0]);
			displayable.Display(form);
			form.ShowDialog();
		}

		#endregion
	}



}
