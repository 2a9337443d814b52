/*
 * Sits between a list-change publisher and further observers. It keeps a shadow copy of the
 * publisher's list in which every item has passed through a CreateStrategy, and it re-publishes
 * each change to its own observers using the shadow objects. Each handler updates the shadow list
 * first and notifies afterwards, so an observer that enumerates this container during a callback
 * sees the new state. The default strategy returns items unchanged.
 */
using System.Collections;
using Framework.Variables;
using NUnit.Framework;

namespace Framework.Collections
{
	internal class ShadowListContainer:ListChangeObserverBridge,ListChangePublisher
	{
		private ListChangePublisher _publisher;
		private CreateStrategy _strategy = new  CreateStrategyDefaultClass();
		private ArrayList _shadowedList = new ArrayList();
		private ArrayList _observers = new ArrayList();


		public ShadowListContainer (ListChangePublisher publisher){
			_publisher = publisher;
		}

		public ShadowListContainer (ListChangePublisher publisher , CreateStrategy createStrategy){
			_publisher = publisher;
			_strategy = createStrategy;
		}
		public void Insert(int index, object o)
		{
			// Create runs once, and the same object goes into the shadow list and to every
			// observer.
			object createdObject = Create (o);
			_shadowedList.Insert (index, createdObject);
			foreach (ListChangeObserver lco in _observers) {
				lco.Insert (index, createdObject);
			}
		}

		public void RemoveAt(int index, object removedObject)
		{

			// Observers receive the shadow object rather than the removedObject passed in.
			object o = _shadowedList[index];
			_shadowedList.RemoveAt (index);
			foreach (ListChangeObserver lco in _observers) {
				lco.RemoveAt (index, o);
			}
		}

		public void ItemMoved(int fromIndex, int toIndex)
		{
			object o = _shadowedList[fromIndex];
			_shadowedList.RemoveAt (fromIndex);
			_shadowedList.Insert (toIndex, o);
			foreach (ListChangeObserver lco in _observers) {
				lco.ItemMoved (fromIndex, toIndex);
			}
		}

		public void ItemChanged(int index, object oldObject, object newObject)
		{
			object oldShadowObject = _shadowedList[index];
			object newShadowObject = Create (newObject);
			_shadowedList[index] = newShadowObject;

			foreach (ListChangeObserver lco in _observers) {
				lco.ItemChanged (index, oldShadowObject, newShadowObject);
			}
		}

		public void ReBuild()
		{
			_shadowedList.Clear();
			foreach (object o in _publisher) {
				_shadowedList.Add (Create(o));
			}
			// Observers rebuild only after the shadow list has been refilled, so any observer that
			// enumerates this container during its ReBuild gets the new items.
			foreach (ListChangeObserver lco in _observers) {
				lco.ReBuild();
			}
		}
		private object Create (object o) {
			return _strategy.Create (o);
		}
		#region ListChangePublisher Members

		public void AddListChangeObserver(ListChangeObserver observer)
		{
			_observers.Add (observer);
		}

		public void RemoveListChangeObserver(ListChangeObserver observer)
		{
			_observers.Remove (observer);
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return _shadowedList.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// Only affects items created after the change; existing shadow items stay until ReBuild.
		/// </summary>
		public void  SetCreateStrategy(CreateStrategy strategy){
			_strategy = strategy;
		}
	}
	internal class CreateStrategyDefaultClass:CreateStrategy
	{

		#region CreateStrategy Members

		public object Create(object original)
		{
			return original;
		}

		#endregion
	}
}
