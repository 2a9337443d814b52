using System.Collections;
using NUnit.Framework;

namespace Framework.Collections
{
	/// <summary>
	/// Acts as a placeholder for a future Publisher.  Holds all the observers under the possibility
	/// that there will be MANY different publishers that will be switched in and out at different times.
	/// Eager to send your observers to your partners.
	/// </summary>
	public class ListChangePublisherPlaceHolder:ListChangePublisher
	{
		/// <summary>
		/// Until Bind is called, observers are stored here and enumeration yields nothing.
		/// </summary>
		ListChangePublisher _target = new unBound();
		/// <summary>
		/// Every observer, kept after Bind too, so that each Bind moves them all from the previous
		/// target to the new one.
		/// </summary>
		unBound _observers = new unBound();

		public ListChangePublisherPlaceHolder()
		{
		
		}
		#region ListChangePublisher Members

		public void AddListChangeObserver(ListChangeObserver observer)
		{
			_observers.AddListChangeObserver (observer);
			_target.AddListChangeObserver (observer);
		}

		public void RemoveListChangeObserver(ListChangeObserver observer)
		{
			_observers.RemoveListChangeObserver (observer);
			_target.RemoveListChangeObserver (observer);
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return _target.GetEnumerator();
		}

		#endregion

		public void Bind (ListChangePublisher target) {
			ListChangePublisher previous = _target;
			_target = target;
			_observers.TransferYourObservers (previous, target);
		}

		private class unBound :ListChangePublisher
		{
			private ArrayList _changeObservers = new ArrayList();


			#region ListChangePublisher Members

			public void AddListChangeObserver(ListChangeObserver observer)
			{
				_changeObservers.Add(observer);
			}

			public void RemoveListChangeObserver(ListChangeObserver observer)
			{
				_changeObservers.Remove(observer);
			}

			#endregion

			#region IEnumerable Members

			public IEnumerator GetEnumerator()
			{
				return new object[0].GetEnumerator();
			}
			#endregion

			public void TransferYourObservers(ListChangePublisher fromTarget, ListChangePublisher toTarget)
			{
				foreach (ListChangeObserver o in _changeObservers) {
					// Each observer leaves the previous target and rebuilds before it is registered,
					// so it takes in the new target's items and then receives only its changes.
					fromTarget.RemoveListChangeObserver (o);
					o.ReBuild();
					toTarget.AddListChangeObserver (o);
				}
			}
		}
	}
}
