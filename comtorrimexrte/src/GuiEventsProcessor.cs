using System;

using com.torrimex.util;
using System.Windows.Forms;
using System.Collections.Generic;

using com.torrimex.rte.gui;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using static com.torrimex.unipaas.Manager;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas.dotnet;
namespace com.torrimex.rte
{
    /// <summary>
    /// This class responsible for processing all gui events sent to hlui. 
    /// This includes all core form and control events and other "native" gui events defined in <seealso cref="EventsProcessor"/> class.
    /// 
    /// These gui events are triggered in one of the following ways:
    /// a) These methods are each associated with a delegate which will trigger them. In addition, each non-form related event has a switch case.
    ///     For example: Events.ProcessScrollTable is triggered by CallEvents.ProcessScrollTable() (which is called when [table] control is scrolled)
    /// b) It is called directly from GuiForm_[event name] method in <seealso cref="GuiEventsOperator"/> 
    /// </summary>
    internal class GuiEventsProcessor : EventsProcessor
    {
        /// <summary>
        /// This function links Events to the required Delegate used to process those Events
        /// </summary>
        protected override void RegisterSubclassHandlers()
        {
            Events.FocusEvent += ProcessFocus;
            Events.DisposeEvent += Dispose;
            Events.EnableCutCopyEvent += EnableCutCopy;
            Events.EnablePasteEvent += EnablePaste;
            Events.SelectionEvent += ProcessSelectionEvent;
            Events.TimerEvent += ProcessTimerEvent;
            Events.ScrollTableEvent += ProcessScrollTableEvent;
            Events.TableResizeEvent += ProcessTableResizeEvent;
            Events.TableReorderEvent += ProcessTableReorder;
            Events.NonParkableLastParkedCtrlEvent += OnNonParkableLastParkedCtrl;
            Events.GetResourceObjectEvent += GetResourceObject;
            Events.GetMainProgramEvent += RTEmanager.GetMainProgram;
            Events.DotNetEvent += ProcessDotNetEvent;
            Events.DVControlRowChangedEvent += ProcessDVControlRowChanged;
            Events.DVControlColumnValueChangedEvent += ProcessDVControlColumnValueChanged;
            Events.MenuProgramSelectionEvent += OnMenuProgramSelection;
            Events.MenuEventSelectionEvent += OnMenuEventSelection;
            Events.MenuOSCommandSelectionEvent += OnMenuOSCommandSelection;
            Events.MenuWindowSelectionEvent += OnMenuWindowMenuSelection;
            Events.IsBatchRunningInMainContextEvent += RTEmanager.CoreExecutor.IsBatchRunningInMainContext;
            Events.BeforeContextMenuEvent += OnBeforeContextMenu;
            Events.OnOpenContextMenuEvent += AddOpenContextMenuEvent;
            Events.WriteErrorToLogEvent += WriteErrorToLog;
            Events.WriteWarningToLogEvent += WriteWarningToLog;
            Events.ShouldLogEvent += RTEmanager.CoreExecutor.ShouldLog;
            Events.WriteDevToLogEvent += WriteDebugToLog;
            Events.WriteGuiToLogEvent += WriteDebugToLog;
            Events.GetMessageStringEvent += RTEmanager.CoreExecutor.GetMessageString;
            Events.TranslateLogicalNameEvent += TranslateLogicalName;
            Events.TranslateEvent += TranslateByMLS;
            Events.WideEvent += ProcessWide;
            Events.CollapseEvent += ProcessCollapseTreeNode;
            Events.ExpandEvent += ProcessExpandTreeNode;
            Events.EditNodeEvent += ProcessEditTreeNode;
            Events.EditNodeExitEvent += processEditNodeExit;
            Events.TreeNodeSelectChangeEvent += ProcessTreeNodeSelectChange;
            Events.TreeHandleKeyDownEvent += TreeHandleKeyDown;

            Events.PrintPreviewStartEvent += RTEmanager.CoreExecutor.PrintPreviewStart;
            Events.PrintPreviewUpdateEvent += RTEmanager.CoreExecutor.PrintPreviewUpdate;
            Events.CreateRichWindowEvent += RTEmanager.CoreExecutor.CreateRichWindow;
            Events.CreateGuiWindowEvent += RTEmanager.CoreExecutor.CreateGuiWindow;
            Events.ShowPrintDialogEvent += RTEmanager.CoreExecutor.ShowPrintDialog;
            Events.GetDataViewContentEvent += RTEmanager.CoreExecutor.GetDataViewContent;
            Events.ShouldBlockMouseEventsEvent += ShouldBlockMouseEvents;
            Events.GetRuntimeContextEvent += GetRuntimeContext;
            Events.GetContextIDEvent += GetcontextID;
            Events.SaveLastClickedCtrlEvent += SaveLastClickedControlName;
            Events.SaveLastClickInfoEvent += SaveLastClickInfo;
            Events.DNControlValueChangedEvent += ProcessDNControlValueChangedEvent;
            Events.OnFormActivateEvent += OnFormActivate;
            Events.OnNCActivateEvent += OnNCActivate;
            Events.SetModalEvent += SetModal;
            Events.InitWindowListMenuItemsEvent += InitWindowListItems;
            Events.HandleKeyUpMessageEvent += OnKeyUp;
            Events.OnIsLogonRTLEvent += IsLogonRTL;
            Events.OnIsSpecialEngLogonEvent += IsSpecialEngLogon;
            Events.CopyDataEvent += CopyData;
        }

