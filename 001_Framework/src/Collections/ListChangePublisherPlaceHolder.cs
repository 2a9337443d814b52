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

		public ListChangePublisherPlaceHolder()
		{
		
		}
		#region ListChangePublisher Members

		public void AddListChangeObserver(ListChangeObserver observer)
		{
			_target.AddListChangeObserver (observer);
		}

		public void RemoveListChangeObserver(ListChangeObserver observer)
		{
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
			// Works only once: after the first Bind the target is no longer an unBound, so a
			// second call fails on the null reference.
			unBound publisher = _target as unBound;
			_target = target;
			publisher.TransferYourObservers (target);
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
				object[] asd = new object[0];
				return asd.GetEnumerator();
			}
			#endregion

			public void TransferYourObservers(ListChangePublisher toTarget)
			{
				foreach (ListChangeObserver o in _changeObservers) {
					// Each observer rebuilds before it is registered, so it takes in the new
					// target's items and then receives its changes.
					o.ReBuild();
					toTarget.AddListChangeObserver (o);
				}
			}
		}
	}
}
