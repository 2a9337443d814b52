/*
 * Runtime task whose data, ancestry, expressions and field values live in the core executor. Most
 * methods read the task tag as a numeric id and pass it, together with ContextID, to
 * RTEmanager.CoreExecutor. Field ids are shifted by one on the way to the core. A task marked
 * partially loaded is completed on its first getField call: the core serializes the task, and the
 * XML is parsed through the runtime context's shared parser. FillData registers the task with
 * TasksManager before it reads its inner objects from that same parser.
 */
using System;
using System.Collections.Generic;
using com.torrimex.rte.data;
using com.torrimex.rte.events;
using com.torrimex.rte.exp;
using com.torrimex.rte.gui;
using com.torrimex.util;
using com.torrimex.util.Xml;
using com.torrimex.unipaas;
using com.torrimex.unipaas.dotnet;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.exp;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;

namespace com.torrimex.rte.tasks
{
    class Task : TaskBase
    {
        /// <summary>
        /// Constructor for child task
        /// </summary>
        internal Task(long contextID)
        {
            // Only the context, ActionManager and DataView are set here; the form comes later,
            // through SetForm or InitForm.
            ContextID = contextID;
            ActionManager = new ActionManager(this);
            DataView = new DataView(this);
        }

        /// <summary>
        /// If true, we should udate the Task/Inner tasks in case Task is created from Serialized task.
        ///     Task created differntly depending if we deserialize it or from magic dll xml file.
        /// </summary>
        internal bool IsPartiallyLoaded { get; set; }

        internal bool IsClosing { get; set; }

        internal void SetForm(MgForm form)
        {
            Form = form;
        }

        public override ITask GetTaskAncestor(int generation)
        {
            // Int32.Parse throws on a non-numeric tag. The other methods use TryParse, which
            // leaves the id at 0 and sends 0 to the core.
            int taskId = Int32.Parse(getTaskTag());
            TasksManager.DebugAssertNoCircularAncestors(taskId);

            int ancestorTaskId = RTEmanager.CoreExecutor.GetAncestorTaskID(ContextID, taskId, generation);
            return RTEmanager.TasksManager.GetTaskByID(ancestorTaskId);
        }

        public override ITask GetContextTask()
        {
            int taskId;
            Int32.TryParse(getTaskTag(), out taskId);
            taskId = RTEmanager.CoreExecutor.GetTriggeringTaskID(ContextID, taskId);
            
            return RTEmanager.TasksManager.GetTaskByID(taskId);
        }

        public override int GetTaskDepth()
        {
            int taskId;
            Int32.TryParse(getTaskTag(), out taskId);
            return RTEmanager.CoreExecutor.GetTaskDepth(ContextID, taskId);
        }

        public override void OnDNControlCreate(int ditIdx)
        {
            if (getCtrl(ditIdx).DNObjectReferenceField != null)
                RTEmanager.CoreExecutor.ResetDNFieldNullVal(ContextID, ditIdx);
        }

        public override void GetDNControlEventsDetails(int ditIdx, out int dnObjectsCollectionKey, out List<string> allTasksDNEventsNames)
        {
            string allTasksDNEventsNamesTemp;
            RTEmanager.CoreExecutor.GetDNControlEventsDetails(ContextID, ditIdx, out dnObjectsCollectionKey, out allTasksDNEventsNamesTemp);
            // The core returns the event names as one comma-separated string. Null gives an empty
            // list, and an empty string gives a list with one empty name.
            allTasksDNEventsNames = allTasksDNEventsNamesTemp != null ? new List<string>(allTasksDNEventsNamesTemp.Split(',')) : new List<string>();
        }

        public override void RefreshDisplay()
        {
            Form.refreshProps();
            Form.refreshControls(false);

            // The refresh type is reset only after both the form properties and the controls have
            // been refreshed.
            _refreshType = 'N';
        }

        public override int GetDVControlPosition()
        {
            int taskId;
            Int32.TryParse(getTaskTag(), out taskId);

            return RTEmanager.CoreExecutor.GetDVControlPosition(ContextID, taskId);
        }

        public override void getFieldValue(FieldDef fieldDef, ref string value, ref bool isNull)
        {
            int taskId;
            Int32.TryParse(getTaskTag(), out taskId);
            // The core's field index is the FieldDef id plus one, so field id 0 is requested as 1.
            RTEmanager.CoreExecutor.GetFieldValue(ContextID, taskId, fieldDef.getId() + 1, ref value, ref isNull);
            //if value is null, return value from Xml
            if (isNull && fieldDef.getType() != StorageAttribute.DOTNET)
                value = fieldDef.getNullValue() ?? fieldDef.getMagicDefaultValue();
            // Deserialize the value
            else
            {
                // A null DOTNET field also reaches this branch, because the null test above
                // excludes DOTNET; its value is deserialized rather than replaced. The
                // deserialized length is not used.
                int lenDeserialized;
                if (fieldDef.getType() == StorageAttribute.BLOB || fieldDef.getType() == StorageAttribute.BLOB_VECTOR || fieldDef.getType() == StorageAttribute.DOTNET)
                    value = RecordUtils.deSerializeItemVal(value, fieldDef.getType(), fieldDef.getSize(), false, fieldDef.getCellsType(), out lenDeserialized);
                else
                    value = RecordUtils.deSerializeItemVal(value, fieldDef.getType(), fieldDef.getSize(), true, StorageAttribute.NONE, out lenDeserialized);
            }
        }

        public override FieldDef getField(int fldId)
        {
            // The lazy load runs before the lookup, so the first field access of a partially
            // loaded task completes the whole task.
            LoadIfPartiallyLoaded();
            return base.getField(fldId);
        }