        /// <summary>
        /// The function is called when there is a Focus event.
        /// </summary>
        /// <param name="guiMgCtrl"></param>
        /// <param name="line"></param>
        /// <param name="isProduceClick">A flag is represents if there is a ProduceClick</param>
        /// <param name="onMultiMark">TRUE if control is repeatable and parked on multimarked line. The task id MultiMarked MODE or special multi mode </param>
        internal void ProcessFocus (GuiMgControl guiMgCtrl, int line, bool isProduceClick, bool onMultiMark)
        {
            MgControlBase mgControl = (MgControlBase) guiMgCtrl;

            // Only a combo box queues a keyboard event when it gains focus.
            if (mgControl.isComboBox())
                EventsManager.addGuiTriggeredEvent(mgControl, RTEventType.EvtKEYBRD, line, null, onMultiMark);

            // The clicked control is remembered only when focus came from a click.
            if (isProduceClick)
                GetRuntimeContext(mgControl.getForm().getTask().ContextID).CurrentClickedCtrl = mgControl;
        }

        /// <summary>
        /// Called before opening a context menu. Will set the clicked control as the current control in runtime  and add a BeforeContextMenu event.
        /// </summary>
        /// <param name="guiMgControl"></param>
        /// <param name="line"></param>
        /// <param name="onMultiMark"></param>
        private bool OnBeforeContextMenu(GuiMgControl guiMgControl, int line, bool onMultiMark)
        {
            bool addGUIevent = false;
            if (guiMgControl is MgControl)
            {
                MgControl mgControl= (MgControl)guiMgControl;
                // Clicking inside a subform does not move focus, so no keyboard or before-menu
                // event is raised for it.
                if (!mgControl.isSubform()) // in sub-form, focused control will not be changed by clicking it
                {
                    // Events are raised only when the clicked task is not the focused one, or when
                    // the control is a text or rich edit control.
                    if (RTEmanager.TasksManager.LastFocusedTask != mgControl.getForm().getTask() || // Task is non-focused
                        mgControl.isTextControl() ||
                        mgControl.isRichEditControl())
                    {
                        // Text, rich edit and choice controls become the clicked control and get a
                        // keyboard event; the caller learns this through the true result. Other
                        // controls raise only BEFOREMENU on the task.
                        if (mgControl.isTextControl() || mgControl.isRichEditControl() || mgControl.isChoiceControl())
                        {
                            GetRuntimeContext(mgControl.getForm().getTask().ContextID).CurrentClickedCtrl = mgControl;
                            EventsManager.addGuiTriggeredEvent(mgControl, RTEventType.EvtKEYBRD, line, null, onMultiMark);
                            addGUIevent = true;
                        }
                        else
                        {
                            EventsManager.addGuiTriggeredEvent(mgControl.getForm().getTask(), RTEventType.EvtBEFOREMENU);
                        }
                    }
                }
                // A right click on a tree row above 0 also moves the tree selection from the
                // form's current line to the clicked row.
                if (mgControl.isTreeControl() && line > 0)
                {
                    ProcessTreeNodeSelectChange(guiMgControl, mgControl.getForm().DisplayLine, line);
                }
            }
            return addGUIevent;
        }

        /// <summary>
        /// This function is called only when a context event is opened.
        /// A  function is added to the event manager with information about this context menu opening.
        /// This information will be used initialize paramters when considering he context menu. 
        /// </summary>
        /// <param name="guiMgControl"></param>
        /// <param name="guiMgForm"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="line"></param>
        public void AddOpenContextMenuEvent(GuiMgControl guiMgControl, GuiMgForm guiMgForm, int left, int top, int line)
        {
            MgControlBase mgControl = null;
            int ditIdx = -1;
            TaskBase taskBase = null;
            // With no control, the menu belongs to the form itself and ditIdx stays -1. A control
            // that is not an MgControl also keeps -1 but still supplies the task.
            if (guiMgControl != null)
            {
                mgControl = (MgControlBase)guiMgControl;
                if (guiMgControl is MgControl)
                {
                    // A control inside a wide window reports the dit index of the wide parent
                    // control, so the action is addressed to the control on the owning form. The
                    // same mapping is used wherever ditIdx is computed in this file.
                    ditIdx = (mgControl.isWideControl() ? mgControl.getTopMostForm().getWideParentControl().getDitIdx() : mgControl.getDitIdx());
                }
                taskBase = mgControl.getForm().getTask();
            }
            else
            {
                MgFormBase mgFormBase = (MgFormBase)guiMgForm;
                taskBase = mgFormBase.getTask();
            }
            RTEmanager.CoreExecutor.AddAction(taskBase.ContextID, taskBase.getTaskTag(), ditIdx, (int)CommandType.OpenContMenu, 
                                              left, line, top, false, false);
        }

        /// <summary>
        /// Intentionally empty: form disposal needs no engine action here.
        /// </summary>
        private void Dispose(GuiMgForm form)
        {

        }

        /// <summary>
        /// Enable Or Disable Cut And Copy menus according to the enabled state of control
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="enable">Flag  whether menus should be enable or disabled if they exist</param>
        private void EnableCutCopy(GuiMgControl ctrl, bool enable)
        {
            // The engine is told about the change before the menus are updated. The menu state
            // goes on the topmost frame form, and beginInvoke flushes the queued GUI commands.
            RTEmanager.CoreExecutor.EnableCutCopy(((MgControl)ctrl).getForm().getTask().ContextID, enable);

            MgFormBase mgForm = ((MgControl)ctrl).getForm();

            if (mgForm != null)
            {
                mgForm = mgForm.getTopMostFrameForm();
                if (mgForm != null)
                {
                    mgForm.EnableActionMenu((int)CommandType.CutAct, enable);
                    mgForm.EnableActionMenu((int)CommandType.CopyAct, enable);
                   
                    // Perform the Async
                    Commands.beginInvoke(); 
                }
            }
        }

