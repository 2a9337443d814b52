/*
 * Holds the shared registry of RTETimer instances keyed by context and handle, plus its lock.
 */
using System.Collections.Generic;
namespace com.torrimex.rte.tasks
{
		class TimerObjectCollection
		{
			internal static Dictionary<TimerObjectCollectionKey, RTETimer> TimerHdlToMgtimer = new Dictionary<TimerObjectCollectionKey, RTETimer>();
			internal static object TimerObjectCollectionLock = new object();
		}
}
