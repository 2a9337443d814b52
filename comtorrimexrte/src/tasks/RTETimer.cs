using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.tasks;

namespace com.torrimex.rte.tasks
{
	/* This class is used to manage timers in RC. Even if 2 timer handles are same for different contexts, they will be managed separately.
	   A separate collection is maintained which links a timer handle with a unique ContextID. */

	internal struct TimerObjectCollectionKey
	{
		/// <summary>
		/// Stores the context id as a double, so a long id above 2^53 loses precision, and two such
		/// ids can produce the same key.
		/// </summary>
		private double _ctxId;
		private int _timerHandle;
		/// <summary>
		/// The struct uses the default value equality, so two keys are equal when both the context
		/// and the handle are equal. The same handle number in different contexts therefore maps to
		/// different timers.
		/// </summary>
		internal TimerObjectCollectionKey(double ctxId, int timerHandle)
		{
			_ctxId = ctxId;
			_timerHandle = timerHandle;
		}
	}

	internal class RTETimer : MgTimer
	{
		internal int TimerHandle { get; private set; }
		internal long ContextID { get; private set; }

		/// <summary>
		/// Registers the timer under its context and handle. If a timer is already registered under
		/// the same pair, Add throws and this constructor fails.
		/// </summary>
		internal RTETimer(long contextID, int timerHandle, int milliseconds)
			: base(milliseconds)
		{
			lock (TimerObjectCollection.TimerObjectCollectionLock)
			{
				TimerObjectCollectionKey objectKey = new TimerObjectCollectionKey(contextID, timerHandle);

				ContextID = contextID;
				TimerHandle = timerHandle;
				TimerObjectCollection.TimerHdlToMgtimer.Add(objectKey, this);
			}
		}

		/// <summary>
		/// Queues the stop asynchronously and drops the registry entry. An unknown pair does
		/// nothing.
		/// </summary>
		internal static void StopTimer(long contextID, int timerHandle)
		{
			lock (TimerObjectCollection.TimerObjectCollectionLock)
			{
				TimerObjectCollectionKey objectKey = new TimerObjectCollectionKey(contextID, timerHandle);
				RTETimer mgTimer;
				TimerObjectCollection.TimerHdlToMgtimer.TryGetValue(objectKey, out mgTimer);
				if (mgTimer != null)
				{
					Commands.addAsync(CommandType.STOP_TIMER, mgTimer);

					// Flushes the queued command so the stop is sent now rather than waiting for
					// the next batch.
					Commands.beginInvoke();

					// remove timer reference from timers objects collection
					TimerObjectCollection.TimerHdlToMgtimer.Remove(objectKey);
				}
			}
		}
	}
}