        /// <summary>
        ///  Enable Or Disable Paste menu according to the enabled state of control
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="enable">Flag  whether menus should be enable or disabled if they exist</param>
        private void EnablePaste(GuiMgControl ctrl, bool enable)
        {
            // The paste state changes only for a modifiable text or tree-edit control outside a
            // help window; for any other control the call does nothing.
            if ((((MgControl)ctrl).getForm().IsHelpWindow == false) &&
                ((MgControl)ctrl).isTextOrTreeEdit() &&
                ((MgControl)ctrl).isModifiable())

            {
                RTEmanager.CoreExecutor.EnablePaste(((MgControl)ctrl).getForm().getTask().ContextID, enable);

                MgFormBase mgForm = ((MgControl)ctrl).getForm();

                if (mgForm != null)
                {
                    mgForm = mgForm.getTopMostFrameForm();
                    if (mgForm != null)
                    {
                        mgForm.EnableActionMenu((int)CommandType.PasteAct, enable);
                        
                        // Perform the Async
                        Commands.beginInvoke(); 
                    }
                }

            }
        }



        /// <summary>
        /// The function is called when there is a selection event.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="guiMgCtrl"></param>
        /// <param name="line"></param>
        /// <param name="produceClick">A flag is represents if there is a ProduceClick</param>
        private void ProcessSelectionEvent(String val, GuiMgControl guiMgCtrl, int line, bool produceClick)
        {
            MgControlBase mgControl = (MgControlBase)guiMgCtrl;
            long contextID = ((MgControl)mgControl).getForm().getTask().ContextID;
            String taskTag = mgControl.getForm().getTask().getTaskTag();
            int rowOrItemNumber = 0;
            TaskBase task = mgControl.getForm().getTask();
            // Only choice controls, hypertext and combo boxes produce a selection action; any
            // other control returns here without queuing anything.
            if (!mgControl.isChoiceControl() && mgControl.Type != ControlType.HYPER_TEXT && mgControl.Type != ControlType.COMBO_BOX)
            {
                return; // no need to send selection event
            }
           
            // A non-repeatable control may report a line that differs from the form's current
            // line, so its line is replaced by the form's DisplayLine. Repeatable controls and
            // forms with a tree keep the line they were given.
            if ( !mgControl.IsRepeatable && !mgControl.getForm().hasTree()) // in  Tree always send line in current form,non-repeatable  may have line number differs with the form line number
            {
                line = task.getForm().DisplayLine;
            }

            if (mgControl.Type == ControlType.HYPER_TEXT)
            {
                // Selecting a hypertext control that is not the last parked control always counts
                // as a click, whatever the caller passed in produceClick.
                if (mgControl.getForm().getTask().getLastParkedCtrl() != mgControl)
                {
                    produceClick = true;
                }
                bool isParkable = mgControl.IsParkable(false);
                bool validateClick = true;
                // Both HYPER_VALIDATE and SAVE_ON_EXIT default to true when the control has no
                // such computed property.
                if (mgControl.GetComputedProperty(ComputedPropertyID.HYPER_VALIDATE) != null)
                {
                    validateClick = mgControl.GetComputedProperty(ComputedPropertyID.HYPER_VALIDATE).GetComputedValueBoolean();
                }

                bool saveOnExit = true;
                if (mgControl.GetComputedProperty(ComputedPropertyID.SAVE_ON_EXIT) != null)
                {
                    saveOnExit = mgControl.GetComputedProperty(ComputedPropertyID.SAVE_ON_EXIT).GetComputedValueBoolean();
                }

                if (mgControl.IsHyperTextButton())
                {
                    // A hypertext button gets an extra asynchronous NonParkableCtrlClicked command
                    // when it has no field, does not validate, or is parkable. The line is sent
                    // only for repeatable controls and is 0 otherwise.
                    if (mgControl.getField() == null || !validateClick || isParkable)
                    {
                        // for library we need to call ctrlClickEvent after Task has been parked.
                        Commands.addAsync(CommandType.NonParkableCtrlClicked, mgControl, (mgControl.IsRepeatable ? line : 0), true);
                    }
                }
               
                // Only a non-repeatable button asks for accept on the HYPTEXTCLICKED action.
                bool setAccept = mgControl.isButton() && !mgControl.IsRepeatable;
                RTEmanager.CoreExecutor.AddAction(contextID, taskTag, mgControl.getDitIdx(), (int)CommandType.HYPTEXTCLICKED,
                                                  produceClick ? 1 : 0, line, validateClick ? 1 : 0, saveOnExit, setAccept);
             }
             else //Combo box or ListBox
             {
                 // An empty value from a combo box means a pseudo selection from a multi-marked
                 // associated list. When that property is off, rowOrItemNumber stays 0.
                 if (mgControl.Type == ControlType.COMBO_BOX && val == "") // MultiMarkable using Associated list
                 {
                     bool acceptAssociatedList = (bool)mgControl.GetComputedBooleanProperty(ComputedPropertyID.COMBO_MULTIMARK_ASSOCIATED_LIST, false);
                     if(acceptAssociatedList)
                     {
                         rowOrItemNumber = -1; // Send -1, because there is no item number which will be sent with pseudo selection event
                     }
                 }
                 else if(mgControl.IsMultipleSelectionListBox())
                 {
                     // A multiple-selection list box sends -1 because no single item number
                     // applies to it.
                     rowOrItemNumber = -1;
                 }
                 else
                 {
                    // In every other case val must be a decimal item number, or Int32.Parse throws
                    // before any action is queued.
                    rowOrItemNumber = Int32.Parse(val);
                 }
                 int ditIdx = (mgControl.isWideControl() ? mgControl.getTopMostForm().getWideParentControl().getDitIdx() : mgControl.getDitIdx());
                 RTEmanager.CoreExecutor.AddAction(contextID,
                    taskTag,
                    ditIdx,
                    (int)RTEventType.EvtCOMBOLISTBOX,
                    rowOrItemNumber,
                    line,
                    mgControl.isWideControl(),
                    (bool)mgControl.GetComputedBooleanProperty(ComputedPropertyID.SAVE_ON_EXIT, true));
             }

             // ProduceClick is queued after the selection action so that the engine handles the
             // selection first. Hypertext never gets it, because its click travels inside
             // HYPTEXTCLICKED, and a tab never gets it either.
             if (produceClick && mgControl.Type != ControlType.HYPER_TEXT && mgControl.Type != ControlType.TAB) 
             {
                 int ditIdx = (mgControl.isWideControl() ? mgControl.getTopMostForm().getWideParentControl().getDitIdx() : mgControl.getDitIdx());
                RTEmanager.CoreExecutor.AddAction(contextID, taskTag, ditIdx, (int)CommandType.ProduceClick, 0, line, mgControl.isWideControl(), true);
            }
        }

