using System;
using System.Collections.Generic;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.unipaas.util;
using com.torrimex.util;
using gui;
using com.torrimex.unipaas.management.utils;
using com.torrimex.unipaas.management.res;
using com.torrimex.win32;
using com.torrimex.unipaas.management.resource;
using com.torrimex.comctl32;
using com.torrimex.gui.events;
using com.torrimex.rte.tasks;


namespace com.torrimex.rte.gui
{
	/// <summary> Represents Magic Form in runtime.
	/// </summary>
	internal class MgForm :MgFormBase
	{
        override public MgControlBase ConstructMgControl()
        {
            return new MgControl();
        }

        override public MgControlBase ConstructMgControl(ControlType type, TaskBase task, int parentControl)
        {
            return new MgControl(type, task, parentControl);
        }

        override protected MgControlBase ConstructMgControl(ControlType type, 
                                                            MgFormBase parentMgForm, int parentControlIdx) 
        {
            return new MgControl(type, parentMgForm, parentControlIdx);
        }

		/// <summary> in the give position (rowStart) add the given number of rows (rowsToInsert).
		/// The rows already in the array are shifted 
		/// </summary>
		internal void  InsertRows(int rowStart, int rowsToInsert)
		{
			if (rowStart < 0 || rowsToInsert <= 0)
				return ;
			
			// When rowStart is at or past the end, the gap up to rowStart is filled with null rows
			// as well, so Rows.Count ends at rowStart + rowsToInsert; for example, 3 rows with
			// rowStart 5 and rowsToInsert 2 grows the list to 7.
			if (rowStart >= Rows.Count)
				//insert null rows up the requested point (rowStart)
				for (int i = Rows.Count; i < rowStart + rowsToInsert; i++)
					Rows.Add(null);
			else
				//empty new rows need to be inserted in rowStart position
				for (int i = rowStart; i < (rowStart + rowsToInsert); i++)
						Rows.Insert(rowStart, null);
			
			Commands.addAsync(CommandType.INSERT_ITEMS, _tableMgControl, 0, rowStart, rowsToInsert);
			
			List<MgControlBase> children = TableChildren;
			if (children != null)
			{
				for (int i = 0; i < children.Count; i++)
				{
					MgControl tableChild = (MgControl) children[i];
					
					// Rows has already grown here, so the count before insertion is compared.
					if (rowStart >= Rows.Count - rowsToInsert)
						tableChild.updateArrays(rowStart + rowsToInsert);
					else
					{
						// As with Rows, children insert at the same index each time, so their
						// per-row arrays stay aligned with the table rows.
						for (int row = rowStart; row < (rowStart + rowsToInsert); row++)
							tableChild.InsertAt(rowStart);
					}
				}
			}
			
			// The item count is kept in step with the rows added, including any gap rows filled
			// before rowStart.
			_tableItemsCount += rowsToInsert;
		}

		
		internal void  RemoveRows(int rowStart, int rowsToRemove)
		{
			if (rowStart < 0 || rowsToRemove <= 0)
				return;
			
			// Removing at rowStart each time takes the next row down, so rowsToRemove consecutive
			// rows go; a range past the end of Rows throws.
			for (int rowIdx = rowStart; rowIdx < (rowStart + rowsToRemove); rowIdx++)
				Rows.RemoveAt(rowStart);
			
			_tableItemsCount -= rowsToRemove;
			
			Commands.addAsync(CommandType.REMOVE_ITEMS, _tableMgControl, 0, rowStart, rowsToRemove);
			
			List<MgControlBase> children = TableChildren;
			if (children != null)
			{
				for (int i = 0; i < children.Count; i++)
				{
					MgControl tableChild = (MgControl) children[i];
					
					// Child per-row arrays are shrunk the same way so that index n keeps meaning
					// the same row as in Rows.
					for (int row = rowStart; row < (rowStart + rowsToRemove); row++)
						tableChild.RemoveIndexAt(rowStart);
				}
			}
		}
		
		internal void  ToggleAlternateColorForFirstRow()
		{
			Commands.addAsync(CommandType.TOGGLE_TBL_ALT_COLOR, _tableMgControl);
		}
		
		internal void  refreshTable(bool refreshAllRows)
		{
			// Item arrays are reset before the refresh command, so the refresh reads the new
			// arrays; both are queued asynchronously in this order.
			Commands.addAsync(CommandType.INIT_ITEM_ARRAYS, _tableMgControl);
			Commands.addAsync(CommandType.REFRESH_TABLE, _tableMgControl, 0, refreshAllRows);
		}
		
