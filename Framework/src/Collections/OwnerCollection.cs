/*
 * Groups items by owner in a hashtable of lists. An owner's list is created with its first item,
 * items may repeat, and an unknown owner yields an empty list.
 */
using System;
using System.Collections;

namespace Framework.Collections
{
	public class OwnerCollection
	{
		private Hashtable _ownerList = new Hashtable();
		public OwnerCollection()
		{
			
		}
		public void AddOwnerItem (object owner, object item) {
			if (!_ownerList.Contains (owner)) {
				_ownerList.Add (owner, new ArrayList());
			}
			ArrayList list = (ArrayList)_ownerList[owner];
			list.Add (item);
		}
		public System.Collections.IEnumerable GetOwnerItems (object owner) {
			// Returns the stored list itself, so later adds for that owner show through it.
			return (System.Collections.IEnumerable)_ownerList[owner] ?? new ArrayList();
		}
		public void RemoveOwner (object owner) {
			_ownerList.Remove (owner);
		}
		public void RemoveOwnerItem (object owner, object item) {
			if (!_ownerList.Contains (owner)) {
				return;
			}
			ArrayList list = (ArrayList)_ownerList[owner];
			list.Remove (item);
		}
	}
}
