/*
 * Translates GUI-side events into core executor calls. It resolves each control to a display index
 * and each form or task to a context ID and task tag. Keyboard input becomes a sort or
 * utility-select action, a help-on-help action in help windows, or a plain keyboard event.
 * GUI-triggered and internal events become AddAction calls, and column clicks become column-click
 * events. No state is kept between calls.
 */
using System;
using System.Windows.Forms;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.events;
using com.torrimex.win32;
using com.torrimex.gui;
using com.torrimex.util;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.gui;
using System.Runtime.CompilerServices;
using com.torrimex.unipaas.management;
using com.torrimex.unipaas.management.rte;

namespace com.torrimex.rte.events {
	internal class EventsManager : IEventsManager
    {
        public void addInternalEvent(MgControlBase ctrl, int displayLine, int eventCode) {
            // This overload only logs an error under the control's task context and queues
            // nothing.
            RTEmanager.CoreExecutor.WriteErrorToLog(ctrl.getForm().getTask().ContextID, "addInternalEvent: //TODO: re-implement this stub");
        }

        public void AddKeyboardEvent(MgFormBase form, MgControlBase ctrl, Modifiers modifier, Int32 keyCode, Int32 start, Int32 end, String text, ImeParam im, Boolean isActChar, String suggestedValue, int code) {
            int col = 0;
            long contextId = 0;
            // Stays -1 when no control is given.
            int ditIdx = -1;

            if (ctrl != null) {
                // Wide controls report the display index of the wide parent on the topmost form
                // rather than their own.
                ditIdx = ctrl.isWideControl() ? ctrl.getTopMostForm().getWideParentControl().getDitIdx() : ctrl.getDitIdx();
            }
            // When form is null the control's form supplies the task, so at least one of form and
            // ctrl must be non-null.
            TaskBase task = (form != null) ? form.getTask() : ctrl.getForm().getTask();
            if (task != null)
            {
                contextId = task.ContextID;
            }
            else
            {
                // Without a task the context comes from the parent form's task. If the control has
                // no form, contextId stays 0.
                if (ctrl.getForm() != null)
                {
                    contextId = ctrl.getForm().ParentForm.getTask().ContextID;
                }
            }
            if (code == Event.utilitySelect) {
                // find out what was the col which was selected
                int line = ctrl.getForm().DisplayLine;
                // suggestedValue must parse as an int, and ctrl must be non-null here. For
                // example, "3" gives column 3.
                col = int.Parse(suggestedValue);
                // Other control types turn the selection into a sortOrderList action with the
                // computed repeatable flag. CONSTRUCT controls keep utilitySelect and pass keyCode
                // instead.
                if (ctrl.Type != ControlType.CONSTRUCT)
                {
                    code = Event.sortOrderList;
                    RTEmanager.CoreExecutor.AddAction(contextId, task.getTaskTag(), ditIdx, code, col, line, ctrl.isWideControl(), ctrl.GetComputedBooleanProperty(PropInterface.PROP_TYPE_REPEATABLE, true), false);
                }
                else
                {
                    RTEmanager.CoreExecutor.AddAction(contextId, task.getTaskTag(), ditIdx, code, col, line, keyCode, ctrl.isWideControl(), false);
                }
			}
            else if (ctrl != null && ctrl.getForm().IsHelpWindow) {
                // The action is queued on the parent form's task rather than on the help window's
                // own task.
                RTEmanager.CoreExecutor.AddAction(contextId, ctrl.getForm().ParentForm.getTask().getTaskTag(), ditIdx, Event.helpOnHelp, col, keyCode, ctrl.isWideControl(), true, false);
            }
            else {
                // Only the first character of text is sent, and null or empty text sends '\0'.
                char firstChar = !String.IsNullOrEmpty(text) ? text[0] : '\0';
                RTEmanager.CoreExecutor.AddKeyboardEvent(contextId, modifier, keyCode, isActChar, firstChar, "");
            }
		}

