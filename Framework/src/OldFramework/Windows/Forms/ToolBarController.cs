/*
 * Wraps a WinForms ToolBar so commands can appear as buttons or drop-down menus and run when
 * clicked. Each command is handed its button or menu item through DisplayInList, and that item
 * serves as the command's IListItem and IconableItem. Clicks return through the toolbar's single
 * ButtonClick handler, which calls the button's Activated. Plain command buttons are recorded per
 * owner so that one owner's buttons can be removed together. Drop-downs and separators are not
 * recorded. Every button takes its image index from the shared ImageProvider list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Framework.Collections;
using Framework.UI;
using Control=System.Windows.Forms.Control;

namespace Framework.OldFramework.Windows.Forms
{
	public class ToolBarController : UICommandPallete
	{
		/// <summary>
		/// The wrapped toolbar; every button is added to, and removed from, its Buttons collection.
		/// </summary>
		ToolBar tb;
		/// <summary>
		/// Maps each owner passed to Add to the buttons created for it; Add is the only method that
		/// records anything here.
		/// </summary>
		private readonly OwnerCollection _ownersCollection = new OwnerCollection();
		public ToolBarController(System.Windows.Forms.ToolBar toolBar)
		{
			tb = toolBar;
			// Buttons store ImageIndex values that index into this shared list, so the toolbar has
			// to use the same list.
			tb.ImageList = ImageProvider.ImageList;
			// One handler serves every button; it forwards the click to whichever button raised
			// it.
			tb.ButtonClick += new ToolBarButtonClickEventHandler(tb_ButtonClick);
		}

		static public ToolBarController CreateToolBar(Control control , DockStyle dock)
		{
			ToolBar tb = new ToolBar();
			tb.Dock = dock;
			tb.Appearance  = ToolBarAppearance.Flat;
			control.Controls.Add(tb);
			return new ToolBarController(tb);
		}
		/// <summary>
		/// Does exactly what CreateToolBar does; no menu is created here.
		/// </summary>
		static public ToolBarController CreateToolBarWithMenues(Control control , DockStyle dock)
		{
			return CreateToolBar(control, dock);
		}

		public void Add(object owner , IListItemCommand listItem)
		{
			// The button is built before it is recorded and shown; its constructor passes it to
			// the command through DisplayInList.
			myToolBarButton tbb = new myToolBarButton(listItem,this);
			_ownersCollection.AddOwnerItem(owner, tbb);
			tb.Buttons.Add(tbb);
		}

		public void RemoveOwnerButtons(object owner)
		{
			// The owner's buttons are read before RemoveOwner drops the owner's entry. Drop-downs
			// and separators were never recorded, so they stay on the toolbar.
			foreach(myToolBarButton tbb in _ownersCollection.GetOwnerItems(owner))
				tb.Buttons.Remove(tbb);
			_ownersCollection.RemoveOwner(owner);

		}

		public void AddDropDownMenu(IDisplayableInList Me , params IListItemCommand[] dropDownCommandList)
		{
			// Wraps the array in a provider so both overloads fill the menu the same way.
			AddDropDownMenu(Me, new myCommandComposite(dropDownCommandList));
		}

		public void AddDropDownMenu(IDisplayableInList Me , IListItemCommandCompositeProvider items)
		{
			tb.Buttons.Add(new myDropDownToolBar(this, Me, items));
		}

		public void AddSeperator()
		{
			// Buttons.Add(string) returns the index of the new button, which is then turned into a
			// separator.
			int indx = tb.Buttons.Add("");
			tb.Buttons[indx].Style = ToolBarButtonStyle.Separator;
		}

		/// <summary>
		/// Sent to every button. A plain button reacts only when its command is the same object as
		/// item, and drop-downs ignore the call, so a command added twice has both of its buttons
		/// toggled.
		/// </summary>
		public void ButtonEnabled(IListItemCommand item , bool enabled)
		{
			foreach(ToolBarButton b in tb.Buttons)
				if (b is IToolBarButton)
					((IToolBarButton)b).ButtonEnabled(item, enabled);
		}

		/// <summary>
		/// Only buttons implementing IToolBarButton act; a plain ToolBarButton, such as a
		/// separator (Mono raises a click for it too), does nothing.
		/// </summary>
		private void tb_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			(e.Button as IToolBarButton)?.Activated();
		}

		
		/// <summary>
		/// Adapts a fixed array of commands to the provider interface by adding each command in
		/// array order.
		/// </summary>
		private class myCommandComposite : IListItemCommandCompositeProvider
		{
			private IListItemCommand[] _commands;
			public myCommandComposite(IListItemCommand[] commands)
			{
				_commands = commands;
			}
			#region CommandListProvider Members

			public void ProvideList(IListItemCommandComposite toMe)
			{
				foreach(IListItemCommand ic in _commands)
					toMe.Add(ic);
			}

			#endregion
		}


		private class myToolBarButton : System.Windows.Forms.ToolBarButton, IListItem , IconableItem, IToolBarButton
		{
			IListItemCommand li;
			ToolBarController parent;

			public myToolBarButton(IListItemCommand listItem , ToolBarController Parent)
			{
				
				li = listItem;
				parent = Parent;
				
				// Passes this button to the command as its IListItem and IconableItem; the command
				// decides what label and icon are set.
				li.DisplayInList(this);

			}

			#region IToolBarButton Members

			public void ButtonEnabled(IListItemCommand item, bool enabled)
			{
				// Interface references are compared by identity, so only the exact command object
				// matches.
				if(item == li)
					Enabled = enabled;
			}

			#endregion

			#region IListItem Members

			public void SetDescription(string Description)
			{
			}

			/// <summary>
			/// The label is used only as the tooltip; the button gets no text.
			/// </summary>
			public void SetLabel(string label)
			{
				this.ToolTipText = label;
				// If no icon has been set yet, image 0 is shown. A later SetIcon overrides it, and
				// an earlier SetIcon is kept because ImageIndex is then no longer -1.
				if(this.ImageIndex == -1)
					this.ImageIndex = 0;
			}



			#endregion




			#region IconableItem Members

			public void SetIcon(object theClass, string iconName)
			{
				// The value returned by ImageProvider.SetIcon becomes the index into the shared
				// image list.
				ImageIndex = ImageProvider.SetIcon(theClass , iconName);
			}

			#endregion
			public void Activated()
			{
				li.Activated();
			}
		}



		private class myDropDownToolBar :  ToolBarButton , IListItem, IconableItem, IToolBarButton, IListItemCommandComposite
		{
			IDisplayableInList me;
			ToolBarController parent;
			ContextMenu cm;

			public myDropDownToolBar(ToolBarController Parent, IDisplayableInList Me, IListItemCommandCompositeProvider commands)
			{
				me = Me;
				parent = Parent;
				// DisplayInList runs before the menu exists, so only the label and icon calls can
				// reach this button at that point.
				me.DisplayInList(this);
				cm = new ContextMenu();
				base.DropDownMenu = cm;
				
				// Must come after cm is created, because the provider's Add and CreateSubTree
				// calls write into cm.MenuItems.
				commands.ProvideList(this);
				
				this.Style = ToolBarButtonStyle.DropDownButton;

			}

			#region IToolBarButton Members

			/// <summary>
			/// A drop-down has no single command, so enable requests are ignored and it is never
			/// disabled this way.
			/// </summary>
			public void ButtonEnabled(IListItemCommand item, bool enabled)
			{
			}

			public void Activated()
			{
				// Shows the menu just below the button's left edge, in the coordinates of the
				// toolbar that holds the button.
				cm.Show(this.Parent , new Point(this.Rectangle.Left , this.Rectangle.Bottom));
			}

			#endregion

			#region IListItem Members

			public void SetLabel(string label)
			{
				ToolTipText = label;
			}

			public void SetDescription(string Description)
			{
			}

			#endregion


			#region IconableItem Members

			public void SetIcon(object theClass, string iconName)
			{
				ImageIndex = ImageProvider.SetIcon(theClass , iconName);
			}

			#endregion
			#region IListItemCommandComposite Members

			public void Add(IListItemCommand command)
			{
				cm.MenuItems.Add(new myMenuItem(command));
			}

			public IListItemCommandComposite CreateSubTree(string name)
			{
				// The submenu is returned so the caller can fill it with its own Add and
				// CreateSubTree calls; it appears after the items already added.
				mySubMenu ret = new mySubMenu(name);
				cm.MenuItems.Add(ret);
				return ret;
			}

			#endregion


			/// <summary>
			/// One nested level of a drop-down, with the same contract as the top level but writing
			/// into its own MenuItems, so menus can nest to any depth.
			/// </summary>
			private class mySubMenu : MenuItem , IListItemCommandComposite
			{
				public mySubMenu(string name)
				{
					base.Text = name;
				}
				#region IListItemCommandComposite Members

				public void Add(IListItemCommand command)
				{
					base.MenuItems.Add(new myMenuItem(command));
				}

				public IListItemCommandComposite CreateSubTree(string name)
				{
					mySubMenu ret = new mySubMenu(name);
					base.MenuItems.Add(ret);
					return ret;
				}

				#endregion
			}

			private class myMenuItem : MenuItem , IListItem , IconableItem
			{
				IListItemCommand myCommand;
				public myMenuItem(IListItemCommand me)
				{
					myCommand = me;
					this.Click += new System.EventHandler(myMenuItem_Click);
					myCommand.DisplayInList(this);
				}

				private void myMenuItem_Click(object sender, System.EventArgs e)
				{
					// Menu clicks run the command directly and do not go through the toolbar's
					// ButtonClick handler.
					myCommand.Activated();	
				}


				#region IListItem Members

				public void SetLabel(string label)
				{
					this.Text = label;
				}

				public void SetDescription(string Description)
				{
				}

				#endregion


				#region IconableItem Members

				/// <summary>
				/// Menu items show no icons, so icon requests are dropped.
				/// </summary>
				public void SetIcon(object theClass, string iconName)
				{
				}

				#endregion
			}
			
		}
	}
}