        /// <summary>
        /// The function is called when we want Processsing table scroll event
        /// </summary>
        /// <param name="guiMgCtrl"></param>
        /// <param name="rowsToScroll"></param>
        /// <param name="isPageScroll">A flag  whether or not the type of event is PgUp, PgDn</param>
        private void ProcessScrollTableEvent (GuiMgControl guiMgCtrl, int rowsToScroll, bool isPageScroll)
	{
		MgControlBase mgControl	=	(MgControlBase)guiMgCtrl;
	    int controlditIdx = (mgControl.isWideControl() ? mgControl.getTopMostForm().getWideParentControl().getDitIdx() : mgControl.getDitIdx());

        RaisedBy raisedByEvents = RaisedBy.RBEUserKey;
        
		int commandType = 0;
		int times = 1;

		// A page scroll maps to PageUp or PageDown by sign. A non-page scroll maps to KbdUp or
		// KbdDown repeated |rowsToScroll| times. When rowsToScroll is 0, commandType stays 0 and
		// times stays 1.
		if ( rowsToScroll < 0   &&	isPageScroll != false )
        {
			commandType	=	(int) CommandType.PageUpEvent;
        }
		else if ( rowsToScroll > 0 &&	isPageScroll	!=		false )
        {
			commandType	=	(int) CommandType.PageDownEvent;
        }
		else if ( rowsToScroll != 0 )
		{
			commandType	=	(rowsToScroll	<	0)	?	(int) CommandType.KbdUpEvent	:	(int) CommandType.KbdDownEvent;
			times	=	Math.Abs(rowsToScroll);
		}

		// The parent subform control is looked up before the queue check so that a non-parkable
		// parent ends the scroll without touching the queue.
		MgControl parent = (MgControl)mgControl.getForm().getSubFormCtrl();
        
        // A sub-form  should  not ask to scroll in his parent sub-form /Form, In this case we check Compatensation
		if (parent != null && !parent.IsSubformParkable())
		    return;

		//To avoid accumulation of scroll events in   the queue, an action already waiting in the queue is not added again.
		bool isActionFoundInQueue = RTEmanager.CoreExecutor.FindAction(mgControl.getForm().getTask().ContextID, mgControl.getForm().getTask().getTaskTag(), commandType, raisedByEvents);
		if (isActionFoundInQueue)
		    return;
		
		// One action is queued per row. Scrolling 3 rows down queues KbdDownEvent three times, and
		// scrolling -2 rows queues KbdUpEvent twice. A page scroll always queues a single action.
		for(int i = 0; i < times; i++)
		{
            RTEmanager.CoreExecutor.AddAction(mgControl.getForm().getTask().ContextID, mgControl.getForm().getTask().getTaskTag(), controlditIdx, commandType, 0, 0, 0, mgControl.isWideControl(), true, raisedByEvents, false);
		}
	}

        /// <summary>
        ///  The function is called when we want Processing table Resize event
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="newRowsInPage"></param>
        private void ProcessTableResizeEvent(GuiMgControl ctrl, int newRowsInPage)
        {
            MgControlBase mgControl = (MgControlBase)ctrl;

            // A tree keeps one row per page in its structure, so only the form's rows-in-page is
            // updated and no refresh action is queued.
            if (mgControl.isTreeControl())
            {
                // Tree doesn't saves/updates RecsInPage as it always has 1 row per page in LC structure.
                // So, when tree is resized, just update RecsInPage of the form.
                mgControl.getForm().setRowsInPage(newRowsInPage);
                return;
            }

            // A refresh of the repeatable area is queued only when the form allows it; otherwise
            // the resize is ignored.
            if (mgControl.getForm().isRefreshRepeatableAllowed())
            {
                int ditIdx = (mgControl.isWideControl() ? mgControl.getTopMostForm().getWideParentControl().getDitIdx() : mgControl.getDitIdx());
                RTEmanager.CoreExecutor.AddAction(mgControl.getForm().getTask().ContextID, mgControl.getForm().getTask().getTaskTag(), 
                                                  ditIdx, (int) CommandType.REFRESH_REPEATALBLE, 0, newRowsInPage,
                                                  mgControl.isWideControl(), true);
            }
        }

        /// <summary>
        /// This function is to check whether the mouse events on the corresponding control should be blocked or not.
        /// becasuse for some controls we are blocking mouse event and processing it from our mouse wnd proc side.
        /// </summary>
        /// <param name="guiMgCtrl"></param>
        /// <returns></returns>
        internal bool ShouldBlockMouseEvents(GuiMgControl guiMgCtrl)
        {
            bool retVal = false;
            // Buttons, the status bar and help windows never block mouse events. For all other
            // controls, mouse events are blocked only while the task is not interactive.
            if (!guiMgCtrl.isButton() && !guiMgCtrl.IsStatusBar() && !((MgFormBase)guiMgCtrl.GuiMgForm).IsHelpWindow) // Help window handles its close button to run helpClose
            {
                retVal = !((MgControlBase)guiMgCtrl).getForm().getTask().IsInteractive;
            }
            return retVal;
        }

