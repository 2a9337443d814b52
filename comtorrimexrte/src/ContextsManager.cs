using System.Collections.Generic;
using com.torrimex.rte.gui;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.rte
{
    /// <summary>
    /// This class isolates the execution of magic tasks, which allows to execute tasks of parallel programs
    /// simultaneously. Each context has its own copy of variables. There is a context for each session (i.e. parallel call)
    /// </summary>
    static class ContextsManager
    {
        private static readonly List<RuntimeContext> _runtimeContexts = new List<RuntimeContext>();
        private static readonly object _runtimeContextsLock = new object();
        static long _foregroundCtxId;

        internal static long GlobalcontextID;
        internal static long LastActivatedMDICtxId;
        /// <summary>
        /// Adds the context under the lock and checks the count inside the same lock, so exactly
        /// one caller can see itself as the first context.
        /// </summary>
        private static RuntimeContext CreateRuntimeContext(long contextID, out bool isFirstContext)
        {
            RuntimeContext runtimeCtx = new RuntimeContext(contextID);
            lock (_runtimeContextsLock)
            {
                _runtimeContexts.Add(runtimeCtx);
                isFirstContext = (_runtimeContexts.Count == 1);
            }

            // The first context created becomes the global context that later parallel contexts
            // refer to.
            if (isFirstContext)
                GlobalcontextID = contextID;

            return runtimeCtx;
        }

        /// <summary>
        /// The first context becomes the MDI context; every later one is marked parallel.
        /// </summary>
        internal static RuntimeContext CreateOLContext(long contextID)
        {
            bool isFirstContext = false;
            RuntimeContext runtimeCtx = CreateRuntimeContext(contextID, out isFirstContext);
            if (isFirstContext)
            {
                LastActivatedMDICtxId = contextID;
                runtimeCtx.IsMDI = true;
            }
            else
            {
                runtimeCtx.IsParallel = true;
                // A parallel context can only be created after the first one exists; if the global
                // context has been removed, firstCtx is null and the next line throws.
                RuntimeContext firstCtx = GetRuntimeContext(GlobalcontextID);
                
                // in some cases, we lose the LastClickedMenuUid value, in Main context, and have to keep its value 
                runtimeCtx.LastClickedMenuUid = firstCtx.LastClickedMenuUid;
            }

            return runtimeCtx;
        }

        internal static RuntimeContext CreateClientContext(long contextID)
        {
            bool isFirstContext = false;
            return CreateRuntimeContext(contextID, out isFirstContext);
        }

        internal static void RemoveRuntimeContext(long contextID)
        {
            lock (_runtimeContextsLock)
            {
                // Only the first match is removed. Breaking right after Remove is required,
                // because continuing a foreach over a list that was changed throws.
                foreach (RuntimeContext rtCtx in _runtimeContexts)
                {
                    if (rtCtx.ContextID == contextID)
                    {
						rtCtx.RemoveDNObjectsCollectionEntries();
                        _runtimeContexts.Remove(rtCtx);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no context has the given id.
        /// </summary>
        internal static RuntimeContext GetRuntimeContext(long contextID)
        {
            RuntimeContext returned = null;
            lock (_runtimeContextsLock)
            {
                foreach (RuntimeContext runtimeContext in _runtimeContexts)
                {
                    if (runtimeContext.ContextID == contextID)
                    {
                        returned = runtimeContext;
                        break;
                    }
                }
            }
            return returned;
        }

        /// <summary>
        /// Compares the requested id with the foreground context only; it does not check whether
        /// that context exists.
        /// </summary>
        internal static bool WillCauseContextSwitch(double newActivecontextID)
        {
            //Suppose the current thread is the one that runs the context requested to activate. Then,
            //after activation, the thread is run again, may be before any UI operation by the new context
            //in which case the focus is returned to old context (to support this the flag is not changed 
            //inside the CoreReturned event
            return !(newActivecontextID == _foregroundCtxId );
        }

        internal static void OnContextSwitch(long contextID)
        {
            RuntimeContext runtimeCtx = GetRuntimeContext(contextID);
			// Unknown or closing contexts are ignored, so the foreground id stays the same and no
			// switch events are raised.
			if (runtimeCtx == null || runtimeCtx.IsClosing)
                return;
            // The previous id is saved before it is overwritten so that both the old and new ids
            // reach the switch events.
            double prevContextID = _foregroundCtxId;
            _foregroundCtxId = contextID;
            MgFormBase frameForm = runtimeCtx.FrameForm;
            // Menus and widgets are rebuilt only when an MDI context with a frame becomes active
            // and was not the last one activated, which skips repeated work when the same MDI
            // context is reactivated.
            if (frameForm != null && runtimeCtx.IsMDI && LastActivatedMDICtxId != contextID)
            {
                LastActivatedMDICtxId = contextID;
                Task mainProgram = RTEmanager.GetMainProgram(frameForm.getTask().ContextID, frameForm.getTask().getCtlIdx());
                if (mainProgram != null && !mainProgram.IsClosing) 
                {
                    runtimeCtx.MapWidgets();
                    // Whether a pulldown menu exists is read before the refresh, because the
                    // refresh can change the frame's menu.
                    bool isPulldownMenuNull = (frameForm.getPulldownMenu() == null);

                    // Menus manipulation method : Details
                    // When parallel context is active -> the menu of frame showed in "Select" task (MAIN_MENU)
                    // and when switching from one parallel context to another -> the ADMIN_PARALLEL_MENU will be loaded and showed
                    // The main concern is that the MAIN_MENU should be unavailable (grayed) when a child task runs (RIA only)
                    runtimeCtx.RefreshMenusAndStatusBar();

                    // set the menu of the frame to the menu of the 1st modal task
                    if (isPulldownMenuNull && (runtimeCtx.LastFocusedTask != null))
                        Manager.MenuManager.SetModal(contextID, !runtimeCtx.LastFocusedTask.IsInteractive);
                }
            }

            // Contexts that are neither MDI nor SDI have no frame menus to refresh, so only their
            // status bar is refreshed.
            if (!runtimeCtx.IsMDI && !runtimeCtx.IsSDI)
                runtimeCtx.RefreshStatusBar();

            RTEmanager.CoreExecutor.RaiseContextSwitchEvents(_foregroundCtxId, prevContextID);
        }

        /// <summary>
        /// handle the event immediately
        /// </summary>
        internal static void ProcessDotNetEvent(string eventName, int senderKey, int[] parametersKeys)
        {
            // NOTE: THIS IMPLEMENTATION WILL PROPAGATE THE .NET EVENT TO ALL CONTEXTS !!!!
            //   Perhaps it should be restricted so that the event is handled only for those contexts that
            //   registered for it
            //   Also, a consideration should be to create two flavors of event handling: sync and async (see iPad version
            //   that uses DispatchQueue to push the event processing at async places, which can lead to sluggish perf.
		    int senderKeyTemp;
            
		    // One buffer is reused for every context; each pass overwrites all of its entries
		    // before the event is sent.
		    int[] parametersKeysTemp = new int[parametersKeys.Length];
		    int i;
            lock (_runtimeContextsLock)
            {
                // The lock is held while the core engine handles the event for each context, so no
                // context can be added or removed partway through.
                foreach (RuntimeContext runtimeContext in _runtimeContexts)
                {
                    //duplicate DN entry for each context (we need a separate entry per context to avoid memory leaks)
				    senderKeyTemp = global::com.torrimex.unipaas.dotnet.DNManager.getInstance().DuplicateDNObjectsCollectionEntry(senderKey);
				    for(i = 0; i < parametersKeys.Length; i++)
				    {
					    // Each context gets its own duplicated entries for the sender and every
					    // parameter, so the originals can be removed below without affecting any
					    // context.
					    parametersKeysTemp[i] = global::com.torrimex.unipaas.dotnet.DNManager.getInstance().DuplicateDNObjectsCollectionEntry(parametersKeys[i]);
				    }
                    RTEmanager.CoreExecutor.ProcessDotNetEvent(runtimeContext.ContextID, -1, -1, eventName, senderKeyTemp, parametersKeysTemp);
                }
            }

            //remove original entry
		    global::com.torrimex.unipaas.dotnet.DNManager.getInstance().RemoveDNObjectsCollectionEntry(senderKey, false);
		    // The original entries are removed only after every context has received its own
		    // copies.
		    global::com.torrimex.unipaas.dotnet.DNManager.getInstance().RemoveDNObjectsCollectionEntries(parametersKeys, false);
        }

        /// <summary>
        /// Counts the other open MDI contexts, excluding the given id; true means exactly one other
        /// remains, not that the given context is the last one.
        /// </summary>
        internal static bool IsLastParallelMDIContext(long contextID)
        {
            int cnt= 0;
            lock (_runtimeContextsLock)
            {
                foreach (RuntimeContext runtimeContext in _runtimeContexts)
                {
                    if (runtimeContext.IsMDI && runtimeContext.ContextID != contextID && !runtimeContext.IsClosing)
                        cnt++;
                }
            }
            return (cnt == 1);
        }
    }
}
