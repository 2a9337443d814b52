/*
 * Receives calls arriving through RteExecutorEndpoint and carries them out on the managed GUI
 * side: tasks, forms, controls, table rows, trees, menus, the window list, timers, help, print
 * preview and .NET objects. RegisterHandlers hands each method to the endpoint as a delegate, and
 * from then on the endpoint drives every handler. Most handlers resolve a task with
 * RTEmanager.TasksManager.GetTaskByID and turn the 1-based ditIdx into a control with
 * getCtrl(ditIdx - 1). They then queue GUI work with Commands.addAsync and start it with
 * Commands.beginInvoke. Shared state sits in the per-context RuntimeContext (LastFocusedTask,
 * CurrentClickedCtrl, FrameForm, the print-preview flag) and in TasksManager.LastFocusedTask.
 * Handlers that take IntPtr arguments unmarshal them with MarshalUtils or Marshal and write the
 * results back into the caller's memory before returning.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using com.torrimex.rte.tasks;
using com.torrimex.rte.gui;
using com.torrimex.rte.exp;
using com.torrimex.rte.env;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.exp;
using com.torrimex.unipaas.gui;
using com.torrimex.util;
using com.torrimex.gui;
using com.torrimex.unipaas.dotnet;
using com.torrimex.unipaas.util;
using Manager = com.torrimex.unipaas.Manager;
using ProxyManaged;
using SharedTypes_Managed;
using DNMemberInfo = com.torrimex.unipaas.dotnet.DNMemberInfo;
using DNKeyAssembler = com.torrimex.unipaas.dotnet.DNKeyAssembler;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.rte.data;
using com.torrimex.rte.util;
using com.torrimex.rte.dotnet;
using DNManager = com.torrimex.rte.dotnet.DNManager;
using System.Runtime.InteropServices;
using Commands = com.torrimex.unipaas.Commands;

namespace com.torrimex.rte
{
    partial class RteExecutor
    {
        /// <summary>
        /// Call this function to inject all fonts and colors configuration
        /// </summary>
        /// <param name="content">Xml content that holds fonts and colors data</param>
        internal void FillFontsTable(string content)
        {
            // Passes the XML straight to the environment object, which holds the fonts table.
            // Nothing is queued on the GUI side.
            env.Environment.FillFontsTable(content);
        }
        internal void FillColorsTable(string content)
        {
            // Same hand-off as FillFontsTable, but for the colors table.
            env.Environment.FillColorsTable(content);
        }

        internal void EnableXPThemes(bool enableXPThemes)
        {
            // The theme flag rides as the command's extra argument with no target object; the
            // beginInvoke right after starts the queued command at once.
            Commands.addAsync(CommandType.ENABLE_OPERATING_SYSTEM_THEMES, null, enableXPThemes);
            Commands.beginInvoke();
        }
        internal void AddAssembly(string content)
        {
            // A parse failure is not passed back to the caller: only the exception message is
            // written to the current context's log.
            try
            {
                // AssembliesSaxHandler receives the SAX events for each element of the assemblies
                // XML.
                MgSAXParser saxParser = new MgSAXParser(new AssembliesSaxHandler());
                // The string is turned into bytes with the system's default encoding before
                // parsing, not with the Unicode encoding used for menus in ReloadMenus.
                saxParser.parse(System.Text.Encoding.Default.GetBytes(content));
            }
            catch (Exception e)
            {
                RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), e.Message);
            }
        }

        internal void RemoveAssembly(int hashcode)
        {
            // The assembly is identified only by the hashcode the caller gives, the same key later
            // used by CreateDNObjectsCollectionEntry and IsKeyAssignableFrom.
            ReflectionServices.RemoveAssembly(hashcode); 
        }
        /// <summary>
        /// Call this function to reload the program's menus
        /// </summary>
        /// <param name="contextID">Context Id</param>
        /// <param name="ctlIdx">Control Index</param>
        /// <param name="xmlData">The content of the menu file</param>
        internal void ReloadMenus(double contextID, int ctlIdx, string xmlData)
        {
            // The contextID arrives as a double across the endpoint and is truncated to long, as
            // in every handler that takes a context ID.
            Task mainProgram = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            // Menus are kept as UTF-16 bytes, so the incoming XML is encoded the same way before
            // it is compared with the stored content.
            byte[] newMenusContent = System.Text.Encoding.Unicode.GetBytes(xmlData);

            // The length check comes first, so CompareByteArray only runs on arrays of equal
            // length. For example, 400 stored bytes against 402 new bytes counts as changed
            // without any byte being compared.
            bool menusChanged = mainProgram.getMenusContent().Length != newMenusContent.Length || !Misc.CompareByteArray(mainProgram.getMenusContent(), newMenusContent, newMenusContent.Length);
            // When the content is identical nothing is stored and the open frame form is left
            // alone, so an unchanged reload costs only the comparison.
            if (menusChanged)
            {
                // replace the old menus content with the received new content
                mainProgram.setMenusContent(System.Text.Encoding.Unicode.GetBytes(xmlData));
                
                // If the task of the context is open then reload the menu as well
                MgFormBase form = ContextsManager.GetRuntimeContext((long)contextID).FrameForm;
                // With no open frame form, only the stored bytes change and the new menus take
                // effect later.
                if (form != null)
                {
                    // The form is destroyed before the menus are rebuilt and created again after.
                    // Both commands are only queued here; this method itself never calls
                    // beginInvoke.
                    Commands.addAsync(CommandType.FORM_DESTROY, form);

                    Manager.MenuManager.destroyAndRebuild();
                    Commands.addAsync(CommandType.FORM_CREATE, form);
                }
            }
        }
        
        internal void LoadFormsUserState()
        {
            // Loads the saved state of forms under the name "FormsUserStateOL" into the shared
            // FormUserState instance.
            FormUserState.GetInstance().Read("FormsUserStateOL");
        }

        internal void DisableFormsUserState()
        {
            // Once this flag is set, SaveFormsUserState writes nothing.
            FormUserState.GetInstance().IsDisabled = true;
        }

        internal void SaveFormsUserState()
        {
            // Writing is skipped while DisableFormsUserState has switched saving off.
            if (!FormUserState.GetInstance().IsDisabled)
            {
                FormUserState.GetInstance().Write();
            }
        }

        internal void ToggleInsertMode()
        {
            // Works on the runtime context of the current context ID, not on a context passed by
            // the caller.
            RuntimeContext runtimeCtx = ContextsManager.GetRuntimeContext(Manager.GetCurrentContextID());
            runtimeCtx.ToggleInsertMode();
        }
		/// <summary>
		/// Builds a task from the engine's XML, first choosing its parent form: the context's frame
		/// form when the parent is the main program, else the parent task's own form, else none. It
		/// then decides whether the other windows must be set modal. Example: an interactive parent
		/// opening a non-interactive task leads to SetModal(context, true). Two non-interactive
		/// tasks in a row leave the modal state as it is.
		/// </summary>
		internal void OpenTask(double contextID, string xmlData, int parentFormTskID)
        {
            TasksManager tasksManager = RTEmanager.TasksManager;

            MgFormBase parentForm = null;
            // A parent ID that matches no task leaves parentForm null, and fillData gets no parent
            // form.
            Task parentTask = tasksManager.GetTaskByID(parentFormTskID);
            if (parentTask != null)
            {
                if (parentTask.isMainProg())
                { 
                    parentForm = Manager.GetCurrentRuntimeContext().FrameForm;
                }
                else 
                {
                    parentForm = parentTask.getForm();
                }
            }

            // fillData creates the task in the given context from the XML and returns it. The code
            // below uses its result without a null check.
            Task retTask = tasksManager.fillData((long)contextID, xmlData, parentForm); 

            // The main program never changes the modal state of the windows.
            if (!retTask.isMainProg())
            {
                // If the new task's form is not interactive or
                // the new task is interactive while the parent task is non interactive then set modal
                // if parent task is non interactive and the new task is non interactive then no need to set modal
                if (parentTask == null || parentTask.isMainProg() || parentTask.IsInteractive != retTask.IsInteractive)
                {
                    // The argument is the inverse of the new task's interactivity, so only a
                    // non-interactive task disables the other windows.
                    Manager.MenuManager.SetModal((long)contextID, !retTask.IsInteractive);
                }
            }
		}
        
        /// <summary>
        /// Completes a task the engine had only partly loaded. Afterwards the other windows are set
        /// modal, unless the parent is itself a non-interactive task.
        /// </summary>
        internal void OpenPartiallyLoadedTask(double contextID, int taskID, int parentTaskID)
        {
            TasksManager tasksManager = RTEmanager.TasksManager;

            // The task is opened before the parent is looked up. The modal decision below depends
            // only on the parent, not on the opened task.
            tasksManager.OpenPartiallyLoadedTask((long)contextID, taskID, parentTaskID); 

            Task parentTask = tasksManager.GetTaskByID(parentTaskID);
                // Task is not interactive - disable all other windows
                // set modal is called in OpenForm when the task type is not the main program
                if (parentTask == null || parentTask.isMainProg() || parentTask.IsInteractive)
                {
                    // Here the argument is always true. Only a non-interactive parent task skips
                    // the call.
                    Manager.MenuManager.SetModal((long)contextID, true);
                }
        }
        /// <summary>
        /// Marks the task as closing so that later requests can see it. ShowContextMenu, for one,
        /// shows no menu for such a task.
        /// </summary>
        internal void IsClosing(int taskID)
        {
            // An unknown ID is logged as a warning and not treated as an error. The existing note
            // below explains the orphan-form case that leads here.
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null)
            {
                task.IsClosing = true;
            }
            else
            {
                // this scenario might occur in a case that the engine would attempt to close an orphan form which is not exists anymore.
                // Since orphan forms are held in OrphanFormsList on GUI client and internal list in engine (plus MDI Frame related for med-rt clients)
                // When removing a wrapper task @ runtime, the corresponding form is removed just from the OrphanFormsList.
                // Then, when the engine would attempt to close this form, the above should occur.            
                RTEmanager.CoreExecutor.WriteWarningToLog(Manager.GetCurrentContextID(), string.Format("Task {0} wasn't found.", taskID));
            }
        }

        /// <summary>
        /// Passes through to TasksManager.OpenForm. The subform parent tag and ditIdx tell it where
        /// the new form is placed.
        /// </summary>
        internal void OpenForm(int taskID, int subformParentTaskTag, int subformDitIdx)
        {
            RTEmanager.TasksManager.OpenForm(taskID, subformParentTaskTag, subformDitIdx); 
        }

        /// <summary>
        /// Passes through to TasksManager.ActivateOrphanForm with the new and old task IDs in that
        /// order.
        /// </summary>
        internal void ActivateOrphanForm(int newTaskID, int oldTaskID)
        {
            RTEmanager.TasksManager.ActivateOrphanForm(newTaskID, oldTaskID); 
        }

        /// <summary>
        /// Moves focus to a context's window. Returns true whenever the context exists, even when
        /// it has no form to focus, and false only for an unknown context ID.
        /// </summary>
        internal bool ContextSetFocus(double contextID)
        {
            bool isHandled = false;
            RuntimeContext runtimeCtx = ContextsManager.GetRuntimeContext((long)contextID);
            if (runtimeCtx != null)
            {
                // The topmost form of the last focused task wins. The frame form is used only when
                // no task has been focused in this context.
                MgFormBase activeForm = (runtimeCtx.LastFocusedTask != null) ? runtimeCtx.LastFocusedTask.getTopMostForm() : runtimeCtx.FrameForm;
                if (activeForm != null)
                {
                    Commands.addAsync(CommandType.SET_FOCUS_ON_FORM, activeForm, true);
                    Commands.beginInvoke();
                }
                // Set outside the form check, so a context with neither a focused task nor a frame
                // form still reports the request as handled.
                isHandled = true;  //SetFocus request was handled
            }
            return isHandled;
        }

        /// <summary>
        /// Lets the engine start the queued GUI commands itself, after calls such as ReloadMenus or
        /// SetColumnSortMark that only queue them.
        /// </summary>
        internal void InvokeGuiCommangs()
        {
            Commands.beginInvoke(); 
        }

        /// <summary>
        /// Passes through to TasksManager.CloseForm. The task itself stays registered until
        /// CloseTask.
        /// </summary>
        internal void CloseForm(int taskID)
        {
            RTEmanager.TasksManager.CloseForm(taskID);
        }
        
        /// <summary>
        /// Closes a task, first restoring the modal state of the other windows to match the task
        /// that triggered the close.
        /// </summary>
        internal void CloseTask(int taskID, bool currentTaskFormIsNowOrphan, int triggeringParentTaskID)
        {
            // Should trigger set modal on forms - enable/disable forms
            // We need to trigger enable/disable windows because the task can be non GUI while the triggering parent is interactive.
            Task triggeringTask = RTEmanager.TasksManager.GetTaskByID(triggeringParentTaskID);     
            // Both lookups happen before CloseTask removes anything, so the closing task is still
            // found here.
            Task existingTask = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (existingTask != null && !existingTask.isMainProg())
            {
                if (triggeringTask != null) // triggering task might be null when another task creation has been failed.
                {                           // In that case the still open sub-form and its task is getting closed as part of the submit failure.
                    // The main program counts as interactive for this comparison. Closing a
                    // non-interactive task back to the main program therefore changes the modal
                    // state.
                    bool isNodeInteractive = triggeringTask.isMainProg() || triggeringTask.IsInteractive;
                    // The state changes only when the closing task and the triggering node differ.
                    // Example: a non-interactive task returning to an interactive parent gives
                    // isNodeInteractive = true and SetModal(context, false).
                    if (existingTask.IsInteractive != isNodeInteractive)
                    {
                        // The triggering task's context is used, since the closing task is about
                        // to go away.
                        Manager.MenuManager.SetModal(triggeringTask.ContextID, !isNodeInteractive);
                    }
                }
            }
            // The actual close comes after the modal update and also receives the orphan flag and
            // the triggering task ID.
            RTEmanager.TasksManager.CloseTask(taskID, currentTaskFormIsNowOrphan, triggeringParentTaskID);
        }

        /// <summary>
        /// Shows a message box owned by the focused form of the task's context and returns the
        /// box's result code. Focus is put back on that form afterwards.
        /// </summary>
        internal int ShowMessageBox(int taskID, string title, string message, int style)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgFormBase topMostForm = null;
            if (task != null)
            {
                RuntimeContext runtimeContext = ContextsManager.GetRuntimeContext(task.ContextID); 
                // Picks the owner the same way as ContextSetFocus: the topmost form of the last
                // focused task, else the frame form. An unknown task ID leaves the owner null.
                topMostForm = (runtimeContext.LastFocusedTask != null) ? runtimeContext.LastFocusedTask.getTopMostForm() : runtimeContext.FrameForm;
            }
            // This call returns the user's answer, so it runs before the focus command is queued.
            int res = Commands.messageBox((GuiMgForm)topMostForm, title, message, style);

            // Focus is restored only when there was an owner form to return to.
            if (topMostForm != null)
            {
                Commands.addAsync(CommandType.SET_FOCUS_ON_FORM, topMostForm);
                Commands.beginInvoke();
            }

            return res;
        }
        /// <summary>
        /// Puts focus on a task's control (or on the task when ditIdx is 0), records it as the
        /// parked control and sets the caret. position counts typed characters only; positions the
        /// picture marks as mask are skipped when the caret offset is computed. Then menu actions
        /// are refreshed and the queued commands are started.
        /// </summary>
        internal void SetFocus(int taskID, int ditIdx, int line, int position)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            RuntimeContext rtContext = ContextsManager.GetRuntimeContext(task.ContextID);
            // Read before CurrentClickedCtrl is cleared below, so the check for a .NET control
            // that was just clicked still sees the old value.
            MgControlBase lastClickedCtrl = rtContext.CurrentClickedCtrl;
            MgControlBase controlToFocus = null;
            MgControlBase lastParkedCtrl = null;

            // ditIdx 0 means no control. Both controlToFocus and lastParkedCtrl stay null in that
            // case.
            if (ditIdx != 0)
            {
                controlToFocus = task.getCtrl(ditIdx - 1);
                lastParkedCtrl = task.getLastParkedCtrl();
            }

            // While a print preview is waiting for a task abort, a request for the already parked
            // control is ignored. With ditIdx 0 both sides are null and equal, so such a request
            // returns here too.
            if (rtContext.ActivatePrintPreviewOnTaskAbort && controlToFocus == lastParkedCtrl)
                return;

            // The tasks manager and the runtime context both record the focused task.
            // IsRefreshWhenHidden reads the first; ContextSetFocus and ShowMessageBox read the
            // second.
            RTEmanager.TasksManager.LastFocusedTask = task;
            rtContext.LastFocusedTask = task;          
            // Clearing the clicked control here means any later request starts without a pending
            // click.
            rtContext.CurrentClickedCtrl = null;

            // Set focus on appropriate control
            if (ditIdx != 0)
            {
                // While a wide window is open on the control's form, focus goes to the wide
                // control instead of the original one.
                if (controlToFocus.getForm().wideIsOpen())
                    controlToFocus = controlToFocus.getTopMostForm().getWideControl();

                // A .NET control that is already parked and was the last one clicked is not
                // focused again, and its selection is not reset. Focus state has already been
                // updated above.
                if (controlToFocus == lastParkedCtrl && controlToFocus.IsDotNetControl() && controlToFocus == lastClickedCtrl)
                {
                    return;
                }

                // The parked control is recorded before SetFocus, so getLastParkedCtrl already
                // returns it during the focus change.
                task.setLastParkedCtrl(controlToFocus);
                if (!controlToFocus.isRichEditControl())
                {
                    controlToFocus.refreshDefaultButton();
                }
                controlToFocus.SetFocus(controlToFocus, controlToFocus.getDisplayLine());
                controlToFocus.ModifiedByUser = false;
                controlToFocus.KeyStrokeOn = false;

                // Position 0 selects per Manager.SetSelect instead of placing a caret.
                if (position == 0)
                {
                    Manager.SetSelect(controlToFocus);
                }
                else
                {
                    // Turns the typed-character position into a caret offset that also counts mask
                    // positions. The loop bound grows with position, so a mask found before the
                    // current end adds one more step.
                    PIC pic = controlToFocus.getPIC();
                    int i;
                    // Example: position 3 with mask positions at 0 and 2. At i=0 the position
                    // becomes 4, at i=2 it becomes 5, and the loop ends at 5 if 3 and 4 are not
                    // mask positions.
                    for (i = 0; i < position; i++)
                        if (pic.picIsMask(i))
                            position++;
                    // The same offset is passed for all three values, which gives an empty
                    // selection at the caret.
                    Manager.SetSelection(controlToFocus, position, position, position);
                }
            }
            else
            {
                // With no control, focus goes to the task as a whole through Manager.SetFocus with
                // a null control.
                Manager.SetFocus(task, null);
            }

            // Menu actions are recomputed for the newly focused task before the queued focus
            // commands are started.
            Manager.MenuManager.refreshMenuActionForTask(task);
            Commands.beginInvoke();            
        }
        /// <summary>
        /// Runs one mask-editor action on a control and returns its result as an int. The character
        /// is passed as a one-character string.
        /// </summary>
        internal int ProcessMaskEditorAction(int taskID, int ditIdx, int internalEventCode, char chr)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);

            // As in SetFocus, an open wide window takes the action in place of the original
            // control.
            if (ctrl.getForm().wideIsOpen())
            {
                ctrl = ctrl.getTopMostForm().getWideControl();
            }

            // ProcessAction gets a null fourth argument here; HandleDrop calls it the same way.
            return (int)Manager.TextMaskEditor.ProcessAction(ctrl, internalEventCode, chr.ToString(), null);
        }

        /// <summary>
        /// Passes a rich text action code to the control. Nothing is queued or started here.
        /// </summary>
        internal void ProcessRichTextAction(int taskID, int ditIdx, int internalEventCode)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            ctrl.ProcessRichTextAction(internalEventCode);
        }

        /// <summary>
        /// Shows one table row from the given data and control pairs. The form must be an MgForm,
        /// because the cast is not checked.
        /// </summary>
        internal void DisplayRow(int taskID, int rowIdx, Boolean repeatableOnly, string dataCtrlPairs)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            form.DisplayRow(rowIdx, repeatableOnly, dataCtrlPairs);
        }

        internal void SetRowToDefaultValues(int taskID, int rowIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            form.SetRowToDefaultValues(rowIdx);
        }

        /// <summary>
        /// Shows or hides one table row. Hiding a row can clear it first, depending on the
        /// environment.
        /// </summary>
        internal void SetTableRowVisibility(int taskID, int rowIdx, Boolean show)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            // Clear the row when hiding it, if required
            if (!show && ((env.Environment)Manager.Environment).GetAccessTest())
            {
                // Clear the row only if the engine's ClrIfInv is required un-showing a row
                form.ClearRow(rowIdx);
            }
            // Visibility changes after any clearing, so a hidden row never keeps the old values on
            // screen.
            form.SetTableRowVisibility(rowIdx, show);
        }

        /// <summary>
        /// Loads values for the dcValId into the task's data view. The three strings carry display
        /// data, linked data and their null flags as the engine sends them.
        /// </summary>
        internal void PushDcValues(int taskID, int dcValId, char attr, int isVector, string displayData, string linkedData, string linkedFldNulls)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            DataView dataView = (DataView)task.DataView;
            dataView.SetDcValues(dcValId, attr, isVector, displayData, linkedData, linkedFldNulls);
        }

        /// <summary>
        /// Re-evaluates every form property that is set by an expression, then starts the GUI
        /// commands this produced.
        /// </summary>
        internal void RefreshFormPropsWithExpressions(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgFormBase form = task.getForm();
            form.refreshPropsOnExpression();
            Commands.beginInvoke();
        }

        internal void RefreshControlPropsWithExpressions(int taskID, int ditIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControl ctrl = (MgControl)task.getCtrl(ditIdx - 1);
            ctrl.refreshControlPropsOnExpression();
            Commands.beginInvoke();
        }

        /// <summary>
        /// Binds the control at ditIdx to a dcValId. The form itself takes the 0-based index, so
        /// the conversion happens here.
        /// </summary>
        internal void SetDCValIdOnControl(int taskID, int ditIdx, int dcValId, bool refreshControl)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getForm().setDCValIdOnControl(ditIdx - 1, dcValId, refreshControl);
        }

        internal int GetNumberOfRowsInTable(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return task.getForm().getRowsInPage();
        }

        /// <summary>
        /// Sets the visible row count of a table on the task's form, or on an orphan form kept
        /// under the same ID when the task no longer exists.
        /// </summary>
        internal void SetNumberOfRowsInTable(int taskID, int count)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            // Here a missing task does not mean failure: the orphan forms list is tried with the
            // same ID.
            MgFormBase form = (task != null) ? task.getForm() : RTEmanager.TasksManager.GetOrphanForm(taskID);
            // The item count is set before the rows per page.
            form.SetTableItemsCount(count, false);
            form.setRowsInPage(count);
        }

        internal bool IsLastRowPartiallyVisible(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return task.getForm().IsLastRowPartiallyVisible();
        }

        /// <summary>
        /// Selects a row and refreshes the table without refreshing all rows.
        /// </summary>
        internal void SelectRow(int taskID, int rowIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            // Default value is int.MinValue passed by a cobol program having no kGUICurrRow conditions defined.
            if (rowIdx == -1)
                rowIdx = int.MinValue;
            // -1 has been turned into int.MinValue just above, so SelectRow never receives -1.
            form.SelectRow(rowIdx, false);
            // because this is called once per display (uppon task attachment to GUI) for all the visible lines.
            form.refreshTable(false);
        }

        internal void SetMultiMarkState(int taskID, int rowIdx, Boolean isMarked)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            form.MarkRow(rowIdx, isMarked);
        }

        /// <summary>
        /// Changes the task's mode to the given character code. The task must exist, since its
        /// lookup is not checked.
        /// </summary>
        internal void SetTaskMode(int taskID, char mode)
        {
            RTEmanager.TasksManager.GetTaskByID(taskID).setMode(mode);  
        }

        /// <summary>
        /// Sets the empty-dataview flag directly on the task's data view.
        /// </summary>
        internal void SetEmptyDataview(int taskID, Boolean value)
        {
            RTEmanager.TasksManager.GetTaskByID(taskID).DataView.setEmptyDataview(value);
        }

        internal void DataViewWasRetrieved(int taskID)
        {
            RTEmanager.TasksManager.GetTaskByID(taskID).DataViewWasRetrieved = true;
        }
        /// <summary>
        /// Forwards a dropping-down combo's display line to the control so it can react before the
        /// list opens.
        /// </summary>
        internal void ProcessComboDroppingDown(int taskID, int ditIdx, int line)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            ctrl.processComboDroppingdown(line);
        }

        /// <summary>
        /// Creates a timer tied to the context and handle, and starts it through the GUI queue
        /// right away.
        /// </summary>
        internal void StartTimer(double contextID, int timerHdl, int milliseconds)
        {
            RTETimer timer = new RTETimer((long)contextID, timerHdl, milliseconds);
            Commands.addAsync(CommandType.TIMER_START, timer);
            Commands.beginInvoke();
        }
        /// <summary>
        /// Stops a timer by context and handle through a static call. No control or form is
        /// involved.
        /// </summary>
        internal void StopTimer(double contextID, int timerHdl)
        {
            RTETimer.StopTimer((long)contextID, timerHdl);
        }
        /// <summary>
        /// Writes text to one status bar pane. When taskID is unknown the main program of the
        /// context (ctlIdx 0) is used; with no task or no form nothing happens.
        /// </summary>
        internal void UpdateStatusBar(double contextID, int taskID, int paneIdx, string strInfo, bool soundBeep)
        {
            // The ?? fallback means a closed or unknown task still updates the context's main
            // status bar.
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID) ?? RTEmanager.GetMainProgram((long)contextID, 0);
            if (task != null)
            {
                MgFormBase form = task.getForm();
                if (form != null)
                    form.UpdateStatusBar(paneIdx, strInfo, soundBeep);
            }
        }
        /// <summary>
        /// Refreshes the pulldown menu actions of the context's frame form. Nothing is done when
        /// the task is unknown or the context has no frame form.
        /// </summary>
        internal void RefreshPulldownMenuActions(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null)
            {
                RuntimeContext runtimeContext = ContextsManager.GetRuntimeContext(task.ContextID);
                if (runtimeContext.FrameForm != null)
                {
                    Manager.MenuManager.RefreshPulldownMenuActions(runtimeContext.FrameForm);
                    Commands.beginInvoke();
                }
            }
        }

        /// <summary>
        /// Shows a context menu for a task's form or an orphan form. ditIdx 0 passes a null
        /// control, so the menu belongs to the form itself.
        /// </summary>
        internal void ShowContextMenu(int taskID, int ditIdx, int left, int top, int line)
        {
            MgFormBase form = null;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null)
            {
                // When the task exists but is closing, form stays null and no menu is shown.
                if (!task.IsClosing) // Task is being closed so no need to show the popup
                    form = task.getForm();
            }
            else
            {
                // Only an unknown task ID falls back to the orphan forms list.
                form = RTEmanager.TasksManager.GetOrphanForm(taskID);
            }
            if (form != null)
            {
                MgControlBase ctrl = null;
                // Only a positive ditIdx names a control.
                if (ditIdx > 0)
                    ctrl = form.getCtrl(ditIdx - 1);
                Commands.ShowContextMenu(ctrl, form, left, top, line);
            }
        }

        /// <summary>
        /// Steps to the next or previous window in the window list and activates it. Whether the
        /// request came from the keyboard is recorded first.
        /// </summary>
        internal void ActivateFromWindowList(bool nextWindow, int keyBoardMappingKey)
        {
            MgFormBase form = null;
            // The action and the keyboard flag are stored on the window list before GetNext or
            // GetPrevious runs, so the list already knows how it was moved.
            Manager.MenuManager.WindowList.LastProcessedAction = nextWindow ? MENU.WINDOWS_ENTRY.MENU_WINDOWS_NEXT : MENU.WINDOWS_ENTRY.MENU_WINDOWS_PREVIOS;
            // Any positive key mapping counts as a keyboard source; 0 or less means the menu.
            Manager.MenuManager.WindowList.SourceIsKbd = keyBoardMappingKey > 0;
            if (nextWindow)
                form = Manager.MenuManager.WindowList.GetNext();
            else
                form = Manager.MenuManager.WindowList.GetPrevious();
            Commands.ActivateForm(form);
        }

        /// <summary>
        /// Returns the number of windows in the menu manager's window list.
        /// </summary>
        internal int GetWindowListCount()
        {
            return Manager.MenuManager.WindowList.GetCount();
        }

        /// <summary>
        /// Closes all windows through the window list.
        /// </summary>
        internal void CloseAllWindow()
        {
            Manager.MenuManager.WindowList.CloseAllWindow();
        }

        /// <summary>
        /// Asks the control whether wide mode is allowed for it.
        /// </summary>
        internal bool IsWideAllowed(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return ctrl.IsWideAllowed();
        }

        /// <summary>
        /// Opens wide mode on the task's last parked control, not on a control named by the caller.
        /// With no parked control nothing happens.
        /// </summary>
        internal void OnWide(int taskID)
        {
            MgControlBase control = RTEmanager.TasksManager.GetTaskByID(taskID).getLastParkedCtrl();

            if (control != null)
                control.onWide();
        }

        /// <summary>
        /// Lets the control check, for the given action code, whether wide mode should start by
        /// itself.
        /// </summary>
        internal void OnAutoWideModeCheck(int taskID, int ditIdx, int actionCode)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            ctrl.AutoWideModeCheck(actionCode);
        }

        /// <summary>
        /// Returns false when no control exists at ditIdx. Otherwise the control is cast to
        /// MgControl to ask whether the user changed it.
        /// </summary>
        internal bool WasControlModifiedByUser(int taskID, int ditIdx)
        {
            bool isControlModifiedByUser = false;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
                isControlModifiedByUser = ((MgControl)ctrl).WasModifiedByUser();
            return isControlModifiedByUser;
        }

        /// <summary>
        /// Recomputes a control's display value. Tab and choice controls also get their selection
        /// properties updated, and a tab control re-parks the focused control.
        /// </summary>
        internal void ComputeAndRefreshControlValue(int taskID, int ditIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControl ctrl = (MgControl)task.getCtrl(ditIdx - 1);
            
            //Update if the tab is Hidding
            if (ctrl != null)
            {
                // A tab control first updates its active tab from TAB_VALUE, so the display value
                // below uses the current tab.
                if (ctrl.isTabControl())
                {
					//Update the new active tab
                    ctrl.updatePropertyLogicNesting((int)PropInterface.PROP_TYPE.TAB_VALUE, CommandType.TAB_UPDATE_ACTIVE_TAB, false, false);
                }

                    // Runs for every control found, tab or not.
                    ctrl.ComputeAndRefreshDisplayValue();

                // Choice controls get both the choice index and the value re-sent. Each update
                // takes the property's current checked value as its argument.
                if (ctrl.isChoiceControl())
                {
                    // When control is in update/create mode and in List box style with single click
                    // selection, Call PropInterface.PROP_TYPE.INDEX_OF_CUR_CHOICE (62) update; 
                    // This is necessary for case when if ChangeButtonStatus is FALSE on click event, 
                    // still control index is getting changed. Also for single click selection 
                    // indexes of controls with dynamic RTF property is getting changed
                    ctrl.updatePropertyLogicNesting((int)PropInterface.PROP_TYPE.INDEX_OF_CUR_CHOICE, CommandType.LIST_SET_INDEX_OF_CUR_CHOICE, ctrl.checkProp((int)PropInterface.PROP_TYPE.INDEX_OF_CUR_CHOICE,true), true);

                    // Update PropInterface.PROP_TYPE.VALUE as well, because if control is in Chunk Mode updating only 
                    // index property will not reflect changes into Control.
                    ctrl.updatePropertyLogicNesting((int)PropInterface.PROP_TYPE.TAB_VALUE, CommandType.TAB_UPDATE_ACTIVE_TAB, ctrl.checkProp((int)PropInterface.PROP_TYPE.TAB_VALUE, true), true); 
                }
                // After a tab change, focus is set again on the last parked control, but only when
                // that control can still be parked.
                if (ctrl.isTabControl())
                {
                    //In case the tab was hidden, re-park the control
                    MgControlBase parkedCtrl = RTEmanager.TasksManager.GetTaskByID(taskID).getLastParkedCtrl();
                    // A null parked control or one that is no longer parkable gets no focus
                    // command.
                    if (parkedCtrl != null && parkedCtrl.IsParkable())
                    {
                        Commands.addAsync(CommandType.SET_FOCUS, parkedCtrl, parkedCtrl.getDisplayLine(), 0);
                    }
                }
            }
            // Runs even when no control was found, starting any commands queued earlier.
            Commands.beginInvoke();
        }

        //This function returns the control's value as string in xml_hex format.
        internal bool ValidateAndGetControlValue(int taskID, int ditIdx, ref string hexVal, ref bool isNull)
        {
            // Returns whether the control's current value passes validation. Only on success are
            // isNull and hexVal written; on failure or a missing control the caller's values stay
            // unchanged.
            bool isControlValueValid = false;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                string value = Manager.GetCtrlVal(ctrl);
                ValidationDetails validationDetails;
                isControlValueValid = ctrl.ValidateValue(value, out validationDetails);
                // The display value from validation, not the raw text, is turned into the stored
                // value before serialization.
                if (isControlValueValid)
                {
                    isNull = validationDetails.getIsNull();
                    string mgval = ctrl.getMgValue(validationDetails.getDispValue()); // the mg val of the control's DV
                    // The flag passed to serializeItemVal is set only for BLOB_RTF fields.
                    // GetLinkValueFromLayer also sets it for BLOB_VECTOR.
                    bool mblb = (ctrl.getField().getType() == StorageAttribute.BLOB_RTF); // usage of RichEdit
                    hexVal = RecordUtils.serializeItemVal(mgval, ctrl.getField().getType(), StorageAttribute.BLOB, mblb);
                }
            }
            return isControlValueValid;
        }

        /// <summary>
        /// Serializes a control's value taken from the named layer. A null value from getMgValue
        /// gives an empty string.
        /// </summary>
        private string GetLinkValueFromLayer(int taskID, int ditIdx, string layer)
        {
            string hexVal = string.Empty;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            string mgval = ctrl.getMgValue(layer); // layer arrived as "PH", "MD", "EV"...
            // Nothing is serialized when the layer has no value.
            if (mgval != null)
            {
                // The RichEdit flag is set for both RTF and vector BLOB fields before
                // serialization.
                bool mblb = (ctrl.getField().getType() == StorageAttribute.BLOB_RTF || ctrl.getField().getType() == StorageAttribute.BLOB_VECTOR); // usage of RichEdit
                hexVal = RecordUtils.serializeItemVal(mgval, ctrl.getField().getType(), StorageAttribute.BLOB, mblb);
            }
            return hexVal;
        }

        /// <summary>
        /// Returns false when there is no control at ditIdx, else the control's visibility.
        /// </summary>
        internal bool IsVisible(int taskID, int ditIdx)
        {
            bool visible = false;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                visible = ctrl.isVisible();
            }
            return visible;
        }

        /// <summary>
        /// Returns false when there is no control. Otherwise three properties are checked before
        /// IsParkable decides.
        /// </summary>
        internal bool IsParkable(int taskID, int ditIdx)
        {
            bool parkable = false;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                // The results of these three checkProp calls are not used here; they run before
                // IsParkable is asked.
                ctrl.checkProp((int)PropInterface.PROP_TYPE.BACKGROUND_COLOR, true);
                ctrl.checkProp((int)PropInterface.PROP_TYPE.INDEX_OF_CUR_CHOICE, true);
                ctrl.checkProp((int)PropInterface.PROP_TYPE.TAB_VALUE, true);
                parkable = ctrl.IsParkable();
            }
            return parkable;
        }

        /// <summary>
        /// Reads the computed COL_SORTABLE property of a column control. The control is taken from
        /// the task's form or from an orphan form, chosen by isOrphan.
        /// </summary>
        internal bool IsColumnSortable(int taskID, int ditIdx, bool isOrphan)
        {
            bool sortable = false;
            MgControlBase ctrl;

            // With isOrphan false the task must exist; with isOrphan true the orphan form must
            // exist.
            if (isOrphan == false)
            {
                Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
                ctrl = task.getCtrl(ditIdx - 1);
            }
            else
            {
                MgForm orphanForm = RTEmanager.TasksManager.GetOrphanForm(taskID);
                ctrl = orphanForm.getCtrl(ditIdx - 1);
            }

            if (ctrl != null)
            {
                sortable = ctrl.GetComputedBooleanProperty((int)PropInterface.PROP_TYPE.COL_SORTABLE);
            }
            return sortable;
        }

        /// <summary>
        /// Decides whether a hidden control is still refreshed. When the control's own property is
        /// false and not set by an expression, each enclosing subform control is asked in turn.
        /// </summary>
        internal bool IsRefreshWhenHidden(int taskID, int ditIdx)
        {
            bool refreshOnHide = false;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                refreshOnHide = ctrl.GetComputedBooleanProperty((int)PropInterface.PROP_TYPE.UPDATE_WHEN_HIDDEN);
                Property prop = ctrl.GetComputedProperty((int)PropInterface.PROP_TYPE.UPDATE_WHEN_HIDDEN);
                // A true value on the control itself ends the search at once.
                if (!refreshOnHide)
                {
                    // An expression-based property is taken as the final answer, even when it
                    // evaluates to false.
                    if (prop == null || !prop.isExpression())
                    {	// Sub-Form is not Hidden - search for such a Form between the control's parent form to the lastFocused task.
                        // Each step reads the subform control's property, moves ctrl up to that
                        // subform control and then to the next enclosing one. The walk stops on
                        // true, at the outermost form, or when ctrl's form belongs to the last
                        // focused task.
                        for (MgControlBase subFormCtrl = ctrl.getForm().getSubFormCtrl();
                            !refreshOnHide && subFormCtrl != null && ctrl.getForm().getTask() != RTEmanager.TasksManager.LastFocusedTask;
                            refreshOnHide = subFormCtrl.GetComputedBooleanProperty((int)PropInterface.PROP_TYPE.UPDATE_WHEN_HIDDEN), ctrl = subFormCtrl, subFormCtrl = subFormCtrl.getForm().getSubFormCtrl())
                        {}
                    }
                }
            }
            return refreshOnHide;
        }
        /// <summary>
        /// Returns false when no control is at ditIdx, else the control's paste permission.
        /// </summary>
        internal bool IsPasteAllowed(int taskID, int ditIdx)
        {
            bool pasteAllowed = false;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                pasteAllowed = ctrl.IsPasteAllowed();
            }
            return pasteAllowed;
        }
        /// <summary>
        /// Unlike the other checks, a missing control counts as enabled.
        /// </summary>
        internal bool IsEnabled(int taskID, int ditIdx)
        {
            bool enabled = true;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                enabled = ctrl.isEnabled();
            }
            return enabled;
        }

        /// <summary>
        /// Returns the control's maximum number of display items, or 0 when there is no control.
        /// </summary>
        internal int GetChoiceCount(int taskID, int ditIdx)
        {
            int choices = 0;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                choices = ctrl.getMaxDisplayItems();
            }
            return choices;
        }

        /// <summary>
        /// Returns the control's current choice indexes as one string built by
        /// Misc.GetCommaSeperatedString, or an empty string when there is no control.
        /// </summary>
        internal string GetCurrentChoiceIndex(int taskID, int ditIdx)
        {
            string indexes = string.Empty;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                int[] inds = ctrl.getCurrentIndexOfChoice();
                indexes = Misc.GetCommaSeperatedString(inds);
            }
            return indexes;
        }

        /// <summary>
        /// Returns the selected indices as a string from the GUI layer for the control at ditIdx.
        /// </summary>
        private string GetSelectedIndices(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return Commands.getSelectedIndice(ctrl);
        }

        /// <summary>
        /// Marks a control as entered. Date and time fields also recompute their display value on
        /// entry.
        /// </summary>
        internal void EnterControl(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                // Need to set this attribute because we are not using OnIssueFocus that is used
                // by the control to enable the field isEntered
                ctrl.InControl = true;
                // Controls without a field are only marked as entered.
                if (ctrl.getField() != null)
                {
                    if (ctrl.getField().getType() == StorageAttribute.DATE || ctrl.getField().getType() == StorageAttribute.TIME)
                    {
                        ctrl.ComputeAndRefreshDisplayValue();
                    }
                }
            }
        }

        /// <summary>
        /// Marks a control as left and clears the message pane. Text controls also recompute their
        /// display value.
        /// </summary>
        internal void LeaveControl(int taskID, int ditIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                // Need to set this attribute because we are not using OnKillFocus that is
                // used by the control
                ctrl.InControl = false;
                // Cleared for every control left, whatever its type.
                Manager.CleanMessagePane(task); // cleanup the msgbox from the text that might be displyed by the control.....
                if (ctrl.Type == ControlType.TEXT)
                {
                    ctrl.ComputeAndRefreshDisplayValue();
                }
            }
        }

        /// <summary>
        /// Starts suggested-value handling for choice controls. Other controls are ignored.
        /// </summary>
        internal void EnterControlModifyHandler(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                if (ctrl.isChoiceControl())
                {
                    Commands.setGetSuggestedValueOfChoiceControlOnTagData(ctrl, ctrl.getDisplayLine(), true);
                }
            }
        }

        /// <summary>
        /// Ends suggested-value handling for choice controls. It mirrors EnterControlModifyHandler
        /// with false as the last argument.
        /// </summary>
        internal void LeaveControlModifyHandler(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                if (ctrl.isChoiceControl())
                {
                    Commands.setGetSuggestedValueOfChoiceControlOnTagData(ctrl, ctrl.getDisplayLine(), false);
                }
            }
        }
        /// <summary>
        /// Restores a control's value. When the task still exists the value is recomputed; when it
        /// is gone the form comes from the orphan list and the control falls back to its previous
        /// value.
        /// </summary>
        internal void SetControlPrevValue(int taskID, int ditIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            // The form must be found one way or the other, since form.getCtrl is called without a
            // check.
            MgFormBase form = (task != null) ? task.getForm() : RTEmanager.TasksManager.GetOrphanForm(taskID);
            MgControl ctrl = (MgControl)form.getCtrl(ditIdx - 1);

            // The wide control takes the restore when a wide window is open.
            if (ctrl.getForm().wideIsOpen())
                ctrl = (MgControl)ctrl.getTopMostForm().getWideControl();

            // task being null is what tells the aborted case apart. The orphan-form lookup above
            // made it possible to reach the control anyway.
            if (task != null)  // Task wasn't aborted
            {
                ctrl.ComputeAndRefreshDisplayValue();
            }
            else // Task aborted - RTL there the last DC value exists. This is a relevant scenario for DN controls.
            { ctrl.SetPrevValue(); }
        }

        /// <summary>
        /// Validates one typed character against the picture of the task's last parked control at
        /// the given position. ditIdx is not used for this.
        /// </summary>
        internal char ValidateCharacter(int taskID, char chr, int position)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getLastParkedCtrl();
            PIC pic = ctrl.getPIC();
            return pic.validateChar(chr, position);
        }

        /// <summary>
        /// Switches the keyboard language for the control, or restores the earlier one when
        /// restoreLanguage is true.
        /// </summary>
        internal void SetKeyboardLanguage(int taskID, int ditIdx, bool restoreLanguage)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            ctrl.SetKeyboardLanguage(restoreLanguage);
        }

        /// <summary>
        /// Passes the suggested value to the GUI layer for the choice control.
        /// </summary>
        internal void SetSuggestedValueOfChoiceCtrl(int taskID, int ditIdx, string suggestedValue)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            Commands.setSuggestedValue(ctrl, suggestedValue);
        }

        /// <summary>
        /// Asks the GUI layer about the caret, using the control's display line read with
        /// getDisplayLine(true).
        /// </summary>
        internal bool IsCaretAtTopOfTexBox(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return Commands.getIsTopOfTextBox(ctrl, ctrl.getDisplayLine(true));
        }

        internal bool IsCaretAtEndOfTexBox(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return Commands.getIsEndOfTextBox(ctrl, ctrl.getDisplayLine(true));
        }

        /// <summary>
        /// Clears every row of the task's table form.
        /// </summary>
        internal void ClearTable(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            form.ClearTable();
        }

        /// <summary>
        /// Refreshes the table; refreshAllRows chooses between all rows and the subset the form
        /// decides on.
        /// </summary>
        internal void RefreshTable(int taskID, Boolean refreshAllRows)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            form.refreshTable(refreshAllRows);
        }

        /// <summary>
        /// Suspends painting for the ditIdx. It is paired with ResumePaint, which takes the same
        /// arguments.
        /// </summary>
        internal void SuspendPaint(int taskID, int ditIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            form.SuspendPaint(ditIdx);
        }

        internal void ResumePaint(int taskID, int ditIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();
            form.ResumePaint(ditIdx);
        }

        /// <summary>
        /// Shifts table rows by rowsToScroll and keeps the row count unchanged. A negative value
        /// removes rows at rowStart and appends the same number at the end; a positive value
        /// inserts at rowStart and drops rows from the end.
        /// </summary>
        internal void ScrollTable(int taskID, int rowStart, int rowsToScroll, Boolean scrollAlternateColor)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = (MgForm)task.getForm();

            // MgTable.SetScrollingVertTable() - 
            // // for odd numbers of scrolled lines and rstart==0, indicate first line should be scrolled
            // // fix alternate colors 
            // Note that "scrollAlternateColor" is used when the row an even one (as far as we look at rows 
            // from OnGUI - the ROW_NUM is odd).
            if (scrollAlternateColor && ((Math.Abs(rowsToScroll) % 2) > 0 && rowStart == 0))
            {
                // Runs only for an odd shift starting at row 0 when the flag is set. Example:
                // rowsToScroll -3 with rowStart 0 toggles the first row's color; -2 does not.
                form.ToggleAlternateColorForFirstRow();
            }
            // Example: rowStart 0, rowsToScroll -2 removes rows 0 and 1, then adds two rows after
            // the last one.
            if (rowsToScroll < 0)  // i.e. scrolling down so we need to move up
            {
                form.RemoveRows(rowStart, -rowsToScroll);
                // Rows.Count is read after the removal, so new rows go right after the last
                // remaining row.
                form.InsertRows(task.getForm().Rows.Count, -rowsToScroll);
            }
            else
            {
                // Example: rowStart 0 with rowsToScroll 3 inserts three rows at the top, then
                // removes the last three so the count comes back to its old value.
                form.InsertRows(rowStart, rowsToScroll);
                // Rows.Count already includes the inserted rows, so Count - rowsToScroll is the
                // first row past the old length.
                form.RemoveRows(task.getForm().Rows.Count - rowsToScroll, rowsToScroll);
            }
        }

        /// <summary>
        /// Moves the data view's vertical scroll thumb to the given index.
        /// </summary>
        internal void SetVScrollThumbPos(int taskID, int index)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            DataView dataView = (DataView)task.DataView;
            dataView.SetVScrollThumbPos(index);
        }

        /// <summary>
        /// Sets the maximum vertical scroll value of the data view to count.
        /// </summary>
        internal void SetMaxVScrollValue(int taskID, int count)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            DataView dataView = (DataView)task.DataView;
            dataView.SetMaxVScrollValue(count);
        }

         /// <summary>
         /// Queues a sort mark for a column header. It is queued only when the control has a field
         /// and its column exists and is visible. The command is not started here.
         /// </summary>
         internal void SetColumnSortMark(int taskID, int ditIdx, int direction)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            MgFormBase form = task.getForm();
            // bring the col num and check visibility
            MgControlBase controlColumn = form.getControlColumn(ctrl);
            if (ctrl != null && ctrl.getField() != null && controlColumn != null && controlColumn.isVisible())
            {
                // The command carries the direction as given and false as its last argument.
                Commands.addAsync(CommandType.HDR_REFRESH_COL_SORT, ctrl, direction, false); 
            }
        }

        /// <summary>
        /// Suspends layout on the task's form. ResumeLayout must follow with the same task ID.
        /// </summary>
        private void SuspendLayout(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getForm().SuspendLayout();
        }

        private void ResumeLayout(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getForm().ResumeLayout();
        }
        
         /// <summary>
         /// Shows a file open dialog through the GUI layer and returns its result string as is.
         /// </summary>
         internal string GetFileOpenDialog(string caption, string initialDir, string fileName, string filterString, bool checkExist, bool multiSelect)
        {
            return Commands.fileOpenDialogBox(caption, initialDir, fileName, filterString, checkExist, multiSelect);
        }

        /// <summary>
        /// Returns the key the current runtime context keeps for the collection of previous values
        /// of .NET fields.
        /// </summary>
        internal int GetDNFieldPreviousValueKey()
        {
            RuntimeContext runtimecontext = (RuntimeContext)Manager.GetCurrentRuntimeContext();
            return runtimecontext.FieldPrevValueObjectsCollectionkey;
        }

        #region RegisterHandlers
        /// <summary>
        /// Gives every handler to the endpoint as a delegate. Until this runs, the endpoint has no
        /// delegate for any of them, and the private members in this part are reached from outside
        /// the class only through these registrations.
        /// </summary>
        internal void RegisterHandlers()
        {
            RteExecutorEndpoint.RegisterFillFontsTable(FillFontsTable);
            RteExecutorEndpoint.RegisterFillColorsTable(FillColorsTable);
            RteExecutorEndpoint.RegisterReloadMenusDelegate(ReloadMenus);
            RteExecutorEndpoint.RegisterEnableXPThemes(EnableXPThemes);
            RteExecutorEndpoint.registerOpenTaskDelegate(OpenTask);
			RteExecutorEndpoint.registerOpenPartiallyLoadedTaskDelegate(OpenPartiallyLoadedTask);
			RteExecutorEndpoint.registerCloseTaskDelegate(CloseTask);
			RteExecutorEndpoint.registerIsClosingDelegate(IsClosing);
            RteExecutorEndpoint.RegisterSetTaskMode(SetTaskMode);
            RteExecutorEndpoint.RegisterStartTimer(StartTimer);
            RteExecutorEndpoint.RegisterStopTimer(StopTimer);
			RteExecutorEndpoint.registerOpenFormDelegate(OpenForm);
			RteExecutorEndpoint.registerCloseFormDelegate(CloseForm);
            RteExecutorEndpoint.registerLoadFormsUserStateDelegate(LoadFormsUserState);
            RteExecutorEndpoint.registerDisableFormsUserStateDelegate(DisableFormsUserState);
            RteExecutorEndpoint.registerSaveFormsUserStateDelegate(SaveFormsUserState);
			RteExecutorEndpoint.registerToggleInsertModeDelegate(ToggleInsertMode);
            RteExecutorEndpoint.RegisterSetFocus(SetFocus);
            RteExecutorEndpoint.RegisterMessageBox(ShowMessageBox);
            RteExecutorEndpoint.RegisterUpdateStatusBar(UpdateStatusBar);
            RteExecutorEndpoint.RegisterClearTable(ClearTable);
            RteExecutorEndpoint.RegisterRefreshTable(RefreshTable);
            RteExecutorEndpoint.RegisterSuspendPaint(SuspendPaint);
            RteExecutorEndpoint.RegisterResumePaint(ResumePaint);
            RteExecutorEndpoint.RegisterScrollTable(ScrollTable);
            RteExecutorEndpoint.RegisterSetVScrollThumbPos(SetVScrollThumbPos);
            RteExecutorEndpoint.RegisterSetMaxVScrollValue(SetMaxVScrollValue);
            RteExecutorEndpoint.RegisterSetColumnSortMark(SetColumnSortMark);
            RteExecutorEndpoint.RegisterActivateOrphanFormDelegate(ActivateOrphanForm);
            RteExecutorEndpoint.RegisterProcessComboDroppingDownDelegate(ProcessComboDroppingDown);
            RteExecutorEndpoint.RegisterLockTreeUpdate(LockTreeUpdate);
            RteExecutorEndpoint.RegisterSuspendLayout(SuspendLayout);
            RteExecutorEndpoint.RegisterResumeLayout(ResumeLayout);
            RteExecutorEndpoint.RegisterContextSetFocus(ContextSetFocus);
            RteExecutorEndpoint.RegisterInvokeGuiCommangs(InvokeGuiCommangs);
            RteExecutorEndpoint.RegisterGetOpenFormsCount(GetOpenFormsCount);
            RteExecutorEndpoint.RegisterGetFileOpenDialog(GetFileOpenDialog);
            RteExecutorEndpoint.RegisterProcessMaskEditorAction(ProcessMaskEditorAction);
            RteExecutorEndpoint.RegisterProcessRichTextAction(ProcessRichTextAction);
            RteExecutorEndpoint.RegisterIsWideAllowed(IsWideAllowed);
            RteExecutorEndpoint.RegisterOnWide(OnWide);
            RteExecutorEndpoint.RegisterAutoWideModeCheck(OnAutoWideModeCheck);
            RteExecutorEndpoint.RegisterWasControlModifiedByUser(WasControlModifiedByUser);
            RteExecutorEndpoint.RegisterGetChoiceCount(GetChoiceCount);
            RteExecutorEndpoint.RegisterGetCurrentChoiceIndex(GetCurrentChoiceIndex);
            RteExecutorEndpoint.RegisterValidateCharacter(ValidateCharacter);
            RteExecutorEndpoint.RegisterSetKeyboardLanguage(SetKeyboardLanguage);
            RteExecutorEndpoint.RegisterSetSuggestedValueOfChoiceCtrl(SetSuggestedValueOfChoiceCtrl);
            RteExecutorEndpoint.RegisterIsCaretAtTopOfTexBox(IsCaretAtTopOfTexBox);
            RteExecutorEndpoint.RegisterIsCaretAtEndOfTexBox(IsCaretAtEndOfTexBox);
            RteExecutorEndpoint.RegisterComputeAndRefreshControlValue(ComputeAndRefreshControlValue);
            RteExecutorEndpoint.RegisterEnterControl(EnterControl);
            RteExecutorEndpoint.RegisterLeaveControl(LeaveControl);
            RteExecutorEndpoint.RegisterDragSetData(DragSetData);
            RteExecutorEndpoint.RegisterBeginDrag(BeginDrag);
            RteExecutorEndpoint.RegisterHandleDrop(HandleDrop);
            RteExecutorEndpoint.RegisterEvaluateOpcode(EvaluateOpcode);
            RteExecutorEndpoint.RegisterEvalClipWrite(EvalClipWrite);
            RteExecutorEndpoint.RegisterEvalClipRead(EvalClipRead);
            RteExecutorEndpoint.RegisterDisplayRow(DisplayRow);
            RteExecutorEndpoint.RegisterSetRowToDefaultValues(SetRowToDefaultValues);
            RteExecutorEndpoint.RegisterSetTableRowVisibility(SetTableRowVisibility);
            RteExecutorEndpoint.RegisterSetControlPrevValue(SetControlPrevValue);
            RteExecutorEndpoint.RegisterPushDcValues(PushDcValues);
            RteExecutorEndpoint.RegisterRefreshFormPropsWithExpressions(RefreshFormPropsWithExpressions);
            RteExecutorEndpoint.RegisterRefreshControlPropsWithExpressions(RefreshControlPropsWithExpressions);
            RteExecutorEndpoint.RegisterSetDCValIdOnControl(SetDCValIdOnControl);
            RteExecutorEndpoint.RegisterGetNumberOfRowsInTable(GetNumberOfRowsInTable);
            RteExecutorEndpoint.RegisterSetNumberOfRowsInTable(SetNumberOfRowsInTable);
            RteExecutorEndpoint.RegisterIsLastRowPartiallyVisible(IsLastRowPartiallyVisible);
            RteExecutorEndpoint.RegisterSelectRow(SelectRow);
            RteExecutorEndpoint.RegisterSetMultiMarkState(SetMultiMarkState);
            RteExecutorEndpoint.RegisterSetEmptyDataview(SetEmptyDataview);
			RteExecutorEndpoint.RegisterDataViewWasRetrieved(DataViewWasRetrieved);
            RteExecutorEndpoint.RegisterValidateAndGetControlValue(ValidateAndGetControlValue);
            RteExecutorEndpoint.RegisterGetLinkValueFromLayer(GetLinkValueFromLayer);
            RteExecutorEndpoint.RegisterIsVisible(IsVisible);
            RteExecutorEndpoint.RegisterIsParkable(IsParkable);
            RteExecutorEndpoint.RegisterIsColumnSortable(IsColumnSortable);
            RteExecutorEndpoint.RegisterIsRefreshWhenHidden(IsRefreshWhenHidden);
            RteExecutorEndpoint.RegisterIsPasteAllowed(IsPasteAllowed);
            RteExecutorEndpoint.RegisterIsEnabled(IsEnabled);
            RteExecutorEndpoint.RegisterCreateDNMemberInfo(CreateDNMemberInfo);
            RteExecutorEndpoint.RegisterRemoveDNMemberInfo(RemoveDNMemberInfo);
            RteExecutorEndpoint.RegisterCreateDNObjectsCollectionEntry(CreateDNObjectsCollectionEntry);
            RteExecutorEndpoint.RegisterUpdateDNObject(UpdateDNObject);
            RteExecutorEndpoint.RegisterGetExceptionMessage(GetExceptionMessage);
            RteExecutorEndpoint.RegisterSetDNObjectNull(SetDNObjectNull);
            RteExecutorEndpoint.RegisterClearDNObjectsCollectionEntries(ClearDNObjectsCollectionEntries);
            RteExecutorEndpoint.RegisterRemoveDNObjectsCollectionEntries(RemoveDNObjectsCollectionEntries);
            RteExecutorEndpoint.RegisterCopyDNMemberInfoCollectionEntry(CopyDNMemberInfoCollectionEntry);
            RteExecutorEndpoint.RegisterConvertDNTypeToNonDNType(ConvertDNTypeToNonDNType);
            RteExecutorEndpoint.RegisterConvertNonDNTypeToDefaultDNType(ConvertNonDNTypeToDefaultDNType);
            RteExecutorEndpoint.RegisterAreObjectsEqual(AreObjectsEqual);
            RteExecutorEndpoint.RegisterKeyIsAssignableFrom(IsKeyAssignableFrom);
            RteExecutorEndpoint.RegisterTypesAreAssignable(AreTypesAssignable);
            RteExecutorEndpoint.RegisterIsControlFocusable(IsControlFocusable);
            RteExecutorEndpoint.RegisterAddAssembly(AddAssembly);
			RteExecutorEndpoint.RegisterRemoveAssembly(RemoveAssembly);
			RteExecutorEndpoint.RegisterEnterControlModifyHandler(EnterControlModifyHandler);
            RteExecutorEndpoint.RegisterLeaveControlModifyHandler(LeaveControlModifyHandler);
            RteExecutorEndpoint.RegisterGetDNFieldPreviousValueKey(GetDNFieldPreviousValueKey);
            RteExecutorEndpoint.RegisterConvertDNTypeToDefaultMagicType(ConvertDNTypeToDefaultMagicType);
            RteExecutorEndpoint.RegisterLoadAssembly(LoadAssembly);
            RteExecutorEndpoint.RegisterIsAssemblyLoaded(IsAssemblyLoaded);
            RteExecutorEndpoint.RegisterExecuteDotNetSnippet(ExecuteDotNetSnippet);
            RteExecutorEndpoint.RegisterFreeMemory(FreeMemory);
            RteExecutorEndpoint.RegisterEvalGetMenuPath(EvalGetMenuPath);
            RteExecutorEndpoint.RegisterEvalMenuCheckByName(EvalMenuCheckByName);
            RteExecutorEndpoint.RegisterEvalMenuShowByName(EvalMenuShowByName);
            RteExecutorEndpoint.RegisterEvalMenuEnableByName(EvalMenuEnableByName);
            RteExecutorEndpoint.RegisterEvalGetMenuIdx(EvalGetMenuIdx);
            RteExecutorEndpoint.RegisterEvalMenuAdd(EvalMenuAdd);
            RteExecutorEndpoint.RegisterEvalMenuRemove(EvalMenuRemove);
            RteExecutorEndpoint.RegisterEvalMenuReset(EvalMenuReset);
            RteExecutorEndpoint.RegisterEvalMenuSetName(EvalMenuSetName);
            RteExecutorEndpoint.RegisterExecuteMenuForKeyboard(ExecuteMenuForKeyboard);
            RteExecutorEndpoint.RegisterRefreshPulldownMenuActions(RefreshPulldownMenuActions);
            RteExecutorEndpoint.RegisterShowContextMenu(ShowContextMenu);
            RteExecutorEndpoint.RegisterActivateWindowFromWindowList(ActivateFromWindowList);
            RteExecutorEndpoint.RegisterGetWindowListCount(GetWindowListCount);
            RteExecutorEndpoint.RegisterCloseAllWindow(CloseAllWindow);
            RteExecutorEndpoint.RegisterOnRuntimeReset(OnRuntimeReset);
            RteExecutorEndpoint.RegisterOnContextCreation(OnContextCreation);
            RteExecutorEndpoint.RegisterOnContextTermination(OnContextTermination);
            RteExecutorEndpoint.RegisterSetCurrentContextID(SetCurrentContextID);
            RteExecutorEndpoint.RegisterIsGuiThread(IsGuiThread);
            RteExecutorEndpoint.RegisterMarkWorkThread(MarkWorkThread);
            RteExecutorEndpoint.RegisterInitMainProgramFormForParallelContext(InitMainProgramFormForParallelContext);
            RteExecutorEndpoint.RegisterCloseMainProgramFormForParallelContext(CloseMainProgramFormForParallelContext);
            RteExecutorEndpoint.RegisterOnContextKill(OnContextKill);
            RteExecutorEndpoint.RegisterShowHelp(ShowWindowsHelp);
            RteExecutorEndpoint.RegisterCloseHelp(CloseHelp);
            RteExecutorEndpoint.RegisterShowAuthenticationDialog(ShowAuthenticationDialog);
            RteExecutorEndpoint.RegisterAddTreeNode(AddTreeNode);
            RteExecutorEndpoint.RegisterGetTreeNodeFirstChild(GetTreeNodeFirstChild);
            RteExecutorEndpoint.RegisterGetTreeNodeNextSibling(GetTreeNodeNextSibling);
            RteExecutorEndpoint.RegisterSetExpandTreeNode(SetExpandTreeNode);
            RteExecutorEndpoint.RegisterUpdateSelectedTreeNode(UpdateSelectedTreeNode);
            RteExecutorEndpoint.RegisterGetSelectedTreeNode(GetSelectedTreeNode);
            RteExecutorEndpoint.RegisterSetTreeNodeChildrenRetrieved(SetTreeNodeChildrenRetrieved);
            RteExecutorEndpoint.RegisterGetDestTreeNodeOnMove(GetDestTreeNodeOnMove);
            RteExecutorEndpoint.RegisterGetTreeNodeLevel(GetTreeNodeLevel);
            RteExecutorEndpoint.RegisterGetTreeNodeParent(GetTreeNodeParent);
            RteExecutorEndpoint.RegisterShowTreeTempEditor(ShowTreeTempEditor);
            RteExecutorEndpoint.RegisterGetNumberOfChildNodes(GetNumberOfChildNodes);
            RteExecutorEndpoint.RegisterGetTreeNodeAfterDel(GetTreeNodeAfterDel);
            RteExecutorEndpoint.RegisterDeleteTreeNode(DeleteTreeNode);
            RteExecutorEndpoint.RegisterIsTreeNodeAncestor(IsTreeNodeAncestor);
            RteExecutorEndpoint.RegisterMoveTreeNode(MoveTreeNode);
            RteExecutorEndpoint.RegisterCleanTree(CleanTree);
            RteExecutorEndpoint.RegisterGetSelectedIndices(GetSelectedIndices);
            RteExecutorEndpoint.RegisterUnmanagedToManagedSampleMethod(UnmanagedToManagedSampleMethod);
            RteExecutorEndpoint.RegisterFreeAllocatedMemory(FreeAllocatedMemory);
            // The data view control handlers come from the nested static DVControlManager class,
            // not from instance methods.
            RteExecutorEndpoint.RegisterInsertRowInDataViewControl(DVControlManager.InsertRow);
            RteExecutorEndpoint.RegisterDeleteRowFromDataViewControl(DVControlManager.DeleteRow);
            RteExecutorEndpoint.RegisterComputeAndRefreshDataViewColumnValue(DVControlManager.ComputeAndRefreshColumnValue);
            RteExecutorEndpoint.RegisterRejectDataViewControlChanges(DVControlManager.RejectColumnChanges);
            RteExecutorEndpoint.RegisterInvokeOS(InvokeOS);
            RteExecutorEndpoint.RegisterPrintPreviewStart(PrintPreviewStart);
            RteExecutorEndpoint.RegisterPrintPreviewUpdate(PrintPreviewUpdate);
            RteExecutorEndpoint.RegisterCreateRichWindow(CreateRichWindow);
            RteExecutorEndpoint.RegisterPrintPreviewClose(PrintPreviewClose);
            RteExecutorEndpoint.RegisterCreateGuiWindow(CreateGuiWindow);
            RteExecutorEndpoint.RegisterPrintPreviewShow(PrintPreviewShow);
            RteExecutorEndpoint.RegisterShowPrintDialog(ShowPrintDialog);
            RteExecutorEndpoint.RegisterPrintPreviewActivationReset(PrintPreviewActivationReset);
        }
        #endregion RegisterHandlers

        #region Tree handling events
        /// <summary>
        /// Adds a tree node and sends it to the GUI, returning the value from AddNodeAndSendToGui.
        /// A form without a tree gets a new MgTree built for the task.
        /// </summary>
        private int AddTreeNode(int taskID, int parentNodeId, int afterNodeId, bool addedByUser)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            // Only AddTreeNode and GetTreeNodeFirstChild create a tree when the form has none; the
            // other tree handlers expect one to exist.
            MgTree mgTree = (task.getForm().getMgTree() != null) ? (MgTree)task.getForm().getMgTree() : new MgTree(task);
            int res = mgTree.AddNodeAndSendToGui(parentNodeId, afterNodeId, addedByUser);
            Commands.beginInvoke();
            return res;
        }

        private int GetTreeNodeFirstChild(int taskID, int parentNodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = (task.getForm().getMgTree() != null) ? (MgTree)task.getForm().getMgTree() : new MgTree(task);
            return mgTree.GetTreeNodeFirstChild(parentNodeId);
        }

        /// <summary>
        /// Returns the node after nodeId among its siblings, asking the form's existing tree.
        /// </summary>
        private int GetTreeNodeNextSibling(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = (MgTree)task.getForm().getMgTree();
            return mgTree.GetTreeNodeNextSibling(nodeId);
        }

        private void SetExpandTreeNode(int taskID, int nodeId, bool val)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = (MgTree)task.getForm().getMgTree();
            mgTree.setExpanded(nodeId, val);
            Commands.beginInvoke();
        }

        private bool UpdateSelectedTreeNode(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = (MgTree)task.getForm().getMgTree();
            mgTree.UpdateSelectedNode(nodeId);
            Commands.beginInvoke();
            return true;
        }

        private int GetSelectedTreeNode(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = (MgTree)task.getForm().getMgTree();
            return mgTree.GetSelectedNode();

        }

        private void SetTreeNodeChildrenRetrieved(int taskID, int nodeId, bool val)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = (MgTree)task.getForm().getMgTree();
            mgTree.setChildrenRetrieved(nodeId, val);
            Commands.beginInvoke();
        }

        /// <summary>
        /// Computes the node reached by moving in a direction by a unit. nodeId 0 stands for the
        /// form's current display line, and because nodeId is ref the caller gets the substituted
        /// line back.
        /// </summary>
        private int GetDestTreeNodeOnMove(int taskID, ref int nodeId, char direction, char unit)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = (MgTree)task.getForm().getMgTree();
            // Example: nodeId 0 with DisplayLine 7 starts the move from 7 and sets the caller's
            // nodeId to 7.
            if (nodeId == 0)
            {
                nodeId = task.getForm().DisplayLine;
            }
            return mgTree.calculateLine(direction, unit, nodeId);
        }

        /// <summary>
        /// Returns the node's level from the tree's getLevel, cast to int.
        /// </summary>
        private int GetTreeNodeLevel(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTreeBase mgTree = task.getForm().getMgTree();
            return (int)mgTree.getLevel(nodeId);
        }

        private int GetTreeNodeParent(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTreeBase mgTree = task.getForm().getMgTree();
            return mgTree.getParent(nodeId);
        }

        private void ShowTreeTempEditor(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = (MgTree)task.getForm().getMgTree();
            mgTree.ShowTreeTempEditor();
        }

        private int GetNumberOfChildNodes(int taskID, int nodeId, bool directChildsOnly)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTreeBase mgTree = task.getForm().getMgTree();
            return mgTree.GetNumberOfChildNodes(nodeId, directChildsOnly);
        }

        /// <summary>
        /// Returns the node that takes over after nodeId is removed; gotoNextNode chooses the
        /// direction of the search.
        /// </summary>
        private int GetTreeNodeAfterDel(int taskID, int nodeId, bool gotoNextNode)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTreeBase mgTree = task.getForm().getMgTree();
            return mgTree.calcLineForRemove(gotoNextNode, nodeId);
        }

        private void DeleteTreeNode(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTreeBase mgTree = task.getForm().getMgTree();
            mgTree.delete(nodeId);
            Commands.beginInvoke();
        }

        private void MoveTreeNode(int taskID, int nodeId, int afterNodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTreeBase mgTree = task.getForm().getMgTree();
            mgTree.moveNode(nodeId, afterNodeId);
            Commands.beginInvoke();
        }

        private bool IsTreeNodeAncestor(int taskID, int ancestorNodeId, int childNodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTreeBase mgTree = task.getForm().getMgTree();
            return mgTree.isAncestor(ancestorNodeId, childNodeId);
        }

        /// <summary>
        /// Locks or unlocks tree updates; lockTree true disallows updates. Unknown task IDs are
        /// ignored.
        /// </summary>
        private void LockTreeUpdate(int taskID, bool lockTree)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null)
            {
                // The tree is assumed to exist once the task is found.
                task.getForm().getMgTree().allowUpdate(!lockTree);
                Commands.beginInvoke();
            }
        }

        /// <summary>
        /// Empties the form's tree and starts the queued GUI commands. Unknown task IDs are
        /// ignored.
        /// </summary>
        private void CleanTree(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null)
            {
                task.getForm().getMgTree().clean();
                Commands.beginInvoke();
            }
        }
        #endregion Tree handling events

        #region Converions between DN to non-DN and vice versa
        /// <summary>
        /// Shares ConvertExpVal with ConvertNonDNTypeToDefaultDNType. The evaluator decides the
        /// direction from the values it receives.
        /// </summary>
        private int ConvertDNTypeToNonDNType(int taskID, IntPtr srcExpVal, IntPtr destExpVal)
        {
            return ConvertExpVal(taskID, srcExpVal, destExpVal);
        }
        // This function copies the data from the exp val on src to the exp val on dest with a
        // conversion (basically from DN to non-DN)
        private int ConvertNonDNTypeToDefaultDNType(int taskID, IntPtr srcExpVal, IntPtr destExpVal)
        {
            return ConvertExpVal(taskID, srcExpVal, destExpVal);
        }

        /// <summary>
        /// Unmarshals both expression values, converts the source into the destination through
        /// RteExpressionEvaluator, and writes the destination back to destExpVal. The evaluator's
        /// code is returned.
        /// </summary>
        private int ConvertExpVal(int taskID, IntPtr srcExpVal, IntPtr destExpVal)
        {
            // Both pointers must point to memory laid out as ManagedExpVal.
            ManagedExpVal sExpVal = (ManagedExpVal)MarshalUtils.UnMarshalIntPtrToObject(srcExpVal, typeof(ManagedExpVal));
            ManagedExpVal dExpVal = (ManagedExpVal)MarshalUtils.UnMarshalIntPtrToObject(destExpVal, typeof(ManagedExpVal));
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            RteExpressionEvaluator rteEvaluator = new RteExpressionEvaluator();
            // dExpVal is passed by ref and may be replaced by the evaluator before it is marshaled
            // back.
            int ret = rteEvaluator.ConvertExpVal(sExpVal, ref dExpVal, task);
            // The third argument is true here, while EvaluateOpcode passes false when writing its
            // result.
            MarshalUtils.MarshalObjectToIntPtr(dExpVal, destExpVal, true);
            return ret;
        }
        #endregion Converions between DN to non-DN and vice versa

        #region DNMemberinfo collection handling
        /// <summary>
        /// Returns the key that DNManager gives the new member-info entry made from obj.
        /// </summary>
        private int CreateDNMemberInfo(int obj)
        {
            return DNManager.CreateDNMemberInfo(obj);
        }

        private void RemoveDNMemberInfo(int dnMemberInfoCollectionkey)
        {
            DNManager.RemoveDNMemberInfoCollectionEntry(dnMemberInfoCollectionkey);
        }
        #endregion DNMemberinfo collection handling

        #region DNObjectsCollection handling
        /// <summary>
        /// Creates an entry for a type in the assembly with the given hashcode and returns its key.
        /// The event names string goes to DNManager as received.
        /// </summary>
        private int CreateDNObjectsCollectionEntry(int assemblyHashcode, string typeName, string currentTaskDNEventsNames)
        {
            return DNManager.CreateDNObjectsCollectionEntry(assemblyHashcode, typeName, currentTaskDNEventsNames);
        }

        private void UpdateDNObject(int destDNObjectsCollectionKey, int srcKey, bool srcIsExp)
        {
            DNManager.UpdateDNObject(destDNObjectsCollectionKey, srcKey, srcIsExp);
        }

        /// <summary>
        /// Returns the message of the current context's stored .NET exception, or an empty string
        /// when none is stored.
        /// </summary>
        private string GetExceptionMessage()
        {
            string message = string.Empty;
            Exception dNException = Manager.GetCurrentRuntimeContext().DNException.get();
            if (dNException != null)
            {
                message = dNException.Message;
            }
            return message;
        }
        private void SetDNObjectNull(int dnObjectsCollectionKey)
        {
            DNManager.SetDNObjectNull(dnObjectsCollectionKey);
        }

        /// <summary>
        /// Copies size keys from unmanaged memory into a new array and clears the entries they
        /// name.
        /// </summary>
        private void ClearDNObjectsCollectionEntries(IntPtr dnObjectsCollectionKeyList, int size)
        {
            int[] dnObjectsCollectionkeyList = new int[size];
            MarshalUtils.UnMarshalToArray(dnObjectsCollectionKeyList, dnObjectsCollectionkeyList);
            DNManager.ClearDNObjectsCollectionEntries(dnObjectsCollectionkeyList);
        }

        /// <summary>
        /// Both unmanaged arrays are read with the same size, so the key and event-flag arrays must
        /// have equal length.
        /// </summary>
        private void RemoveDNObjectsCollectionEntries(IntPtr dnObjectsCollectionKeyList, int size, IntPtr removeEvents)
        {
            int[] dnObjectsCollectionkeyList = new int[size];
            MarshalUtils.UnMarshalToArray(dnObjectsCollectionKeyList, dnObjectsCollectionkeyList);
            bool[] removeEventsBValues = new bool[size];
            MarshalUtils.UnMarshalToArray(removeEvents, removeEventsBValues);
            DNManager.RemoveDNObjectsCollectionEntries(dnObjectsCollectionkeyList, removeEventsBValues);
        }

        /// <summary>
        /// The destination key is ref, so DNManager can write the key of the copy back to the
        /// caller.
        /// </summary>
        private void CopyDNMemberInfoCollectionEntry(int srcDNMemberInfoCollectionKey, ref int destDNMemberInfoCollectionKey)
        {
            DNManager.CopyDNMemberInfoCollectionEntry(srcDNMemberInfoCollectionKey, ref destDNMemberInfoCollectionKey);
        }
        #endregion DNObjectsCollection handling

        #region Compare .NET objects
        /// <summary>
        /// Compares two .NET objects by their collection keys, both read from unmanaged memory.
        /// </summary>
        private bool AreObjectsEqual(IntPtr ptrDNKey1, IntPtr ptrDNKey2)
        {
            ManagedDNCollectionKey dNCollectionKey1 = new ManagedDNCollectionKey();
            ManagedDNCollectionKey dNCollectionKey2 = new ManagedDNCollectionKey();
            // This PtrToStructure overload fills an existing object, so ManagedDNCollectionKey
            // must be a reference type with a sequential or explicit layout.
            System.Runtime.InteropServices.Marshal.PtrToStructure(ptrDNKey1, dNCollectionKey1);
            System.Runtime.InteropServices.Marshal.PtrToStructure(ptrDNKey2, dNCollectionKey2);
            return (DNManager.AreObjectsEqual(dNCollectionKey1, dNCollectionKey2));
        }
        #endregion Compare .NET objects

        #region Assignment Operator
        /// <summary>
        /// Asks DNManager whether the type named by assembly hashcode and name can be assigned from
        /// the object stored under the key.
        /// </summary>
        private bool IsKeyAssignableFrom(int dnObjectsCollectionKey, int assemblyHashCode, string typeName)
        {
            return DNManager.IsKeyAssignableFrom(dnObjectsCollectionKey, assemblyHashCode, typeName);
        }
        private bool AreTypesAssignable(int assemblyHashCode1, string type1, int assemblyHashCode2, string type2)
        { 
            return DNManager.AreTypesAssignable(assemblyHashCode1, type1, assemblyHashCode2, type2);
        }
        #endregion Assignment Operator

        /// <summary>
        /// Asks the GUI layer whether the control at ditIdx can take focus.
        /// </summary>
        private bool IsControlFocusable(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return Commands.canFocus(ctrl);
        }

        #region Print Preview
        /// <summary>
        /// Starts a print preview for the context, passing the I/O pointer, copy count and dialog
        /// flag to the GUI layer.
        /// </summary>
        private void PrintPreviewStart(double contextID, IntPtr ioPtr, int copies, bool enablePDlg)
        {
            Commands.printPreviewStart((long)contextID, ioPtr, copies, enablePDlg);
        }

        private void PrintPreviewUpdate(IntPtr prnPrevData)
        {
            Commands.printPreviewUpdate(prnPrevData);
        }

        private void CreateRichWindow(double contextID, IntPtr ctrlPtr, IntPtr prmPtr, uint style, uint dwExStyle)
        {
            Commands.CreateRichWindow((long)contextID, ctrlPtr, prmPtr, style, dwExStyle);
        }

        private int ShowPrintDialog(IntPtr gpd)
        {
            return Commands.showPrintDialog(gpd);
        }

        private void PrintPreviewClose(IntPtr hWnd)
        {
            Commands.printPreviewClose(hWnd);
        }

        private IntPtr CreateGuiWindow(uint exStyle, uint style, IntPtr lParam)
        {
            return Commands.CreateGuiWindow(exStyle, style, lParam);
        }

        private void PrintPreviewShow(IntPtr hWnd)
        {
            Commands.printPreviewShow(hWnd);
        }
        #endregion Print Preview

        /// <summary>
        /// Clears the print-preview handle and the abort-activation flag of the current context.
        /// That flag is the one that makes SetFocus ignore a request for the already parked
        /// control.
        /// </summary>
        private void PrintPreviewActivationReset()
        {
            Manager.GetCurrentRuntimeContext().PrintPreviewFormHandle = IntPtr.Zero;
            Manager.GetCurrentRuntimeContext().ActivatePrintPreviewOnTaskAbort = false;
        }

        #region Help
        /// <summary>
        /// Closes the internal help window found from the task's topmost form. Nothing happens when
        /// no help window is open.
        /// </summary>
        private void CloseHelp(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgFormBase topMostForm = task.getTopMostForm().GetInternalHelpWindowForm();
            if (topMostForm != null)
            {
                Commands.addAsync(CommandType.CLOSE_HELP_WINDOW, topMostForm);
                Commands.beginInvoke();
            }
        }

        /// <summary>
        /// Opens help with the file path translated from a logical name. Errors are written to the
        /// log and not passed back.
        /// </summary>
        private void ShowWindowsHelp(string filePath, HelpCommand helpCmd, string helpKey)
        {
            // The translation happens outside the try block, so a failure there is not caught by
            // this handler.
            filePath = RTEmanager.CoreExecutor.TranslateLogicalName(Manager.GetCurrentContextID(), filePath);
            try
            {
                Manager.ShowWindowHelp(filePath, helpCmd, helpKey);
            }
            catch (Exception e)
            {
                RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), e.Message);
            }
        }
        #endregion Help

        #region AuthenticationDialog
        /// <summary>
        /// Shows the login dialog until authentication succeeds or the user cancels. Returns true
        /// only after a successful authentication.
        /// </summary>
        private bool ShowAuthenticationDialog(string userName, string applicationName)
        {
            bool isNewUserLogon = true;
            AuthenticationDialogHandler authenticateForm = new AuthenticationDialogHandler(userName, applicationName, string.Empty);
            // For language 'H', unless special English logon is set, an IME command is queued
            // before the dialog and another after it, differing only in their last argument.
            if ((Manager.Environment).Language == 'H' && (!Manager.Environment.GetSpecialEngLogon()))
            {
                Commands.addAsync(CommandType.IME_OPEN_CLOSE, null, 0, true, false);
            }
            // Each failed attempt opens the dialog again. Only Cancel or success leaves the loop.
            DialogResult res = authenticateForm.openDialog();
            while (res != DialogResult.Cancel)
            {
                UsernamePasswordCredentials credentials = authenticateForm.getCredentials();
                // Credentials are read fresh from the dialog on every pass.
                if (RTEmanager.CoreExecutor.Authenticate(credentials.Username, credentials.Password))
                {
                    isNewUserLogon = false;
                    break;
                }
                else
                {
                    res = authenticateForm.openDialog();
                }
            }
            // The dialog is closed on both exits, success or cancel.
            authenticateForm.closeDialog();
            if ((Manager.Environment).Language == 'H' && (!Manager.Environment.GetSpecialEngLogon()))
            {
                Commands.addAsync(CommandType.IME_OPEN_CLOSE, null, 0, true, true);
            }
            // isNewUserLogon becomes false only on success, so the inverted value is true exactly
            // when authentication passed.
            return !isNewUserLogon;
        }
        #endregion authenticationDialog

        #region Evaluate opcode
        /// <summary>
        /// Unmarshals size argument values and the result slot, evaluates the opcode for the task,
        /// and writes the result back to the memory resVal points at.
        /// </summary>
        internal int EvaluateOpcode(int taskID, int opCode, IntPtr expVals, int size, ref IntPtr resVal)
        {
            ManagedExpVal[] managedExpVals = new ManagedExpVal[size];
            // expVals must hold at least size consecutive ManagedExpVal entries.
            MarshalUtils.UnMarshalToArray(expVals, managedExpVals);
            ManagedExpVal retVal = (ManagedExpVal)MarshalUtils.UnMarshalIntPtrToObject(resVal, typeof(ManagedExpVal));
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            RteExpressionEvaluator rteEvaluator = new RteExpressionEvaluator();
            int ret = rteEvaluator.EvaluateOpcode(task, opCode, managedExpVals, ref retVal);
            // The result goes into the caller's memory at resVal; the pointer itself is not
            // changed here.
            MarshalUtils.MarshalObjectToIntPtr(retVal, resVal, false);
            return ret;
        }
        #endregion

        #region Clipboard handling
        /// <summary>
        /// Writes the text to the clipboard with a null first argument and reports success without
        /// checking the result.
        /// </summary>
        bool EvalClipWrite(string clipdata)
        {
            Manager.ClipboardWrite(null, clipdata);
            return true;
        }

        /// <summary>
        /// Returns the clipboard text read by the Manager.
        /// </summary>
        string EvalClipRead()
        {
            return Manager.ClipboardRead();
        }
        #endregion

        #region Drag and Drop handling
        /// <summary>
        /// Sets the drag data for one display line of the control.
        /// </summary>
        private void DragSetData(int taskID, int ditIdx, int lineNo)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            Manager.DragSetData(ctrl, lineNo);
        }
        /// <summary>
        /// Starts a drag from the control, with the task's topmost form passed as the source form.
        /// </summary>
        private void BeginDrag(int taskID, int ditIdx, int lineNo)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgFormBase form = task.getTopMostForm();
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            Manager.BeginDrag(ctrl, form, lineNo);
        }
        /// <summary>
        /// Handles a drop as a paste action on the target control through the mask editor.
        /// </summary>
        private void HandleDrop(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            Manager.TextMaskEditor.ProcessAction(ctrl, Events.EVENT_PASTE, null, null);
        }
        #endregion Drag and Drop handling

        #region InvokeOS handling
        /// <summary>
        /// Runs an operating-system command through the GUI layer and returns its result.
        /// </summary>
        int InvokeOS(string osCommand, bool wait, int show, ref string errMsg)
        {
            // errMsg is reset first, so the caller never gets back the value it sent in.
            errMsg = null;
            return Commands.invokeOS(osCommand, wait, show, ref errMsg);
        }
	    #endregion InvokeOS handling

        #region .NET
        /// <summary>
        /// Loads an assembly from unmanaged bytes of the given length; the last flag tells whether
        /// loading runs on the GUI thread.
        /// </summary>
        private void LoadAssembly(string assemblyName, IntPtr ptrAssemblyContents, int contentLength, bool isGuiThreadExecution)
        {
            DNSnippetManager.LoadAssembly(assemblyName, ptrAssemblyContents, contentLength, isGuiThreadExecution);
        }

        private bool IsAssemblyLoaded(string assemblyName)
        {
            return DNSnippetManager.IsAssemblyLoaded(assemblyName);
        }
        /// <summary>
        /// Runs a method of a loaded snippet assembly. expValsPtr is ref and may be replaced by the
        /// snippet manager.
        /// </summary>
        private IntPtr ExecuteDotNetSnippet(string assemblyName, string methodName, ref IntPtr expValsPtr, int expValsCount)
        {
            return DNSnippetManager.ExecuteDotNetSnippet(assemblyName, methodName, ref expValsPtr, expValsCount);
        }

		/// <summary>
		/// Frees unmanaged memory through MarshalUtils.FreeIntPtr, the helper this part also
		/// allocates with in ConvertDNTypeToDefaultMagicType.
		/// </summary>
		private void FreeMemory(IntPtr ptr)
        {
            MarshalUtils.FreeIntPtr(ptr);
        }

        /// <summary>
        /// Replaces an expression value that holds a .NET member-info key with the same value
        /// converted to its default magic type. When the key finds no entry, the caller's pointer
        /// is set to IntPtr.Zero.
        /// </summary>
        private void ConvertDNTypeToDefaultMagicType(ref IntPtr expVal)
        { // changes both DNObject & default magic type!
      
          // The expression value's data field holds a pointer to an int, the member-info key, not
          // the value itself.
          ManagedExpVal mExp = (ManagedExpVal)MarshalUtils.UnMarshalIntPtrToObject(expVal, typeof(ManagedExpVal));
          // The key selects an entry in the DNMemberInfoCollection singleton.
          int dNMemberInfoKey = (int)MarshalUtils.UnMarshalIntPtrToObject(mExp.data, typeof(int));
          DNMemberInfo dNMemberInfo = global::com.torrimex.rte.dotnet.DNMemberInfoCollection.getInstance().get(dNMemberInfoKey);
          if (dNMemberInfo != null)
          {
              // The target type is chosen from the runtime type of the stored value, not from a
              // declared type.
              Type type = dNMemberInfo.value.GetType();
              object value = dNMemberInfo.value;
              // The type chosen here is used both to convert the value to a string and to build
              // the new ExpVal.
              StorageAttribute defaultMagictype = DNConvert.getDefaultMagicTypeForDotNetType(type);
             
              
              // convert DN Type to magic type value
              string valMg = DNConvert.convertDotNetToMagic(value, defaultMagictype);

              // convert magic type value to ExpVal (magic exp val)
              GuiExpressionEvaluator.ExpVal expValMagic = new GuiExpressionEvaluator.ExpVal(defaultMagictype, false, valMg);
              // This attr is written again after the conversion below, so it always ends as the
              // default magic type.
              mExp.attr = Convert.ToSByte(expValMagic.attr);
              // The first conversion supplies newLen, the length used to allocate the data buffer.
              int newLen = RteExpressionEvaluator.ConvertExpValToManagedExpVal(expValMagic, ref mExp);
              mExp.len = newLen;
              mExp.attr = (sbyte)defaultMagictype;
              // A new unmanaged buffer replaces the pointer in data; the old pointer's memory is
              // not freed here.
              mExp.data = MarshalUtils.AllocIntPtr(newLen);
              // The conversion runs a second time now that data points at a buffer of newLen
              // bytes.
              RteExpressionEvaluator.ConvertExpValToManagedExpVal(expValMagic, ref mExp);
              // The updated struct goes back into the caller's memory at expVal.
              MarshalUtils.MarshalObjectToIntPtr(mExp, expVal, false);
          }
          else
          { // nonDN type should be set to null
              // Only the caller's pointer changes here; the memory it pointed at is not touched.
              expVal = IntPtr.Zero;
          }
        }
        #endregion .NET

        # region on runtime events

        /// <summary>
        /// Clears GUI state for a runtime reset: the image cache, the window list, the application
        /// menus and the snippet assemblies.
        /// </summary>
        internal void OnRuntimeReset()
        {
            Commands.ClearImagesCache();
            Manager.MenuManager.WindowList.RemoveAll();
            Manager.MenuManager.removeApplicationMenus();
            DNSnippetManager.RemoveDNSnippetAssemblies();
        }

        /// <summary>
        /// Creates a client context or an online context for the ID, chosen by the flag.
        /// </summary>
        internal void OnContextCreation(double contextID, bool isClientContext)
        {
            if (isClientContext == true)
                ContextsManager.CreateClientContext((long)contextID);
            else
                ContextsManager.CreateOLContext((long)contextID);
        }

        /// <summary>
        /// Removes the runtime context. For non-client contexts the tasks manager's context is also
        /// cleared.
        /// </summary>
        internal void OnContextTermination(double contextID, bool isClientContext)
        {
            // Removal comes first for both kinds of context.
            ContextsManager.RemoveRuntimeContext((long)contextID);

			if (!isClientContext)     // Cancel all tasks if this is an on-line thread.
			{                       // for client context they are killed in OnContextKill()
                    RTEmanager.TasksManager.ClearContext();
			}
        }

        /// <summary>
        /// Kills a context. For non-client contexts all tasks are terminated before
        /// OnContextTermination removes the context.
        /// </summary>
        internal void OnContextKill(double contextID, bool isClientContext)
        { 
            if (!isClientContext)     // Cancel all tasks if this is an on-line thread.
			{                        
                // The context must be looked up before OnContextTermination removes it, which is
                // why termination is called last.
                RuntimeContext runtimeContext = ContextsManager.GetRuntimeContext((long)contextID); 
                runtimeContext.TerminateAllTasks();
			}
            // Client contexts go straight to termination without terminating tasks here.
            OnContextTermination(contextID, isClientContext);
        }

        internal void SetCurrentContextID(double contextID)
        {
            Manager.SetCurrentContextID((long)contextID);
        }

        /// <summary>
        /// Sets up the MDI frame GUI objects on the main program's form for the task's context. The
        /// task must exist, and the main program is found by the task's context and ctlIdx.
        /// </summary>
        internal void InitMainProgramFormForParallelContext(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID); //task must exist here
            RuntimeContext runtimeContext = ContextsManager.GetRuntimeContext(task.ContextID);
            // The main program that matches the task's ctlIdx is used, not necessarily the first
            // one of the context.
            Task mainTask = (Task)RTEmanager.TasksManager.GetMainProgByCtlIdx(task.ContextID, task.getCtlIdx());

            MgFormBase form = mainTask.getForm();
            ((MgForm)form).InitGuiObjectsForMDIFrame();
        }

        /// <summary>
        /// Marks the task's context as closing, then closes its MDI frame.
        /// </summary>
        internal void CloseMainProgramFormForParallelContext(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            RuntimeContext ctx = ContextsManager.GetRuntimeContext(task.ContextID);
            // The flag is set before CloseMDIFrameForParallelContext runs, so work during the
            // close already sees the context as closing.
            ctx.IsClosing = true;
            RTEmanager.TasksManager.CloseMDIFrameForParallelContext(ctx);
        }

        /// <summary>
        /// Reports whether the calling thread is the GUI thread, through Misc.
        /// </summary>
        internal bool IsGuiThread()
        {
            return Misc.IsGuiThread();
        }

        internal void MarkWorkThread()
        {
            Misc.MarkWorkThread();
        }

        #endregion on runtime events

        #region A <form>UnitTesting-behaviour methods
        
        #region ControlsCount
        /// <summary>
        /// Returns the count of open WinForms forms less one. With no open forms the result is -1.
        /// </summary>
        internal int GetOpenFormsCount()
        {
            return System.Windows.Forms.Application.OpenForms.Count - 1; // minus default console....
        }

        /// <summary>
        /// Fills caller-provided values with fixed sample data. The integer becomes 100, a new
        /// unmanaged string is allocated, and the passed struct is read, changed and written back.
        /// </summary>
        internal void UnmanagedToManagedSampleMethod(ref int intDataRef, ref IntPtr wcStrPtr, ref IntPtr refUnmanagedSampleClass)
        {
          intDataRef = 100;

          // StringToHGlobalUni allocates with AllocHGlobal, so the caller must release this
          // pointer, for example with FreeAllocatedMemory.
          wcStrPtr = Marshal.StringToHGlobalUni("Example Vendor");

          // The struct is copied out of unmanaged memory, so the changes below take effect only
          // after StructureToPtr.
          BridgeTestClass_M sampleClass = (BridgeTestClass_M)Marshal.PtrToStructure(refUnmanagedSampleClass, typeof(BridgeTestClass_M));

          sampleClass.Str = "Hello world !";
          sampleClass.iVar = 1000;
          sampleClass.bnFlag = true;
          sampleClass.arr = new sbyte[] { 0x4d, 0x41, 0x47, 0x49, 0x43, 0x00 };
          sampleClass.obj.i = 2000;
          sampleClass.obj.j = 3000;

          // false means the old contents at the pointer are not destroyed before the new values
          // are written.
          Marshal.StructureToPtr(sampleClass, refUnmanagedSampleClass, false);
        }

        /// <summary>
        /// Frees memory allocated with AllocHGlobal and clears the caller's pointer.
        /// </summary>
        internal void FreeAllocatedMemory(ref IntPtr dataPtr)
        {
          Marshal.FreeHGlobal(dataPtr);
          // Zeroing the ref keeps the caller from holding a pointer to freed memory.
          dataPtr = IntPtr.Zero;
        }
        #endregion controls count I

        #endregion UnitTestingbehaviour

        #region On Menu <form> events
        /// <summary>
        /// Returns the path of the menu entry last clicked in the task's context, looked up through
        /// the main program at ctlIdx.
        /// </summary>
        internal string EvalGetMenuPath(double contextID, int ctlIdx, int taskID)
        {
            Task mainProg = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            // The menu handlers look tasks up by the string form of the ID, through a separate
            // overload of GetTaskByID.
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            int lastClickedMenuUid = ContextsManager.GetRuntimeContext(task.ContextID).LastClickedMenuUid;

            return Manager.MenuManager.GetMenuPath(mainProg, lastClickedMenuUid);
        }

        /// <summary>
        /// Checks or unchecks a menu entry by name for the task, starts the queued GUI commands,
        /// and returns the menu manager's result. EvalMenuShowByName, EvalMenuEnableByName and
        /// EvalMenuSetName follow the same pattern.
        /// </summary>
        internal bool EvalMenuCheckByName(int taskID, string entryName, bool check)
        {
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            bool res = Manager.MenuManager.MenuCheckByName(task, entryName, check);

            Commands.beginInvoke();

            return res;
        }

        internal bool EvalMenuShowByName(int taskID, string entryName, bool show)
        {
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            bool res = Manager.MenuManager.MenuShowByName(task, entryName, show);

            Commands.beginInvoke();

            return res;
        }

        internal bool EvalMenuEnableByName(int taskID, string entryName, bool enable)
        {
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            bool res = Manager.MenuManager.MenuEnableByName(task, entryName, enable);

            Commands.beginInvoke();

            return res;
        }

        /// <summary>
        /// Returns the index of a named entry in the main program's menus. isPublic is passed to
        /// the menu manager unchanged.
        /// </summary>
        internal int EvalGetMenuIdx(double contextID, int ctlIdx, string entryName, bool isPublic)
        {
            Task mainProg = RTEmanager.GetMainProgram((long)contextID, ctlIdx);

            return Manager.MenuManager.GetMenuIdx(mainProg, entryName, isPublic);
        }
      
        // In case the menu has subMenu/s the given menu which is to be added might be added inside the submenu/s.
        // Such cases arised on RT: If there is more than one instance of such submenu.
        internal Boolean EvalMenuAdd(double contextID, int ctlIdx, int taskID, int menuIndex, string menuPath)
        {
            // The main program supplies the menus and the task is the one the change is made for;
            // MenuRemove below takes the same pair.
            Task mainProg = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            bool res = Manager.MenuManager.MenuAdd(mainProg, task, menuIndex, menuPath);

            Commands.beginInvoke();
         
            return res;
        }

        /// <summary>
        /// Removes a menu entry at menuIndex and path, then starts the queued GUI commands.
        /// </summary>
        internal bool EvalMenuRemove(double contextID, int ctlIdx, int taskID, int menuIndex, string menuPath) // menulineIndex == compIdx
        {
            Task mainProg = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            bool res = Manager.MenuManager.MenuRemove(mainProg, task, menuIndex, menuPath);

            Commands.beginInvoke();

            return res;
        }

        internal bool EvalMenuReset(double contextID, int ctlIdx, int taskID)
        {
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            // Unlike MenuAdd and MenuRemove, the reset does not call beginInvoke afterwards.
            Task mainProg = RTEmanager.GetMainProgram((long)contextID, ctlIdx);

            // when menu().NewMenu is called, if menu was added to menumanager - remove it before nulling
            return Manager.MenuManager.MenuReset(mainProg, task);
        }

        internal bool EvalMenuSetName(int taskID, string entryName, string entryText)
        {
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            bool res = Manager.MenuManager.SetMenuName(task, entryName, entryText);

            Commands.beginInvoke();

            return res;
        }

        /// <summary>
        /// Runs the pulldown menu entry bound to a key and modifier, if any, and returns whether
        /// the key should still go on to the control. Non-event entries return false; event
        /// entries, and keys with no entry, return true.
        /// </summary>
        internal bool ExecuteMenuForKeyboard(int taskID, int keyCode, int modifierCode)
        {
            KeyboardItem keyboardItem = new KeyboardItem(keyCode, getModifier(modifierCode));
            MenuEntry entry = null;
            Task task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            string destCtxIdRef = "";


            // The task must resolve, because its topmost form is read without a null check.
            MgForm guiForm = (MgForm)task.getTopMostForm();
            // Unless the topmost form is an internal frame, the search moves to its topmost frame
            // form, where the pulldown menu lives.
            if (guiForm != null && guiForm.ConcreteWindowType != WindowType.INTERNAL_FRAME)
            {
                guiForm = (MgForm)guiForm.getTopMostFrameForm();
            }

            // Only pulldown entries are searched for the access key.
            if (guiForm != null)
            {
                // Find the task entry to execute
                entry = guiForm.getMenuEntrybyAccessKey(keyboardItem, MenuStyle.PULL_DOWN);
            }

            if (entry != null)
            {
                // A destination context is taken only from event entries. For all others
                // destCtxIdRef stays an empty string.
                if (entry is MenuEntryEvent && ((MenuEntryEvent)entry).DestinationContext != null)
                {
                    destCtxIdRef = ((MenuEntryEvent)entry).DestinationContext;
                }

                switch (entry.menuType())
                {
                    // Program entries pass index, component, the menu's ctlIdx, source context,
                    // return variable and parameters to the core. The last argument is true, as in
                    // the OS case.
                    case GuiMenuEntry.MenuType.FLOW:
                        MenuEntryProgram programEntry = (MenuEntryProgram)entry;

                        int entryIdx = programEntry.Idx;
                        int entryCompIdx = programEntry.Comp;
                        int ctlIdx = programEntry.getParentMgMenu().CtlIdx;
                        char sourceContext = (char)programEntry.SourceContext;
                        int retCtxIdVee = programEntry.ReturnCtxIdVee;
                        // prepareParamList turns the string parameters into ints, with "Skip"
                        // becoming -1.
                        int[] mainProgVars = prepareParamList(programEntry.MainProgVars);
                        RTEmanager.CoreExecutor.HandleProgramMenuSelection(task.ContextID, entryIdx, entryCompIdx, ctlIdx, mainProgVars, retCtxIdVee, sourceContext, true);
                        break;
                    // OS command entries pass the command, the wait flag and the show mode to the
                    // core.
                    case GuiMenuEntry.MenuType.OS:
                        MenuEntryOSCommand osCommandEntry = (MenuEntryOSCommand)entry;
                        RTEmanager.CoreExecutor.HandleOSCommandMenuSelection(task.ContextID, osCommandEntry.OsCommand, osCommandEntry.Wait, (int)osCommandEntry.Show, true);
                        break;
                    // Keyboard event entries are sent back as a keyboard event, with a null
                    // character and the destination context.
                    case GuiMenuEntry.MenuType.EVENT:
                        MenuEntryEvent eventEntry = (MenuEntryEvent)entry;
                        RTEmanager.CoreExecutor.AddKeyboardEvent(task.ContextID, eventEntry.KbdEvent.getModifier(), eventEntry.KbdEvent.getKeyCode(), false, MgConstants.MG_CHAR_NULL, destCtxIdRef); // destCtxIdRef is provided for parallel by user command
                        break;
                    // User event entries pass the event index, its component index and a fixed 0,
                    // with parameters and destination.
                    case GuiMenuEntry.MenuType.USREVT:
                        MenuEntryEvent eventEntryUsr = (MenuEntryEvent)entry;
                        int[] mainProgVarsUsr = prepareParamList(eventEntryUsr.MainProgVars);
                        RTEmanager.CoreExecutor.HandleUserEventMenuSelection(task.ContextID, eventEntryUsr.UserEvtIdx, eventEntryUsr.UserEvtCompIndex, 0, mainProgVarsUsr, destCtxIdRef);
                        break;
                    // Internal event entries pass the event code, parameters and destination
                    // context.
                    case GuiMenuEntry.MenuType.INTEVT:            
                        MenuEntryEvent eventEntryInt = (MenuEntryEvent)entry;
                        int[] mainProgVarsInt = prepareParamList(eventEntryInt.MainProgVars);
                        RTEmanager.CoreExecutor.HandleInternalEventMenuSelection(task.ContextID, eventEntryInt.InternalEvent, mainProgVarsInt, destCtxIdRef);             
                       break;
                }
                // Event-type entries fall through to return true, so the key is still passed to
                // the control after the event is queued.
                if (!(entry is MenuEntryEvent))
                {
                    // might be an active menubar item, in which case, we want the menu action to be the final event (do not pass to control).
                    return false;
                }
            }
            // Also reached when no menu entry matches the key.
            return true; // if menu entry doesn't need handling, pass command to control.
        }

        #region MarshalToCnv
        /// <summary>
        /// Turns an engine modifier code into the Modifiers value. Any code not listed gives
        /// Modifiers.NONE.
        /// </summary>
        private Modifiers getModifier(int modifierCode)
        {
            Modifiers retModifier = Modifiers.NONE;
            switch (modifierCode)
            {
                case Event.NONE:
                    retModifier = Modifiers.NONE;
                    break;
                case Event.CTRL:
                    retModifier = Modifiers.CTRL;
                    break;
                case Event.SHIFT:
                    retModifier = Modifiers.SHIFT;
                    break;
                case Event.ALT:
                    retModifier = Modifiers.ALT;
                    break;
                case Event.XCTRL:
                    retModifier = Modifiers.XCTRL;
                    break;
                case Event.XSHIFT:
                    retModifier = Modifiers.XSHIFT;
                    break;
                case Event.XALT:
                    retModifier = Modifiers.XALT;
                    break;
            }
            return retModifier;
        }

    /// <summary>
    /// Turns menu parameter strings into ints for the core call. Each "Skip" becomes -1 and every
    /// other entry is parsed as an int. Example: ["5", "Skip", "12"] gives [5, -1, 12].
    /// </summary>
    int[] prepareParamList(List<string> mainProgVars)
      { // convert the object[] encoumpased param list to the (int[]) format of the core call
       
        int[] convertedParams = null;

        // A null list gives a null array, not an empty one.
        if (mainProgVars != null)
        {  
          convertedParams = new int[mainProgVars.Count];

           
          for (int i = 0; i < convertedParams.Length; i++)
          {
            // CompareTo is case-sensitive here, so only the exact text "Skip" is treated this way.
            if (mainProgVars[i].CompareTo("Skip") == 0)  // particular param was not passed from java call 
              convertedParams[i] = -1;  // could be anything - what matters is the order of cells (positions are not important!)
            else
            {
              // int.Parse throws FormatException for text that is not a number, and that exception
              // leaves this method.
              convertedParams[i] = int.Parse(mainProgVars[i]);
            }
          }
        }

        // The array keeps the list's order and length, one cell per parameter.
        return convertedParams; // may be null when no params were passed
      }
        #endregion MarshalToCnv

        #endregion On Menu <form> events

        #region DataViewControlManager
        /// <summary>
        /// Static handlers for the data view control, registered directly as delegates. The name
        /// matches the GUI-layer class, so that class is written with its global:: path inside.
        /// </summary>
        private static class DVControlManager
        {
            internal static int InsertRow(int taskID)
            {
                Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
                // Each handler uses the DVControlManager of the task's form.
                global::com.torrimex.unipaas.management.gui.DVControlManager dvControlManager = task.getForm().DVControlManager;
                return dvControlManager.InsertRow();
            }
            /// <summary>
            /// Deletes a row and returns two results through ref parameters: the value DeleteRow
            /// returns and the data table's current row after the delete.
            /// </summary>
            internal static void DeleteRow(int taskID, int rowIdx, ref int nextPosIsn, ref int nextRowIdx)
            {
                Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
                global::com.torrimex.unipaas.management.gui.DVControlManager dvControlManager = task.getForm().DVControlManager;
                nextPosIsn = dvControlManager.DeleteRow(rowIdx);
                // CurrRow is read after DeleteRow, so it is the row that is current once the
                // delete is done.
                nextRowIdx = dvControlManager.DVDataTableObj.CurrRow;
            }
            /// <summary>
            /// Recomputes the data view column for the field index.
            /// </summary>
            internal static void ComputeAndRefreshColumnValue(int taskID, int fldIdx)
            {
                Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
                task.getForm().DVControlManager.ComputeColumnValue(fldIdx);
            }

            /// <summary>
            /// Rejects changes in one field at the given position.
            /// </summary>
            internal static void RejectColumnChanges(int taskID, int pos, int fldIdx)
            {
                Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
                task.getForm().DVControlManager.RejectColumnChanges(pos, fldIdx);
            }
        }
        #endregion
    }
}