        internal void ProcessTableReorder(GuiMgControl guiMgCtrl, List<GuiMgControl> guiTabOrderList)
        {
            // A null list does nothing. Otherwise the tab order is sent as dit indexes, in list
            // order.
            int[] tabOrderList = null;
            if (guiTabOrderList != null)
            {
                tabOrderList = new int[guiTabOrderList.Count];
                int counter = 0;
                TaskBase task = ((MgControlBase)guiMgCtrl).getForm().getTask();
                MgControlBase mgControl;
                foreach (GuiMgControl ctrl in guiTabOrderList)
                {
                    mgControl = (MgControlBase)ctrl;
                    tabOrderList[counter++] = mgControl.getDitIdx();
                }
                RTEmanager.CoreExecutor.ApplyTabOrderAfterTableReorder(task.ContextID, task.getTaskTag(), tabOrderList);
            }
        }

        /// <summary>
        /// This function is being called when we suspect that the last parked control wasn't disposed and we want to dispose it.
        /// The case is rare in GartaNia15 however it occurs in C# with a scheduled task closing a subform - we get a focus and then IsNoXpa and 
        /// the status is IDLE. this causes ctrl.Dispose().
        /// </summary>
        /// <param name="ctrl"></param>
        internal void OnNonParkableLastParkedCtrl(GuiMgControl ctrl)
        {
            MgControlBase mgControl = (MgControlBase)ctrl;
            String taskTag = mgControl.getForm().getTask().getTaskTag();
            long contextID = mgControl.getForm().getTask().ContextID;
            int ditIdx = mgControl.getDitIdx();

            // taskTag must be numeric here. No EXITCR is queued while the task is already leaving
            // edit mode, so the exit is not issued twice.
            if (!RTEmanager.CoreExecutor.IsTaskInExitingEditMode(contextID, Int32.Parse(taskTag)))
            {
                RTEmanager.CoreExecutor.AddAction(contextID, taskTag, ditIdx, (int)CommandType.EXITCR, 0, 0, false, mgControl.GetComputedBooleanProperty(ComputedPropertyID.SAVE_ON_EXIT, true));
            }
        }

        /// <summary>
        /// The function is called when we want Processing timer event
        /// </summary>
        /// <param name="mgTimer"></param>
        private void ProcessTimerEvent (MgTimer mgTimer)
	{
		RTEmanager.CoreExecutor.ProcessTimerEvent(((RTETimer)mgTimer).ContextID, ((RTETimer)mgTimer).TimerHandle);
	}

        private void OnMenuProgramSelection(long contextID, MenuEntryProgram menuEntryProgram, GuiMgForm activeForm, bool activatedFromMdiFrame)
        {
            int mpIdx = menuEntryProgram.Idx;
            int compIdx = menuEntryProgram.Comp;
            int[] mpVars = null;
            int ctlIdx = menuEntryProgram.getParentMgMenu().CtlIdx;
            char sourceCtx = (char)menuEntryProgram.SourceContext;
            int returnCtxVee = menuEntryProgram.ReturnCtxIdVee;

            // global menu -> change last action 
            RuntimeContext globalRuntimeCtx = ContextsManager.GetRuntimeContext(ContextsManager.GlobalcontextID);
            RuntimeContext currRuntimeCtx = (RuntimeContext)Manager.GetCurrentRuntimeContext();
            globalRuntimeCtx.LastClickedMenuUid = menuEntryProgram.menuUid();
            if (currRuntimeCtx != null && currRuntimeCtx != globalRuntimeCtx)
                currRuntimeCtx.LastClickedMenuUid = menuEntryProgram.menuUid();

            // When MainProgVars is null, mpVars stays null and is passed on as null rather than as
            // an empty array.
            if (menuEntryProgram.MainProgVars != null)
            {
                mpVars = new int[menuEntryProgram.MainProgVars.Count];
                for (int i = 0; i < mpVars.Length; i++)
                {
                    // Same mapping as in OnMenuEventSelection: "Skip" becomes -1, anything else
                    // must be an integer string. For example, entries "3", "Skip" and "7" give [3,
                    // -1, 7].
                    if (menuEntryProgram.MainProgVars[i].CompareTo("Skip") == 0)
                        mpVars[i] = -1;
                    else
                        mpVars[i] = Int32.Parse(menuEntryProgram.MainProgVars[i]);
                }
            }
            RTEmanager.CoreExecutor.HandleProgramMenuSelection(contextID, mpIdx, compIdx, ctlIdx, mpVars, returnCtxVee, sourceCtx, false);
        }

        private void OnMenuOSCommandSelection(long contextID, MenuEntryOSCommand osCommandMenuEntry, GuiMgForm activeForm)
        {
            int showMode = (int) osCommandMenuEntry.Show;
            bool waitUntilRunEnds = osCommandMenuEntry.Wait;
            // A null OS command is sent on as an empty string.
            String osCommand = "";

            if (osCommandMenuEntry.OsCommand != null)
            {
                osCommand = osCommandMenuEntry.OsCommand;
            }
            RTEmanager.CoreExecutor.HandleOSCommandMenuSelection(contextID, osCommand, waitUntilRunEnds, showMode, false);
        }

