using System;
using System.Collections.Generic;
using com.torrimex.rte.gui;
using com.torrimex.util;
using com.torrimex.util.Xml;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;

namespace com.torrimex.rte.tasks
{
	/// <summary>
	/// Process-wide registry of tasks by task tag and of main programs by context and control
	/// index. The orphan-form table is held separately for each thread.
	/// </summary>
	class TasksManager : IMGDataTable
	{
		/// <summary>
		/// Keyed by the task id written in decimal, because GetTaskByID(int) looks tasks up by
		/// id.ToString().
		/// </summary>
		private static Dictionary<string, Task> _tasksCollection = new Dictionary<string /* taskTag */, Task /* task */>();
		private static object _tasksCollectionLock = new object();

		// list a main program tag to a task tag (unique!)
		private static Dictionary<MainPrgKey, string> _mainPrgsCollection = new Dictionary<MainPrgKey, string /* taskTag */>();
		private static object _mainPrgsCollectionLock = new object();

		// Each worker thread has it's own window collection
		[ThreadStatic]
		private static Dictionary<int, MgForm /* taskForm */> _orphansMgFormsCollection;

		/// <summary>
		/// This field is separate from RuntimeContext.LastFocusedTask, which is kept for each
		/// context. Both are cleared in CloseTask.
		/// </summary>
		internal Task LastFocusedTask { get; set; }

		internal TasksManager()
		{
		}

		/// <summary>
		/// Maps the main program of a control index in a context to its task tag.
		/// </summary>
		internal static void AddMainProgram(long contextID, int ctlID, string taskID)
		{
			// The key is compared by value, so a new key made from the same context and index
			// finds the existing entry.
			MainPrgKey mainPrgKey = new MainPrgKey(contextID, ctlID);
			lock (_mainPrgsCollectionLock)
			{
				// Removing first turns the add into an overwrite, so registering the same main
				// program again replaces its task tag instead of throwing.
				if (_mainPrgsCollection.ContainsKey(mainPrgKey))
				{
					_mainPrgsCollection.Remove(mainPrgKey);
				}
				_mainPrgsCollection.Add(mainPrgKey, taskID);
			}
		}

		internal static void RemoveMainProgram(long contextID, int ctlIdx)
		{
			MainPrgKey mainPrgKey = new MainPrgKey(contextID, ctlIdx);
			lock (_mainPrgsCollectionLock)
			{
				_mainPrgsCollection.Remove(mainPrgKey);
			}
		}

		internal static void AddTask(string taskID, Task task)
		{
			lock (_tasksCollectionLock)
			{
				_tasksCollection.Add(taskID, task);
				// The tag is parsed as an int, so a tag that is not numeric throws FormatException
				// after the task has already been added.
				DebugAssertNoCircularAncestors(int.Parse(taskID));
			}
		}

		internal static void RemoveTask(string taskID)
		{
			lock (_tasksCollectionLock)
			{
				_tasksCollection.Remove(taskID);
			}
		}

		// get all _tasksCollection keys
		internal static List<string> GetKeysFromTasksCollection()
		{
			Dictionary<string, Task>.KeyCollection runKeys = null;
			List<string> runKeysList = null;

			lock (_tasksCollectionLock)
			{
				runKeys = _tasksCollection.Keys;
				// make a COPY - so subsequent removals of entries won't effect us
				runKeysList = new List<string>(runKeys);
			}
			return runKeysList;
		}

		/// <summary>
		/// Empty body, so callers get no checking from this.
		/// </summary>
		internal static void DebugAssertNoCircularAncestors(int taskID)
		{
		}

		internal Task GetTaskByID(int id)
		{
			string taskTag = null;
			// A negative id becomes a null tag, and the lookup then returns null.
			if (id >= 0)
			{
				taskTag = id.ToString();
			}
			return (Task)GetTaskByID(taskTag);
		}

		internal MgForm GetOrphanForm(int taskID)
		{
			MgForm orphanForm = null;

			// Is null on any thread that has not yet orphaned a form.
			if (_orphansMgFormsCollection != null)
			{
				_orphansMgFormsCollection.TryGetValue(taskID, out orphanForm);
			}

			return orphanForm;
		}

		public ITask GetTaskByID(string id)
		{
			Task retTask = null;
			if (id != null)
			{
				lock (_tasksCollectionLock)
				{
					_tasksCollection.TryGetValue(id, out retTask);
				}
			}
			return retTask;
		}

