/*
 * Per-task action manager that answers action queries by calling the core executor with the owning
 * task's context ID. isEnabled and checkPasteEnable are the only members that reach the executor's
 * action state. The other enable methods write a warning or error entry under the current context
 * and change nothing. getActCount reports 0.
 */
using System.Windows.Forms;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management;
using com.torrimex.unipaas.management.gui;
using com.torrimex.win32;
using com.torrimex.unipaas.management.events;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.rte.tasks;

namespace com.torrimex.rte.events {
    internal class ActionManager : IActionManager {
        /// <summary>
        /// Supplies the ContextID used by isEnabled and checkPasteEnable. The log calls instead use
        /// Manager.GetCurrentContextID().
        /// </summary>
        private com.torrimex.rte.tasks.Task _task;

        internal ActionManager(com.torrimex.rte.tasks.Task task) {
            _task = task;
        }
    
        public void enable(int act, bool enable) {
            RTEmanager.CoreExecutor.WriteWarningToLog(Manager.GetCurrentContextID(), "enable: //TODO: re-implement this stub");
        }
    
        public bool isEnabled(int act) {
            // The result comes from the executor's state for this task, not from anything held
            // here.
            return RTEmanager.CoreExecutor.IsEnabled(_task.ContextID, act);
        }
    
        public int getActCount(int act) {
            // The returned count is 0 whatever action is asked about.
            RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), "getActCount: //TODO: re-implement this stub");
            return 0;
        }
    
        public void enableList(int[] act, bool enable, bool onlyIfChanged) {
            RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), "enableList: //TODO: re-implement this stub");
        }
    
        public void enableEditingActions(bool enable) {
            RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), "enableEditingActions: //TODO: re-implement this stub");
        }
    
        public void enableMLEActions(bool enable) {
            RTEmanager.CoreExecutor.WriteWarningToLog(Manager.GetCurrentContextID(), "enableMLEActions: //TODO: re-implement this stub");
            //not implemented..
        }
    
        public void enableRichEditActions(bool enable) {
            RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), "enableRichEditActions: //TODO: re-implement this stub");
            //not implemented..
        }
    
        public void enableTreeActions(bool enable) {
            RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), "enableTreeActions//TODO: re-implement this stub");
            //not implemented..
        }

        public void enableNavigationActions(bool enable) {
            RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), "enableNavigationActions: //TODO: re-implement this stub");
            //not implemented..
        }

        public void checkPasteEnable(MgControlBase ctrl) {
            bool enable = false;
            // Paste is enabled only when every condition holds: a control is given, it is a text
            // or tree edit, it is modifiable, and the clipboard read is non-null.
            if (ctrl != null && ctrl.isTextOrTreeEdit() && ctrl.isModifiable() && Manager.ClipboardRead() != null) {
                enable = true;    
            }
            // The executor is told in both cases, so a failed check actively turns paste off.
            RTEmanager.CoreExecutor.EnablePaste(_task.ContextID, enable);
        }
}
}