        private void OnMenuEventSelection(long contextID, MenuEntryEvent menuEntryEvent, GuiMgForm activeForm, int ctlIdx)
        {
            int[] mpVars = null;
            String destinationContext = "";

            if (menuEntryEvent.MainProgVars != null)
            {
                mpVars = new int[menuEntryEvent.MainProgVars.Count];
                for (int i = 0; i < mpVars.Length; i++)
                {
                    if (menuEntryEvent.MainProgVars[i].CompareTo("Skip") == 0)
                        mpVars[i] = -1;
                    else
                        mpVars[i] = Int32.Parse(menuEntryEvent.MainProgVars[i]);
                }
            }
            if (menuEntryEvent.DestinationContext != null)
            {
                destinationContext = menuEntryEvent.DestinationContext;
            }
            // Menu types other than Keyboard, Event and UserEvent are ignored.
            switch (menuEntryEvent.menuType())
            {
                case MenuEntry.MenuType.Keyboard:
                    RTEmanager.CoreExecutor.AddKeyboardEvent(contextID, menuEntryEvent.KbdEvent.getModifier(), menuEntryEvent.KbdEvent.getKeyCode(), false, MgConstants.MG_CHAR_NULL, destinationContext);
                    break;
                case MenuEntry.MenuType.Event:
                    RTEmanager.CoreExecutor.HandleInternalEventMenuSelection(contextID, menuEntryEvent.InternalEvent, mpVars, destinationContext);
                    break;
                case MenuEntry.MenuType.UserEvent:
                    RTEmanager.CoreExecutor.HandleUserEventMenuSelection(contextID, menuEntryEvent.UserEvtIdx, menuEntryEvent.UserEvtCompIndex, ctlIdx, mpVars, destinationContext);
                    break;
            }
        }

        private static void OnMenuWindowMenuSelection(MenuEntryWindowMenu menuEntry)
        {
            EventsManager.addGuiTriggeredEvent(menuEntry.MgForm.getTask(), RTEventType.EvtBEFOREMENU);
        }

        /// <summary>
        /// A function called in order to retrieve an object from the unipaas assembly's  resource (properties.resource file)
        /// </summary>
        /// <param name="resourceName">The resource id.</param>
        /// <returns>An object associated with the id.</returns>
        private static Object GetResourceObject(String resourceName)
        {
            return com.torrimex.rte.Properties.Resources.ResourceManager.GetObject(resourceName);
        }

        /// <summary>
        /// Process a .net event, triggered by the user.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="mgControl">If non-null then the event was triggered by this control.</param>
        /// <param name="eventName">Name of method of control.</param>
        /// <param name="parameters">Event parameters, should match the event method's signature.</param>
        private void ProcessDotNetEvent(object sender, GuiMgControl mgControl, String eventName, object[] parameters)
        {
            // Without a control, the event is routed through ContextsManager and the -1 defaults
            // are never sent.
            long contextID = -1;
            String taskTag = "-1";
            int ditIdx = -1;

            if (mgControl != null)
            {
                ditIdx = ((MgControlBase)mgControl).getDitIdx();
                taskTag = ((MgControlBase)mgControl).getForm().getTask().getTaskTag();
                contextID = ((MgControlBase)mgControl).getForm().getTask().ContextID;
            }

            // create the DNObjectsCollection" entries
            DNObjectsCollection dnObjectsCollection = DNManager.getInstance().DNObjectsCollection;
            // Each sender and each parameter gets its own collection entry, and the engine
            // receives only the entry keys. A null parameter throws at GetType.
            int senderEntry = dnObjectsCollection.CreateEntry(sender.GetType());
            // insert the entries data
            dnObjectsCollection.Update(senderEntry, sender);
            // create and insert the parameter entries
            int[] paramsEntries = new int[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                paramsEntries[i] = dnObjectsCollection.CreateEntry(parameters[i].GetType());
                dnObjectsCollection.Update(paramsEntries[i], parameters[i]);
            }

            if (mgControl != null)
            {
                RTEmanager.CoreExecutor.ProcessDotNetEvent(contextID, Int32.Parse(taskTag), ditIdx, eventName, senderEntry, paramsEntries);
            }
            else
            {
                ContextsManager.ProcessDotNetEvent(eventName, senderEntry, paramsEntries);
            }
        }

        /// <summary>
        /// Index of field in column changed 
        /// process this event only at Select mode. 
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="columnId">column id</param>
        /// <param name="dnKey"></param>
        private void ProcessDVControlColumnValueChanged(object dataTable, int columnId, int dnKey)
        {
            MgControl mgControl = (MgControl)(DVDataTableCollection.GetDVControlManager(dataTable).DVControl);
            // In mode 'E' the column edit is rolled back and not reported.
            if (mgControl.getForm().getTask().getMode() == 'E')
            {
                ((System.Data.DataTable)dataTable).RejectChanges();
                return;
            }
            // The engine receives the field index mapped from the column id, not the control's dit
            // index.
            int columnIdx = mgControl.getForm().DVControlManager.DVDataTableObj.GetFldIdx(columnId);

            String taskTag = mgControl.getForm().getTask().getTaskTag();
            long contextID = mgControl.getForm().getTask().ContextID;

            RTEmanager.CoreExecutor.AddAction(contextID, taskTag, columnIdx, (int)CommandType.DN_COL_VALUE_CHANGED, dnKey, 0, false, true);
        }

        /// <summary>
        /// Row Changed 
        /// process this event only at Select mode.
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="rowIdx">row number</param>
        /// <param name="posIsn"></param>
        private void ProcessDVControlRowChanged(object dataTable, int rowIdx, int posIsn)
        {
            DVControlManager dvControlManager = DVDataTableCollection.GetDVControlManager(dataTable);
            MgControl mgControl = (MgControl)(dvControlManager.DVControl);
            String taskTag = mgControl.getForm().getTask().getTaskTag();
            long contextID = mgControl.getForm().getTask().ContextID;
            int ditIdx = mgControl.getDitIdx();

            // A posIsn of -1 is ignored, as the existing comment notes.
            if (posIsn == -1)
            {
                // dt.NEW_ROW = false, so ignore this call
                return;
            }
            RTEmanager.CoreExecutor.AddAction(contextID, taskTag, ditIdx, (int)CommandType.DN_ROW_CHANGED, posIsn, rowIdx, false, true);
        }