		internal void  SetVScrollThumbPos(int pos)
		{
			Commands.addAsync(CommandType.SET_TABLE_VSCROLL_POS, _tableMgControl, 0, pos);
		}
		
		internal void  ClearTable()
		{
			// need to clear Table - including all its children 
			if (DVControlManager != null)
			{
				// With a data-view control manager the data table is cleared instead, and this
				// path returns without queuing a table refresh.
				DVControlManager.ClearDataTable();
				return;
			}
			else
			{
				// Only the first _rowsInPage rows are cleared, and each ClearRow keeps the row
				// count unchanged.
				for (int rowIdx = 0; rowIdx < _rowsInPage; rowIdx++)
					ClearRow(rowIdx);
			}
			
			refreshTable(true);
		}
		
		internal void  SetTableVirtualItemsCount(int size)
		{
			Commands.addAsync(CommandType.SET_TABLE_VIRTUAL_ITEMS_COUNT, _tableMgControl, 0, size);
		}
		
		internal void  DisplayRow(int rowIdx, bool repeatableOnly, string dataCtrlPairs)
		{
			//refresh dataCtrl-dataViewId pairs in Ctrl array
			SetDcRefs(dataCtrlPairs, false);
			
			refreshPropsOnExpression();

			// refresh the row from the displayed controls
			refreshRow(rowIdx, repeatableOnly);
			
			if (HasTable())
				//update the screen (table only)
				Commands.addAsync(CommandType.REFRESH_TABLE, _tableMgControl, 0, false);

			// Queued commands run only on beginInvoke, so the row and table refresh become visible
			// here.
			Commands.beginInvoke();
		}
		
		/// <summary> this function should remove the row and reinsert  empty 
		/// row to keep the length of the array
		/// </summary>
		internal void  ClearRow(int rowIdx)
		{
			// Removing and then reinserting one row leaves an empty row at rowIdx and the total
			// count unchanged.
			RemoveRows(rowIdx, 1);
			InsertRows(rowIdx, 1);
			Commands.beginInvoke();
		}
		
		internal void  SetRowToDefaultValues(int rowIdx)
		{
			// Default values are written for the line in DisplayLine, so it is pointed at rowIdx
			// for the loop and then restored.
			int oldDisplayLine = DisplayLine;
			DisplayLine = rowIdx;
			checkAndCreateRow(rowIdx);
			for (int i = 0; i < CtrlTab.getSize(); i++)
			{
				//reset dc value id only for data controls
				if (CtrlTab.getCtrl(i).SupportsDataSource() == true && !CtrlTab.getCtrl(i).isStatic() && !CtrlTab.getCtrl(i).isFrameSet())
				{
					CtrlTab.getCtrl(i).ResetDcValueId();
				}
				// Only non-static, non-frameset controls bound to a field or to an expression used
				// as data get a default value.
				if (!CtrlTab.getCtrl(i).isStatic() && (CtrlTab.getCtrl(i).getField() != null || CtrlTab.getCtrl(i).expressionSetAsData()) && !CtrlTab.getCtrl(i).isFrameSet())
				{
					((MgControl) CtrlTab.getCtrl(i)).SetToDefaultValue();
				}
			}
			DisplayLine = oldDisplayLine;
			Commands.beginInvoke();
		}
		
		internal void  SetTableRowVisibility(int rowIdx, bool show)
		{
            Commands.addAsync(CommandType.SET_TABLE_ROW_VISIBILITY, _tableMgControl, rowIdx, show, false);
			Commands.beginInvoke();
		}
		
		private void  SetDcRefs(String dataCtrlPairs, bool refreshControl)
		{
			if (!String.IsNullOrEmpty(dataCtrlPairs))
			{
				// The string holds entries split by "$", each as "dcId,viewId"; a part that is not
				// an integer throws from int.Parse.
				foreach (String dcViewIdPair in StrUtil.tokenize(dataCtrlPairs, "$"))
				{
					String[] pair = dcViewIdPair.Split(',');
					setDCValIdOnControl(int.Parse(pair[0]), int.Parse(pair[1]), refreshControl);
				}
			}
		}
		
		internal void  SetTask(TaskBase task)
		{
			_task = task;
			// The tree keeps its own task reference, so it is updated along with the form's task.
			if (_mgTree != null)
				((MgTree) _mgTree).SetTask(task);
		}
		
		internal void  Activate()
		{
            Commands.addAsync(CommandType.SHOW_WINDOW, this);
            Commands.beginInvoke();
		}
		
