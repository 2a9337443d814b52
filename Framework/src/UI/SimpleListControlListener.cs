/*
 * Adapts a plain enumerable for list controls: AddControl passes this object to the control
 * through SetValues, and enumeration is forwarded to the wrapped sequence. Nothing is stored apart
 * from that sequence.
 */
using System;
using System.Collections;
using Framework.Collections;
using IEnumerable=System.Collections.IEnumerable;

namespace Framework.UI
{
	/// <summary>
	/// A read-only list source. Every edit request throws, and observer registration is ignored
	/// because the list never reports changes.
	/// </summary>
	public class SimpleListControlListener : ListControlListener, ListChangePublisher
	{
		private IEnumerable _list;

		/// <summary>
		/// A null list is accepted here; the failure appears only when GetEnumerator is called.
		/// </summary>
		public SimpleListControlListener(IEnumerable list)
		{
			_list = list;
		}

		/// <summary>
		/// Starts with an empty list.
		/// </summary>
		public SimpleListControlListener() : 
			this(new object[]{})
		{
		}
		#region ListControlListener Members

		public void UserAskedToAdd(int index)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public void UserAskedToRemove(int index)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public void UserAskedToEdit(int index)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public void UserAskedToMoveItem(int fromIndex, int toIndex)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public ItemInList CreateTemporaryNewItem()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public void UserAskedToAdd(ItemInList item, int index)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The control gets this object itself as its value source, and no reference to the control
		/// is kept.
		/// </summary>
		public void AddControl(ListControl c)
		{
			c.SetValues(this);
		}
		#endregion

		#region ListChangePublisher Members

		public void AddListChangeObserver(ListChangeObserver observer)
		{
		}

		public void RemoveListChangeObserver(ListChangeObserver observer)
		{	
		}

		#endregion
		#region IEnumerable Members

		/// <summary>
		/// Each call asks the wrapped sequence for a new enumerator, so changes made to that
		/// sequence show on the next enumeration.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion
	}
}