        /// <summary>
        /// Clicking on 'wide button' was detected
        /// </summary>
        /// <param name="guiMgCtrl"></param>
        private void ProcessWide(GuiMgControl guiMgCtrl)
        {
            MgControl mgControl = (MgControl)guiMgCtrl;
            // A wide action is queued only from a normal control whose form has no wide window
            // open, which prevents nested wide windows.
            if (mgControl != null && !mgControl.isWideControl() && !mgControl.getForm().wideIsOpen())
            {
                String taskTag = mgControl.getForm().getTask().getTaskTag();
                long contextID = mgControl.getForm().getTask().ContextID;
                int ditIdx = mgControl.getDitIdx();
                RTEmanager.CoreExecutor.AddAction(contextID, taskTag, ditIdx, (int)CommandType.WIDE_EVENT, 0, 0, false, true);
            }

        }

        private void ProcessCollapseTreeNode(GuiMgControl guiMgCtrl, int line)
        {
            MgControlBase mgControl = (MgControlBase)guiMgCtrl;
            long contextID = mgControl.getForm().getTask().ContextID;
            String taskTag = mgControl.getForm().getTask().getTaskTag();
            RTEmanager.CoreExecutor.AddTreeEvent(contextID, Int32.Parse(taskTag), (int)RTEventType.EvtSHUTLEVEL, mgControl.getForm().DisplayLine, line);
        }

        private void ProcessExpandTreeNode(GuiMgControl guiMgCtrl, int line)
        {
            MgControlBase mgControl = (MgControlBase)guiMgCtrl;
            long contextID = mgControl.getForm().getTask().ContextID;
            String taskTag = mgControl.getForm().getTask().getTaskTag();
            RTEmanager.CoreExecutor.AddTreeEvent(contextID, Int32.Parse(taskTag), (int)RTEventType.EvtOPENLEVEL, mgControl.getForm().DisplayLine, line);
        }

        private void ProcessEditTreeNode(GuiMgControl guiMgCtrl, int line)
        {
            MgControlBase mgControl = (MgControlBase)guiMgCtrl;
            EventsManager.addGuiTriggeredEvent(mgControl, RTEventType.EvtEDITNODEENTER, line);
        }

        private void processEditNodeExit(GuiMgControl guiMgCtrl, int line)
        {
            MgControlBase mgControl = (MgControlBase)guiMgCtrl;
            EventsManager.addGuiTriggeredEvent(mgControl, RTEventType.EvtEDITNODEEXIT, line);
        }

        protected override bool processFormClose(GuiMgForm guiMgForm)
        {
            bool eventAdded = false;

            MgFormBase mgForm = (MgFormBase)guiMgForm;
            // An MDI frame has no form of its own, so closing it queues Quit on the global context
            // instead of the normal close handling, and the method returns false.
            if (mgForm.IsMDIFrame)
            {
                // there is no form in mdi frame (task runs in its parent context) - Execute @close-event, because the user clicked the close button
                RTEmanager.CoreExecutor.AddAction(ContextsManager.GlobalcontextID, mgForm.getTask().getTaskTag(), -1, (int)CommandType.Quit, 0, 0, true, false); // Mask EXIT_WIN
            }
            else
                eventAdded = base.processFormClose(guiMgForm);

            return eventAdded;
        }

        private void ProcessTreeNodeSelectChange(GuiMgControl guiMgCtrl, int currNode, int nextNode)
        {
            // A row change is reported only when the current row and the next row differ.
            if (currNode != nextNode)
            {
                MgControlBase mgControl = (MgControlBase)guiMgCtrl;
                long contextID = mgControl.getForm().getTask().ContextID;
                String taskTag = mgControl.getForm().getTask().getTaskTag();
                RTEmanager.CoreExecutor.AddTreeEvent(contextID, Int32.Parse(taskTag), (int)RTEventType.EvtTREECTRLCHNG, currNode, nextNode);
            }
        }

        private bool TreeHandleKeyDown(Keys keyCode)
        {
            // Returns false for Left and Right so the tree's own expand and collapse handling
            // runs. Every other key returns true.
            bool handle = true; // don't trigger event
            if (keyCode == Keys.Left || keyCode == Keys.Right)
            {
                handle = false;
            }
            return handle;
        }

        /// <summary>
        /// Gets the contextID.
        /// </summary>
        /// <param name="guiMgForm">The form whose context id is needed from native ui.</param>
        /// <returns>The context id of the given form.</returns>
        private long GetcontextID(GuiMgForm guiMgForm)
        {
            MgFormBase mgForm = (MgFormBase)guiMgForm;
            // A help window has no task of its own; the parent form's task supplies the context
            // id.
            TaskBase task = mgForm.IsHelpWindow ? mgForm.ParentForm.getTask() : mgForm.getTask();
            return task.ContextID;
        }

        /// <summary>
        /// Gets the runtime context.
        /// </summary>
        /// <param name="contextID">The context id whose runtime context is needed.</param>
        /// <returns>The runtime context of the given context id.</returns>
        private RuntimeContext GetRuntimeContext (long contextID)
        {
            return ContextsManager.GetRuntimeContext(contextID);
        }

        /// <summary>
        ///  Save the last clicked control name
        /// </summary>
        /// <param name="guiMgControl">The control</param>
        /// <param name="ctrlName">The name  saved as the last clicked control.</param>
        private void SaveLastClickedControlName(GuiMgControl guiMgControl, String ctrlName)
        {
            MgControl mgControl = (MgControl)guiMgControl;
            long contextID = mgControl.getForm().getTask().ContextID;
            RuntimeContext runtimeCtx = ContextsManager.GetRuntimeContext(contextID);
            runtimeCtx.LastClickedCtrlName = ctrlName;
        }

