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

		public static void ExcecuteDelayedCommand (Command c, int time) {
			System.Threading.TimerCallback timerDelegate = new System.Threading.TimerCallback(new delayedCommand (c).Run);
			// The period of -1 makes the callback run once after time milliseconds, on a
			// thread-pool thread rather than the UI thread; the timer is not kept in a field, so
			// nothing here stops it from being collected before it fires.
			System.Threading.Timer tt = new System.Threading.Timer (timerDelegate, null, time, -1);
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
