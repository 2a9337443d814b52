/*
 * Keeps a list of change listeners, and PublishChange calls ValueChanged on each of them in the
 * order they were added; a listener added twice is called twice.
 */
using System.Collections;

namespace Framework.Variables
{
	public class VariableChangeListenerClass
	{
		ArrayList _listeners = new ArrayList();
		#region VariableChangeNotifyer Members

		public void Add(VariableChangeListener listener)
		{
			_listeners.Add(listener);
		}

		public void Remove(VariableChangeListener listener)
		{
			_listeners.Remove(listener);
		}
		#endregion

		public void PublishChange()
		{			
			foreach (VariableChangeListener listener in _listeners){
				listener.ValueChanged();
			}	
		}
	}
}