		public ITask GetMainProgByCtlIdx(long contextID, int ctlIdx)
		{
			string taskTag;
			bool isFound;
			ITask retTask;

			// The two locks are taken one after the other, never nested, so this method cannot
			// deadlock with code that takes them in the opposite order.
			lock (_mainPrgsCollectionLock)
			{
				isFound = _mainPrgsCollection.TryGetValue(new MainPrgKey(contextID, ctlIdx), out taskTag);
			}
			lock (_tasksCollectionLock)
			{
				// If a main program is mapped but its task has already been removed, the indexer
				// throws KeyNotFoundException.
				retTask = (isFound) ? _tasksCollection[taskTag] : null;
			}

			return retTask; // return TaskRef of main task by control index
		}

		/// <summary>
		/// The parser is stored on the context so that InitInnerObjects and Task.FillData read from
		/// the same position. If the data holds several task tags, only the last task built is
		/// returned.
		/// </summary>
		internal Task fillData(long contextID, string xmlData, MgFormBase parentForm)
		{
			Task task = null;
			bool nextTask = true; // used to differentiate between more than one task in the xml
			XmlParser parentElementParser = new XmlParser(xmlData);
			// set Task::parser to new object
			ContextsManager.GetRuntimeContext(contextID).Parser = parentElementParser;
			while (nextTask)
				nextTask = InitInnerObjects(parentElementParser.getNextTag(), contextID, parentForm, ref task);

			// task is constructed when <task> tag is reached
			return task;
		}

		internal bool InitInnerObjects(string currTagName, long contextID, MgFormBase parentForm, ref Task task)
		{
			// Returning false stops the loop in fillData. Only the closing /xml and /task tags
			// return false.
			bool nextTask = true;
			XmlParser parser = ContextsManager.GetRuntimeContext(contextID).Parser;
			switch (currTagName)
			{
				case "task":
					task = new Task(contextID);
					task.FillData(parentForm);
					break;
				case "xml":
					// Moves past the end of the opening tag. If no '>' is found, IndexOf returns
					// -1 and the index resets to 0.
					parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
					break;
				case "/xml":
					parser.setCurrIndex2EndOfTag();
					nextTask = false;
					break;

				case "recompute":
					// Skips the whole recompute block: first the end of the opening tag, then the
					// closing tag, then past its '>'.
					parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
					parser.setCurrIndex(parser.getXMLdata().IndexOf("/recompute", parser.getCurrIndex()) + 1);
					parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
					break;
				default:
					if (currTagName.Equals("/task"))
					{
						parser.setCurrIndex2EndOfTag();
						nextTask = false;
						break;
					}
					else
					{
						// Unknown tags are only logged, and parsing continues after them.
						RTEmanager.CoreExecutor.WriteErrorToLog(
							Manager.GetCurrentContextID(), string.Format("Tag {0} was not processed", currTagName));
						parser.setCurrIndex2EndOfTag();
					}
					break;
			}
			return nextTask;
		}

		/// <summary>
		/// Create a partially loaded task object which will be completed when the persisted task
		/// data is received from the server.
		/// </summary>
		/// <param name="taskID"></param>
		internal void OpenPartiallyLoadedTask(long contextID, int taskID, int parentTaskID)
		{
			Task task;

			// Adds the task to the collection before its tag is set, so the tag is written onto a
			// task that is already registered.
			task = new Task(contextID);
			task.IsPartiallyLoaded = true;
			task.IsInteractive = false;

			AddTask(taskID.ToString(), task); // adds to TasksManager collection
			task.setTaskId(taskID.ToString()); // keep TaskTag in the task object

			// set parent (non subform) task (Support for parallel task generation)
			if (parentTaskID != 0)
			{
				// A parent id of 0 means there is no parent.
				task.StudioParentTask = GetTaskByID(parentTaskID);
			}
		}

