/*
 * Keeps observers in the order they register and calls ObservedItemChanged on each when
 * PublishChange runs; an observer added twice is notified twice.
 */
using System.Collections;

namespace Framework.Collections
{
	public class ChangePublisherClass:ChangePublisher
	{
		private ArrayList _listeners = new ArrayList();

		#region ChangePublisher Members

		public void AddChangeObserver(ChangeObserver observer)
		{
			_listeners.Add(observer);
		}

	

		public void RemoveChangeObserver(ChangeObserver observer)
		{
			// ArrayList.Remove drops only the first matching registration.
			_listeners.Remove(observer);
		}
		#endregion

		public void PublishChange() {
			foreach (ChangeObserver l in _listeners) {
				l.ObservedItemChanged();
			}
		}
	}
}
