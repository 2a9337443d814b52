/*
 * Shows the available element factories in a list box and lets the user drag one out of it. Each
 * factory is recorded against the owner that added it, so all of one owner's entries can be
 * removed together.
 */
using System.Drawing;
using System.Windows.Forms;

using Framework.Collections;
using Framework.UI.WindowsForms;
using Framework.FormEditor.DrawableElements.Elements;



namespace Framework.FormEditor
{
	public class ElementListClass : ListBox, ElementList
	{

		private OwnerCollection _ownerCollection = new OwnerCollection();

		public ElementListClass()
		{
			DragNDrop.AddDragSupport(this , new DragSupport(this));

			// Add our basic elements
			AddAvailbleElement(this , new global::Framework.FormEditor.DrawableElements.Elements.Rectangle());
			AddAvailbleElement(this , new ImageFactory());
			AddAvailbleElement(this , new ALine.lineAsSimpleDrawableElement());
			AddAvailbleElement(this , new DrawableElements.Elements.Text("Text"));
			
		}

		// Implementation of the ElementList
		public void AddAvailbleElement(object owner , SimpleDrawableElementFactory element)
		{
			_ownerCollection.AddOwnerItem(owner , element);
			Items.Add(element);
		}

		public void RemoveOwnerElements(object owner)
		{
			foreach(object item in _ownerCollection.GetOwnerItems(owner))
				Items.Remove(item);
			_ownerCollection.RemoveOwner(owner);
		}

		public void RemoveElement(object owner , SimpleDrawableElementFactory element)
		{
			_ownerCollection.RemoveOwnerItem(owner , element);
			Items.Remove(element);
		}

		public void RefreshItemsNames()
		{
			// RefreshItem makes the list box re-read each item's ToString, which picks up
			// translated names.
			for (int i = 0 ; i < Items.Count ; i++)
			{
				RefreshItem(i);
			}
		}


		// Drop support
		private class DragSupport : DragNDrop.DragStrategy
		{
			private ElementListClass _parent;

			public DragSupport(ElementListClass parent)
			{
				_parent = parent;
			}

			public bool AllowStartDrag(Point location)
			{
				// A press on empty space below the items starts no drag.
				return _parent.IndexFromPoint(location) != NoMatches;
			}

			public object GetDragData(Point location , Point currentLocation)
			{
				// Uses the press location rather than the current one, so the dragged item is the
				// one first pressed; the factory object itself becomes the drag data.
				return _parent.Items[_parent.IndexFromPoint(location)];
			}

		}
	}
}