        internal void LoadIfPartiallyLoaded()
        {
            if (IsPartiallyLoaded)
            {
                // The flag is cleared before parsing starts, so a getField call made while parsing
                // does not start the load again.
                IsPartiallyLoaded = false;
                int taskId = int.Parse(getTaskTag());
                string serializedTask = RTEmanager.CoreExecutor.SerializeTask(ContextID, taskId);
                // The runtime context has a single shared parser, so it is swapped for one over
                // the serialized task and then restored afterwards. An exception while it is parsed
                // leaves the temporary parser in place.
                XmlParser oldParser = Manager.GetCurrentRuntimeContext().Parser;
                XmlParser tempParser = new XmlParser(serializedTask);

                Manager.GetCurrentRuntimeContext().Parser = tempParser;
                // Each pass handles one top-level tag, and the loop ends when ReInitInnerObjects
                // returns false.
                do
                { }
                while (ReInitInnerObjects(tempParser.getNextTag()));

                Manager.GetCurrentRuntimeContext().Parser = oldParser;
            }
        }

        private bool ReInitInnerObjects(string currTagName)
        {
            // During LoadIfPartiallyLoaded this is the temporary parser over the serialized task.
            XmlParser parser = Manager.GetCurrentRuntimeContext().Parser;
            switch (currTagName)
            {
                // A task tag refills the attributes, and the base class then consumes nested tags
                // until it returns false. The method returns true so the outer loop goes on.
                case "task": // Level 2 (Tasks)
                    fillAttributes();
                    do
                    { }
                    while (base.initInnerObjects(parser.getNextTag(), null));
                    break;

                default:
                    Task task = null;   // unused WrapperTask
                    // Any other tag goes to TasksManager, and its result decides whether the outer
                    // loop continues.
                    return RTEmanager.TasksManager.InitInnerObjects(currTagName, ContextID, null/*unused*/, ref task);
            }
            return true;
        }

        public override void getFieldDisplayValue(FieldDef fieldDef, ref string value, ref bool isNull)
        {
            // For a null non-DOTNET field, the null value that getFieldValue set is replaced by
            // the null display string, with the default value as the fallback.
            getFieldValue(fieldDef, ref value, ref isNull);
            
            // Get Display value on Null
            if (isNull && (fieldDef.getType() != StorageAttribute.DOTNET))
                value = fieldDef.getNullDisplay() ?? fieldDef.getMagicDefaultValue();
        }

        public override void UpdateFieldValueAndStartRecompute(FieldDef fieldDef, string value, bool isNull)
        {
            // Updates made before the data view is retrieved are dropped silently.
            if (DataViewWasRetrieved)
            {
                int taskId;
                Int32.TryParse(getTaskTag(), out taskId);
                bool isBlobOrVector = (fieldDef.getType() == StorageAttribute.BLOB || fieldDef.getType() == StorageAttribute.BLOB_VECTOR);
                // A null is sent as an empty string plus the isNull flag; BLOB and vector values
                // are serialized with the flag set to true.
                value = isNull ? String.Empty : RecordUtils.serializeItemVal(value, fieldDef.getType(), fieldDef.getCellsType(), isBlobOrVector);
                RTEmanager.CoreExecutor.UpdateFieldValueAndStartRecompute(ContextID, taskId, fieldDef.getId() + 1, value, isNull);
            }
        }

        public override bool IsFieldNull(FieldDef fieldDef)
        {
            int taskId;
            Int32.TryParse(getTaskTag(), out taskId);
            // The field index comes before the task id here, the reverse of the order
            // GetFieldValue uses.
            return RTEmanager.CoreExecutor.IsFieldNull(ContextID, fieldDef.getId() + 1, taskId);
        }

		internal void FillData(MgFormBase parentForm)
        {
            XmlParser parser = Manager.GetCurrentRuntimeContext().Parser;
            fillAttributes();

            // Registration happens before inner objects are parsed. Main programs are also keyed
            // by context and ctl index, which is the pair ContextsManager passes to
            // RTEmanager.GetMainProgram.
            TasksManager.AddTask(getTaskTag(), this);
            if (isMainProg())
                TasksManager.AddMainProgram(ContextID, getCtlIdx(), getTaskTag());

            do 
            { }
            while (initInnerObjects(parser.getNextTag(), parentForm)); 
        }

        public override MgFormBase ConstructMgForm(ref bool alreadySetParentForm)
        {
            // A new MgForm is always returned, and alreadySetParentForm is not changed.
            return new MgForm();
        }

        public override String CalculateExpression(int expId, StorageAttribute resType, Int32 length, bool contentTypeUnicode, StorageAttribute resCellType)
        {
            int taskId;
            Int32.TryParse(getTaskTag(), out taskId);
            
            return new RteExpressionEvaluator().EvaluateCoreExpression(ContextID, taskId, expId, resType, contentTypeUnicode, resCellType);
        }
        
        public override bool ShouldNonInteractiveBeModal()
        {
            return false;
        }

        public override ITask InitForm()
        {
            // For parallel task, the first call to initForm might be with parentForm = null, if during run time 
            // server returned AP_ACTIVATE event that require this particular parallel task to run
            if (Form != null)
            {
                // A parallel context whose form sits in an MDI frame sets up its main program
                // form. Otherwise, an SDI frame form becomes the context's FrameForm, but only if
                // none has been set yet. Base initialization always runs afterwards.
                RuntimeContext runtimeCtx = ContextsManager.GetRuntimeContext(ContextID);
                if (runtimeCtx.IsParallel && Form.ParentForm != null && Form.ParentForm.IsMDIFrame)
                    ((MgForm)Form).InitMainProgramFormForParallelContext();
                else if (Form.IsSDIFrame && runtimeCtx.FrameForm == null)
                    runtimeCtx.FrameForm = Form;
            }

            return base.InitForm();
		}
	}
}