		internal void OpenForm(int taskID, int subformParentTaskTag, int subformDitIdx)
		{
			Task task = GetTaskByID(taskID);
			// Throws NullReferenceException if the task id is not registered.
			RuntimeContext rtCtx = ContextsManager.GetRuntimeContext(task.ContextID);

			// handle subform tasks separately - find the relevant dyn subform
			// control and pass its reference and idx to the task
			if (subformParentTaskTag != 0)
			{
				task.IsSubForm = true;
				((MgForm)task.getForm()).SetSubformControl(GetTaskByID(subformParentTaskTag), subformDitIdx);
			}

			// Runs after the subform control is set, so the form is initialised with its subform
			// link already in place.
			task.InitForm();

			Manager.OpenForm(task.getForm());

			// Retrieve the data from the data view and fill the grid.
			Manager.DoFirstRefreshTable(task.getForm());

			//in RC LastFocusedTask is held per context!
			rtCtx.LastFocusedTask = task;
			task.getForm().FormRefreshed = true;
		}

		internal void ActivateOrphanForm(int newTaskID, int oldTaskID)
		{
			MgForm orphanForm = GetOrphanForm(oldTaskID);
			// Assumes an orphan table exists on this thread and holds oldTaskID; otherwise
			// orphanForm is null and the calls below throw.
			_orphansMgFormsCollection.Remove(oldTaskID);

			Task newTask = GetTaskByID(newTaskID);

			if (orphanForm != newTask.getForm())
			{
				// We don't want many (Orphan and New) forms to point to the same content
				newTask.getForm().removeRefsToCtrls();
			}

			// The new task reuses the orphaned window instead of opening a new one.
			newTask.SetForm(orphanForm);
			if (orphanForm.isSubForm())
			{
				newTask.IsSubForm = true;
			}
			else
			{
				// Only windows that are not subforms are activated; a subform is shown inside its
				// parent.
				orphanForm.Activate();
			}

			orphanForm.SetTask(newTask);

			// Refresh subform controls maps
			orphanForm.ReinitControls();
		}

		internal void CloseForm(int taskID)
		{
			Task task = GetTaskByID(taskID);

			// When the task has already been removed, the orphaned form left for its id is closed
			// instead.
			MgFormBase taskForm = (task != null) ? task.getForm() : GetOrphanForm(taskID);

			((MgForm)taskForm).SaveUserState();
			Manager.Abort(taskForm, null);

			((MgForm)taskForm).removeRefsToCtrls();
			/*It's better to nullify form for performance and faster memory release so GC can collect unloaded forms*/
			if (task != null)
			{
				task.SetForm(null);
				RuntimeContext rtCtx = ContextsManager.GetRuntimeContext(task.ContextID);
				// The frame reference is dropped too, so the context does not keep pointing at a
				// form that has been closed.
				if (taskForm == rtCtx.FrameForm)
				{
					rtCtx.FrameForm = null;
				}
				return;
			}

			// Reached only when there is no live task, so the form came from the orphan table.
			_orphansMgFormsCollection.Remove(taskID);
		}

		internal void CloseTask(int taskID, bool currentTaskFormIsNowOrphan, int triggeringTaskID)
		{
			Task task = GetTaskByID(taskID);
			if (null == task)
			{
				return;
			}

			Task parentTask = GetTaskByID(triggeringTaskID);
			MgForm taskForm = (MgForm)task.getForm();
			// An orphaned form stays open so that a later task can take it over through
			// ActivateOrphanForm. Adding the same task id twice throws.
			if (!task.isMainProg() && currentTaskFormIsNowOrphan)
			{
				if (_orphansMgFormsCollection == null)
					_orphansMgFormsCollection = new Dictionary<int, MgForm>();
				_orphansMgFormsCollection.Add(taskID, taskForm);
				// Assumes the triggering task exists; if it does not, parentTask is null and this
				// line throws.
				if (!task.IsSubForm && parentTask.getForm() != null)
				{
					Manager.SetFocus(task, null, -1);
					if (taskForm.ConcreteWindowType == WindowType.MODAL_WINDOW)
					{
						// For a modal window, focus goes back to the parent's last parked control
						// on the parent's current display line.
						Manager.SetFocus(parentTask, (MgControlBase)parentTask.getLastParkedCtrl(), parentTask.getForm().DisplayLine);
					}

					//activate top-most parent that is not subform.
					Task tempTask = parentTask;
					// Walks up the chain of subform hosts until it reaches a form that can
					// actually be activated.
					while (tempTask.IsSubForm)
					{
						tempTask = (Task)tempTask.getForm().getSubFormCtrl().getForm().getTask();
					}
					((MgForm)tempTask.getForm()).Activate();
				}
			}
			if (LastFocusedTask == task)
			{
				LastFocusedTask = parentTask;
			}

			//in RC LastFocusedTask is held per context!
			RuntimeContext rtCtx = ContextsManager.GetRuntimeContext(task.ContextID);
			if (task == rtCtx.LastFocusedTask)
			{
				rtCtx.LastFocusedTask = null;
			}
			if (task.isMainProg())
			{
				// A partially loaded main program never loaded menus, so there is nothing to
				// remove for it.
				if (!task.IsPartiallyLoaded)
				{
					string externalMenuFile = task.getMenusFileURL();
					Manager.MenuManager.removeApplicationMenu(externalMenuFile);
				}
				RemoveMainProgram(task.ContextID, task.getCtlIdx());
			}
			// The task is removed from the registry last, so the lookups above still work while it
			// is being closed.
			RemoveTask(task.getTaskTag());
		}