		internal void  ReinitControls()
		{
			for (int i = 0; i < CtrlTab.getSize(); i++)
			{
				MgControl mgControl = CtrlTab.getCtrl(i) as MgControl;
				// No need to verify DC type and static, ResetDcValueId checked that  
				if (mgControl != null)
				{
					mgControl.ResetDcValueId();
                    // no need to reset array for trees
                    if (!mgControl.isTreeControl())
                    {
                        // Tree controls keep their arrays; all other controls drop them when
                        // reinitialized.
                        mgControl.ResetArrays();
                    }

                    if (mgControl.FieldStrID != null)
                    {
                        // the form may have been reloaded with new vars; make the control point to the current field
                        mgControl.setField(mgControl.FieldStrID);
                    }
					
					// Reattach key for DNControl
					if (mgControl.IsDotNetControl())
						mgControl.ReattachDNKeyToControl();
				}
			}
		}

        // Set a reference to the subform form to the subform parent control form
        internal void SetSubformControl(TaskBase subformParentTask, int subformDitIdx)
        {
            MgControl subformMgControl = ((MgControl)subformParentTask.getForm().getCtrl(subformDitIdx));

            subformMgControl.SubformForm = this;
            _subFormCtrl = subformMgControl;
        }

		public override void  SelectRow(bool sendAlways)
		{
			base.SelectRow(sendAlways);
			Commands.beginInvoke();
		}
		
		/// <summary> First Table Refresh: Prepare the UI properties of the table. This is
		/// done only once and usually after the number of the rows in the parent
		/// is known. We need this information in order to set the virtual count.
		/// If the virtual count is not set, this is a heavy operation which
		/// causes paint in release mode, so we set the virtual count if we know it.
		/// </summary>
		override public void  firstTableRefresh()
		{
			if (_tableMgControl != null)
			{
				//first time refresh is considered as default
				base.firstTableRefresh();
				
				InitTableControl(_rowsInPage, false);
			}
		}
		
		override public void  SetTableItemsCount(int size, bool removeAll)
		{
			if (!Opened)
				return ;
			
			base.SetTableItemsCount(size, removeAll);
		}
		
		// Suspend/resume  paint of a Grid ctrl. Used for creation/disposal of rows during dynamic invalidation
		internal void  SuspendPaint(int ditIdx)
		{
			// ditIdx is one-based, while getCtrl takes a zero-based index.
			MgControl mgControl = (MgControl) getCtrl(ditIdx - 1);
			if (mgControl.isTableControl() && mgControl.isVisible())
			{
				Commands.addAsync(CommandType.SUSPEND_PAINT, mgControl);
				// The flag records that this control was suspended, so ResumePaint resumes only
				// controls that were actually suspended.
				mgControl.IsSuspended = true;
			}
		}
		
		internal void  ResumePaint(int ditIdx)
		{
			MgControl mgControl = (MgControl) getCtrl(ditIdx - 1);
			if (mgControl.IsSuspended)
			{
				Commands.addAsync(CommandType.RESUME_PAINT, mgControl);
				// beginInvoke runs the resume at once instead of leaving it queued.
				Commands.beginInvoke();
				mgControl.IsSuspended = false;
			}
		}

        public override WindowType GetConcreteWindowTypeForDefaultWindowType()
        {
            WindowType res = WindowType.NORMAL;

            if (ParentForm != null)
            {
                MgFormBase form = ParentForm;

                // a modal form may be defined as default, so we will look for the concrete
                // window type in the first non modal form
                while(form.ConcreteWindowType == WindowType.MODAL)
                    form = form.ParentForm;

                if (form.IsMDIFrame || form.IsMDIChild)
                    res = WindowType.MDICHILD;
                // The main program performs its UpdateUI from within ControlWinProc and has its own
                // sequence of flows. When we open WINDOW from SUBFORM handling we want to make sure 
                // that the windows created on top of the SDI are NOT friends, hence this special case.
                else if (form.IsSDIFrame)
                    res = WindowType.NORMAL;
                else
                    res = form.ConcreteWindowType;
            }
            return res;
        }

		public override bool ShouldPutActOnFormClose()
		{
			bool ret = false;
			// The act is queued only when another task holds the last focus.
			if (RTEmanager.TasksManager.LastFocusedTask != _task)
			{
				ret = true;
			}
			return ret;
		}