        public void addInternalEvent(MgControlBase ctrl, int eventCode, Priority priority) {
            // Only openWindow is forwarded; any other event code is ignored.
            int ditIdx = ctrl.isWideControl() ? ctrl.getTopMostForm().getWideParentControl().getDitIdx() : ctrl.getDitIdx();
            if (eventCode == Event.openWindow) {
                RTEmanager.CoreExecutor.AddAction(ctrl.getForm().getTask().ContextID, ctrl.getForm().getTask().getTaskTag(), ditIdx, eventCode, 0, 0, ctrl.isWideControl(), true, false);
            }
        }

        public void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line) {
            addGuiTriggeredEvent(ctrl, code, line, (Object[])null, false);
        }

        public void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line, Modifiers modifiers)
        {
            int ditIdx = ctrl.isWideControl() ? ctrl.getTopMostForm().getWideParentControl().getDitIdx() : ctrl.getDitIdx();
            // The modifiers are converted to the executor's code and passed in the column
            // position.
            RTEmanager.CoreExecutor.AddAction(ctrl.getForm().getTask().ContextID, ctrl.getForm().getTask().getTaskTag(), ditIdx, code, CoreExecutor.GetModifierCode(modifiers), line, ctrl.isWideControl(), false, false);
        }

        public void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line, Object[] dotNetArgs, bool onMultiMark) {
            int ditIdx = ctrl.isWideControl() ? ctrl.getTopMostForm().getWideParentControl().getDitIdx() : ctrl.getDitIdx();
            // if the control is not repeatable than set the line to form display line
            // if code is menu event and if the form is menu bar than dont assign the line as
            // attached form will generate the events and thus its line should be assigned (from DisplayLine).
            if (!ctrl.IsRepeatable
                && !ctrl.getForm().hasTree()
                && code != Event.utilityWWSetMenuItem
                    && code != Event.utilityPopupMenuEvent)
            {
                line = ctrl.getForm().DisplayLine;
            }
            // Column is -1 here. line is either the caller's value or the form's DisplayLine from
            // the check above.
            RTEmanager.CoreExecutor.AddAction(ctrl.getForm().getTask().ContextID, ctrl.getForm().getTask().getTaskTag(), ditIdx, code, -1, line, ctrl.isWideControl(), ctrl.GetComputedBooleanProperty(PropInterface.PROP_TYPE_REPEATABLE, true), onMultiMark);
		}

        public void addGuiTriggeredEvent(ITask task, int code) {
            addGuiTriggeredEvent(task, code, false);
        }

        public void addGuiTriggeredEvent(ITask task, int code, bool onMultiMark)
        {
            // Task-level actions have no control, so the display index is -1.
            RTEmanager.CoreExecutor.AddAction(((TaskBase)task).ContextID, task.getTaskTag(), -1, code, 0, 0, true, false, onMultiMark);
        }

        public void addGuiTriggeredEvent(ITask task, int code, RaisedBy raisedBy) {
            RTEmanager.CoreExecutor.AddAction(((TaskBase)task).ContextID, task.getTaskTag(), -1, code, 0, 0, 0, true, false, raisedBy, false);
        }

        public void AddColumnClickEvent(MgControlBase columnCtrl, int direction, String columnHeader) {
            MgControlBase child = columnCtrl.getColumnChildControl();

            // Clicks are forwarded only for columns whose child control is bound to a field;
            // otherwise they are dropped.
            if (child != null && child.getField() != null) 
            {
                // The child's display index identifies the sorted data, while the column's own
                // index is passed alongside it.
                RTEmanager.CoreExecutor.AddColumnClickEvent(columnCtrl.getForm().getTask().ContextID, columnCtrl.getForm().getTask().getTaskTag(), child.getDitIdx(), direction, columnCtrl.getDitIdx(), columnHeader);
            }
        }
    }
}