		/// <summary>
		/// Aborts and clears only the orphan forms of the calling thread.
		/// </summary>
		internal void ClearContext()
		{
			if (_orphansMgFormsCollection != null)
			{
				foreach (MgForm form in _orphansMgFormsCollection.Values)
				{
					Manager.Abort(form, null);
				}
				_orphansMgFormsCollection.Clear();
			}
		}

		internal List<MgFormBase> GetTopMostForms(long contextID)
		{
			List<MgFormBase> topMostFormsList = new List<MgFormBase>();
			MgFormBase form;
			List<Task> taskObjects;

			lock (_tasksCollectionLock)
			{
				// make a COPY - so the loop below runs without the lock held and is not affected by
				// tasks added or removed meanwhile
				taskObjects = new List<Task>(_tasksCollection.Values);
			}
			foreach (Task task in taskObjects)
			{
				if (task.ContextID == contextID)
				{
					form = task.getForm();
					if (form != null && !form.isSubForm())
					{
						topMostFormsList.Add(form);
					}
				}
			}
			return topMostFormsList;
		}

		internal void CloseMDIFrameForParallelContext(RuntimeContext runtimeContext)
		{
			RuntimeContext rtCtxGlobal = ContextsManager.GetRuntimeContext(ContextsManager.GlobalcontextID);
			// This is computed before FrameForm is cleared, so it still reflects this context.
			bool lastParallelMdiCtx = ContextsManager.IsLastParallelMDIContext(runtimeContext.ContextID);
			if (runtimeContext.IsMDI)
			{
				// Assumes FrameForm is set whenever IsMDI is true.
				MgMenu pulldownMenu = runtimeContext.FrameForm.getPulldownMenu();

				if (pulldownMenu != null)
				{
					// The global menus and status bar are refreshed only when the closing context
					// was the active MDI or is the last parallel MDI context.
					if ((ContextsManager.LastActivatedMDICtxId == runtimeContext.ContextID) || lastParallelMdiCtx)
					{
						rtCtxGlobal.RefreshMenusAndStatusBar();
					}

					Commands.addAsync(CommandType.DISABLE_MENU, null, (GuiMgForm)runtimeContext.FrameForm, MenuStyle.STANDARD, (GuiMgMenu)pulldownMenu, true);
					if (runtimeContext.FrameForm.ShouldCreateToolbar)
						Commands.addAsync(CommandType.CREATE_TOOLBAR, (GuiMgForm)runtimeContext.FrameForm, pulldownMenu.getToolbar(runtimeContext.FrameForm));

					Commands.beginInvoke();
				}
			}

			runtimeContext.RemoveControlsMapEntriesForMDIFrame();

			// When the last parallel MDI context closes, the global context's widgets are mapped
			// again and it becomes the active MDI.
			if (lastParallelMdiCtx)
			{
				//When MDI ctx is closed need to map the global context menubar and toolbar as the current one.
				rtCtxGlobal.MapWidgets();
				ContextsManager.LastActivatedMDICtxId = rtCtxGlobal.ContextID;
			}
			runtimeContext.FrameForm = null;
		}

		/// <summary>
		/// Value-equality key made from a context id and a control index. The context id is stored
		/// as a double, so ids above 2^53 can collide.
		/// </summary>
		private struct MainPrgKey
		{
			private double _contextID;
			private int _ctlIdx;

			internal MainPrgKey(long contextID, int ctlIdx)
			{
				_contextID = contextID;
				_ctlIdx = ctlIdx;
			}
		}
	}
}
