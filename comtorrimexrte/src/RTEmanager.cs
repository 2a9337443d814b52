using System;
using System.Threading;
using System.Windows.Forms;

using com.torrimex.rte.tasks;
using com.torrimex.unipaas.management.rte;
using com.torrimex.util;

namespace com.torrimex.rte
{
    static class RTEmanager
	{
        internal static CoreExecutor CoreExecutor { get; private set; }
        private static readonly RteExecutor _rteExecutor;
        private static readonly env.Environment _environment;
        #region data members

        internal static TasksManager TasksManager { get; set; }
        #endregion data members


		/// <summary>
		/// The managers exist before Main runs, because the GUI setup and the worker thread both
		/// reach them through static members.
		/// </summary>
		static RTEmanager()
        {
            TasksManager = new TasksManager();
            CoreExecutor = new CoreExecutor();
            _rteExecutor = new RteExecutor();
            _environment = new env.Environment();

        }

        [STAThread]
		private static void Main()
		{
			//Need to reconstruct the cmd line args since the first two args are together without space in between
			//Get the commands passed
			string commands = System.Environment.CommandLine;
			// Cuts the executable path off the raw command line. A quoted path is two characters
			// longer than args[0] because of its quotes.
			int startOfArgs = System.Environment.GetCommandLineArgs()[0].Length;			
			if(commands[0] == '\"')
				startOfArgs += 2;
			//Remove the app name from the commands
			string args = commands.Substring(startOfArgs);
			args = args.TrimStart(new Char[]{' '});
            ExecuteMainThread(args);
        }

        private static void ExecuteMainThread(string args)
        {
            try
            {
                Misc.MarkGuiThread();
            }
            #region Exception handling
            catch (Exception e)
            {
                // Compared by type name. Any other exception here is swallowed and startup carries
                // on.
                if (e.GetType().Name == "TypeInitializationException" || e.GetType().Name == "SecurityException")
                {
                    MessageBox.Show("Gartania Runtime Engine could not be loaded due to a .Net security policy restricting access to network drives. In order to run Gartania from a network drive you need to adjust your security policy. This can be done via the Microsoft .NET Configuration tool or by running the following command once:" + "\n\n" +
                           "%windir%\\Microsoft.NET\\Framework\\<runtime .Net version>\\CasPol.exe -quiet -machine -addgroup All_Code -strong -file <path>MgxpaRuntime.exe -noname -noversion FullTrust -name Gartania_Assemblies_Access -description \"Code group granting trust to Gartania assemblies\"");
                    return;
                }
            }
            #endregion
            // Must be called before any Windows Forms window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            _rteExecutor.RegisterHandlers();
   
            //to process events like Tick and ClientSize...
            var guiEvent = new GuiEventsProcessor();

            // When core initialization fails, no GUI or worker thread starts, but TerminateCore
            // still runs.
            bool success = CoreExecutor.InitializeCore(args);
            if (success)
            {
                // Initialize the GUI.
                InitGui();

                // Start the work thread.
                var workThread = new Thread(ExecuteWorkThread);
                workThread.Start();

                if (_environment.GetAccessTest())
                    unipaas.Commands.addAsync(unipaas.gui.CommandType.HideRuntimeFrame, null, 0, true);
                // Enter the GUI loop.
                unipaas.Manager.MessageLoop();
            }
            // Release resources before termination.
            CoreExecutor.TerminateCore();
        }

        /// <summary>
        /// Runs the core events loop off the GUI thread. When that loop ends, Manager.Exit is what
        /// ends the GUI message loop on the main thread.
        /// </summary>
        private static void ExecuteWorkThread()
        {
            Misc.MarkWorkThread();

            // The events loop will return when the main program closes, or when an error is intercepted.
            CoreExecutor.EventsLoop();
            // Notify the GUI that it can close the main window as well (which will terminate the GUI
            // event-consuming loop).
            unipaas.Manager.Exit();
        }

        private static void InitGui()
        {
            unipaas.Manager.Init(_environment.GetWindowsXPThemes(),null);
            unipaas.Manager.Environment = _environment;
            unipaas.Manager.EventsManager = new rte.events.EventsManager();
            unipaas.Manager.MGDataTable = TasksManager;
        }

		internal static com.torrimex.rte.tasks.Task GetMainProgram(long contextID, int ctlIdx)
		{
			return (com.torrimex.rte.tasks.Task)TasksManager.GetMainProgByCtlIdx(contextID, ctlIdx);
		}
	}
}