        public override MgStatusBar GetStatusBarFromContext()
        {
            MgStatusBar sb = null;
            RuntimeContext currCtx = ContextsManager.GetRuntimeContext(_task.ContextID);
            // A context that is neither MDI nor SDI takes the status bar of the global context's
            // frame form; otherwise its own frame form's status bar is used.
            if (!currCtx.IsMDI && !currCtx.IsSDI)
            {
                MgFormBase mainFrameForm = ContextsManager.GetRuntimeContext(ContextsManager.GlobalcontextID).FrameForm;
                if (mainFrameForm != null)
                {
                    sb = mainFrameForm.GetStatusBar(false);
                }
            }
            else
            {
                if (currCtx.FrameForm != null)
                    sb = currCtx.FrameForm.GetStatusBar(false);
            }
            return sb;
        }
        /// <summary> This function initializes MgForm for the main program thread. It is called
        /// when mgForm is instantiated from run mode. 
        /// </summary>
        internal void InitMainProgramFormForParallelContext()
        {
            TaskBase task = (TaskBase)_task;
            RuntimeContext currCtx = ContextsManager.GetRuntimeContext(task.ContextID);
            // An MDI child only marks the context as MDI and changes no parenting or frame setup.
            if (IsMDIChild)
            {
                currCtx.IsMDI = true;
                return;
            }

            ParentForm = null; // main program thread's form always points to null

            if (currCtx.ContextID == ContextsManager.LastActivatedMDICtxId) // This context is the last spawned mdi context
            {
                // When the last spawned MDI context has an MDI frame with no child windows open,
                // control goes back to the global context and its widgets, menus and status bar
                // are refreshed.
                if (currCtx.FrameForm.IsMDIFrame && Commands.GetMDIChildCount() == 0) // no mdi child window was opened
                {
                    // switch to the global context
                    RuntimeContext globalCtx = ContextsManager.GetRuntimeContext(ContextsManager.GlobalcontextID);
                    ContextsManager.LastActivatedMDICtxId = ContextsManager.GlobalcontextID;
                    globalCtx.MapWidgets();
                    globalCtx.RefreshMenusAndStatusBar();
                }
            }
            else if (currCtx.ContextID != ContextsManager.LastActivatedMDICtxId)
            {
                // map any widgets of the last activated mdi context that haven't already been mapped
                RuntimeContext mdiCtx = ContextsManager.GetRuntimeContext(ContextsManager.LastActivatedMDICtxId);
                // Any widgets of the last activated MDI context that were not yet mapped are
                // mapped here.
                mdiCtx.MapWidgets();
            }
            currCtx.IsMDI = false;
            
            if (IsSDIFrame)
            {
                // the frame form's entries must not stay in the id-to-control maps of this context
                currCtx.RemoveControlsMapEntriesForMDIFrame();
                // For an SDI frame, the main program task drops the form and the context takes it
                // as its frame form.
                Task mainProgTask = (Task)RTEmanager.TasksManager.GetMainProgByCtlIdx(_task.ContextID, _task.getCtlIdx());
                mainProgTask.SetForm(null);
                currCtx.FrameForm = this;
            }
        }

        /// <summary> This function initializes the MDI frame form of the current context
        /// from the form of its main program. 
        /// </summary>
        internal void InitGuiObjectsForMDIFrame()
        {
            TaskBase task = (TaskBase)_task;
            RuntimeContext currCtx = ContextsManager.GetRuntimeContext(task.ContextID);
            MgForm mainProgForm = (MgForm)(RTEmanager.TasksManager.GetMainProgByCtlIdx(task.ContextID, task.getCtlIdx())).getForm();
            if (mainProgForm != null)
            {
                mainProgForm.InitMenuInfo();
                mainProgForm.InitStatusBar(true);

                // The global context's main program is looked up by control index 0; its form
                // gives the control map entries for this context's MDI frame.
                TaskBase globalContextMainProgTask = (TaskBase)RTEmanager.TasksManager.GetMainProgByCtlIdx(ContextsManager.GlobalcontextID, 0);

                // the main program form becomes the frame form of the context
                currCtx.FrameForm = mainProgForm;

                currCtx.CreateControlsMapEntriesForMDIFrame(globalContextMainProgTask.getForm());
            }
        }

		/// <summary> Set the IsRefreshed property of of all the children controls to be false.
		/// This way when we come to update the attributes of the controls, they will be updated
		/// with the right order (according the order of dependency between them).
		/// The form itself will be updated only from within the refreshCtrl function, since we
		/// need the attributes to be updated in order to know which form (parent/main) we need
		/// to put in the triggersMap. 
		/// </summary>
		public override void InitFormBeforeRefreshDisplay()
		{
			// The rule on property 303 makes dependent controls refresh only after the form itself
			// has been refreshed.
			SetPropertyRefreshRule(303, new RefreshOnlyAfterFormIsRefreshedRule(this));
		}
    }//class

}//package