        private void SaveLastClickInfo(GuiMgForm guiMgForm, String controlName, int X, int Y, int offsetX, int offsetY, bool LastClickCoordinatesAreInPixels)
        {
            MgFormBase mgForm = (MgFormBase)guiMgForm;
            long contextID = mgForm.getTask().ContextID;
            RuntimeContext runtimeCtx = ContextsManager.GetRuntimeContext(contextID);
            runtimeCtx.SaveLastClickInfo(controlName, X, Y, offsetX, offsetY, LastClickCoordinatesAreInPixels);
        }

        /// <summary>
        /// Process Control Value Changed Event of .Net User Control
        /// </summary>
        /// <param name="guiMgCtrl"></param>
        /// <param name="line">Row</param>
        private void ProcessDNControlValueChangedEvent(GuiMgControl guiMgCtrl, int line)
        {
            Object dnControlValue = ((MgControlBase)guiMgCtrl).GetDNControlValue();

            // create the DNObjectsCollection" entry
            DNObjectsCollection dnObjectsCollection = DNManager.getInstance().DNObjectsCollection;
            // insert the entries data
            int valueEntry = dnObjectsCollection.CreateEntry(null);
            dnObjectsCollection.Update(valueEntry, dnControlValue);

            int ditIdx = ((MgControl)guiMgCtrl).getDitIdx();
            String taskTag = ((MgControl)guiMgCtrl).getForm().getTask().getTaskTag();
            long contextID = ((MgControl)guiMgCtrl).getForm().getTask().ContextID;
            RTEmanager.CoreExecutor.AddAction(contextID, taskTag, ditIdx, (int)CommandType.DN_CTRL_VALUE_CHANGED,
                                              valueEntry, line, false, true);
        }

        private void OnFormActivate(GuiMgForm guiMgForm)
        {
            MgFormBase currMgFormBase = (MgFormBase)guiMgForm;
            long contextID = currMgFormBase.getTask().ContextID;

            // The context switch runs only when activating this form actually changes the current
            // context.
            if (ContextsManager.WillCauseContextSwitch(contextID))
                ContextsManager.OnContextSwitch(contextID);
        }

        private void SetModal(MgFormBase mgForm, bool on)
        {
            TaskBase task = mgForm.getTask();
            String taskTag = task.getTaskTag();
            RTEmanager.CoreExecutor.SetModal(task.ContextID, Int32.Parse(taskTag), on);

        }

        private void InitWindowListItems(GuiMgForm guiMgForm, Object obj, MenuStyle menuStyle)
        {
            MenuManager.WindowList.CreateWindowMenuEntries((GuiMgForm)(MgFormBase)guiMgForm, (GuiMenuEntry)obj, menuStyle);
        }

        private void OnKeyUp(GuiMgForm guiMgForm, int keyCode)
        {
            // When a keyboard-triggered window-list action is pending and this key belongs to it,
            // the pending action is cleared, the form is marked as most recent, and BEFOREMENU is
            // raised.
            if (MenuManager.WindowList.LastProcessedAction > 0)
            {
                if (RTEmanager.CoreExecutor.IsKeyAssociatedWithAction(MenuManager.WindowList.LastProcessedAction, keyCode) == true)
                {
                    MgFormBase mgForm = (MgFormBase)guiMgForm;

                    MenuManager.WindowList.LastProcessedAction = 0;
                    MenuManager.WindowList.SourceIsKbd = false;

                    MenuManager.WindowList.SetRecent(mgForm);
                    EventsManager.addGuiTriggeredEvent(mgForm.getTask(), RTEventType.EvtBEFOREMENU);
                }
            }
        }

        private void WriteErrorToLog (string message)
        { 
            RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), message);
        }

        private void WriteWarningToLog (string message)
        { 
            RTEmanager.CoreExecutor.WriteWarningToLog(Manager.GetCurrentContextID(), message);
        }

        private void WriteDebugToLog (string message)
        {
            RTEmanager.CoreExecutor.WriteDebugToLog(Manager.GetCurrentContextID(), message);
        }

        private string TranslateLogicalName(string logicalName)
        {
            return RTEmanager.CoreExecutor.TranslateLogicalName(Manager.GetCurrentContextID(), logicalName);
        }

        private string TranslateByMLS(string fromString)
        { 
            return RTEmanager.CoreExecutor.TranslateByMLS(Manager.GetCurrentContextID(), fromString);
        }

        private bool IsLogonRTL()
        {
            // A language code of 'H' is treated as a right-to-left logon.
            return Manager.Environment.Language == 'H';
        }

        private bool IsSpecialEngLogon()
        {
            return Manager.Environment.GetSpecialEngLogon();
        }

        /// <summary>
        /// Called when the window is activated/deactivated
        /// This is a generic event for both activation and deactivation of the window
        /// </summary>
        /// <param name="guiMgForm"></param>
        private void OnNCActivate(GuiMgForm guiMgForm)
        {
            MgFormBase mgForm = (MgFormBase)guiMgForm;
            long contextID = mgForm.getTask().ContextID;

            //if we are in an MDI child window and it is being deactivated while a menu
            //item was selected by the user, then we must not add a window list item to 
            //the Window menu, because in such scenario, the window being deactivated 
            //cannot be relied on
            //i.e we will choose from the other windows opened for this task
            if (mgForm.IsValidWindowTypeForWidowList)
                MenuManager.WindowList.SetRecent(mgForm);
        }

        private void CopyData(GuiMgForm guiMgForm, IntPtr copyData)
        {
            // Uses GetcontextID so that a help window resolves to its parent's context.
            long contextId = GetcontextID(guiMgForm);
            RTEmanager.CoreExecutor.CopyData(contextId, copyData);
        }
    }
}
