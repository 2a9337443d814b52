namespace Framework
{
	/// <summary>
	/// This class can create command closures out of various things
	/// </summary>
	public class CommandClass
	{
		private CommandClass () {
		}
		/// <summary>
		/// Creates a command closure based on a command delegate
		/// </summary>
		public static Command BridgeForDelegate (CommandDelegate dele) {
			return new CmdDelegate (dele);
		}

		static System.Collections.Hashtable _pending = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
		public static void ExcecuteDelayedCommand (Command c, int time) {
			delayedCommand dc = new delayedCommand (c);
			System.Threading.TimerCallback timerDelegate = new System.Threading.TimerCallback(dc.Run);
			// The period of -1 makes the callback run once after time milliseconds, on a
			// thread-pool thread rather than the UI thread; the timer is kept in _pending until it
			// fires, so it cannot be collected before.
			System.Threading.Timer timer = new System.Threading.Timer (timerDelegate, null, -1, -1);
			_pending[dc] = timer;
			timer.Change (time, -1);
		}
		public static void ExcecuteDelayedCommand (CommandDelegate d, int time) {
			ExcecuteDelayedCommand (BridgeForDelegate (d), time);
		}
		private class delayedCommand 
		{
			Command _c;
			public delayedCommand (Command c)
			{
				_c = c;
			}

			public void Run (object o)
			{
				_pending.Remove(this);
				_c.Run();
			}
		}
		private class CmdDelegate:Command {
			private CommandDelegate _delegate;

			public CmdDelegate (CommandDelegate dele)
			{
				this._delegate = dele;
			}
			#region Command Members

			public void Run()
			{
				_delegate();
			}

			#endregion
		}
	}
}
