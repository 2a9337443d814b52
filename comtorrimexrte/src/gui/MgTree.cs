/*
 * Runtime tree control built on MgTreeBase. ConstructNode makes the base class create this file's
 * Node type whenever addAndSendToGui adds a node. The selected node is not kept here: it is the
 * form's DisplayLine, which UpdateSelectedNode writes and GetSelectedNode reads back. The
 * temporary editor and the task binding also go through the owning task's form.
 */
using com.torrimex.rte.tasks;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.exp;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using Task = com.torrimex.rte.tasks.Task;

namespace com.torrimex.rte.gui
{
    class MgTree : MgTreeBase
    {
        internal MgTree(TaskBase task) : base(task)
        {
        }

        internal NodeBase addNodeAndSendToGui(int parentNodeId, int afterNodeId, bool addedByUser)
        {
            NodeBase node = base.addAndSendToGui(parentNodeId, afterNodeId, addedByUser);
            // Each node added this way starts collapsed, whatever the base class set.
            node.setExpanded(false, true);

            // if the client implements it's own version of populating tree, that mean that we should'nt check if data is exist on server
            if (addedByUser)
                node.setChildrenRetrieved(true);
            return node;
        }


        /// <summary>
        /// Integer-only wrapper for callers that need just the new node's id and not the node
        /// object.
        /// </summary>
        internal int AddNodeAndSendToGui(int parentNodeId, int afterNodeId, bool addedByUser)
        {
            NodeBase node = addNodeAndSendToGui(parentNodeId, afterNodeId, addedByUser);
            return node.NodeId;
        }

        protected override NodeBase ConstructNode(NodeBase parent, NodeBase afterSibling)
        {
            return new Node(this, parent, afterSibling);
        }

        internal void UpdateSelectedNode(int nodeId)
        {
            // A node id of 0 or less still sets DisplayLine but skips SelectRow, so no row is
            // selected.
            Task.getForm().DisplayLine = nodeId;
            if(nodeId > 0)
                Task.getForm().SelectRow(true);
        }

        internal int GetSelectedNode()
        {
            return Task.getForm().DisplayLine;
        }


        internal void ShowTreeTempEditor()
        {
            MgControlBase mgTree = Task.getForm().getTreeCtrl();
            // A tree that is not modifiable gets no temporary editor; the call then does nothing.
            if (mgTree.isModifiable())
            {
                mgTree.TmpEditorIsShow = true;
                Task.setKeyboardMappingState(8192, true);
                // SET_TEXT for the current DisplayLine is queued and then dispatched by
                // beginInvoke, before the control content is selected.
                Commands.addAsync(CommandType.SET_TEXT, mgTree, Task.getForm().DisplayLine, 0);
                Commands.beginInvoke();
                Manager.SetSelect(mgTree);	// If modifiable, select control content.
            }
        }

        internal void SetTask(TaskBase task)
        {
            // Rebinds the tree to another task, which changes the form that later selection and
            // editor calls use.
            Task = task;
        }

        internal new class Node : MgTreeBase.NodeBase
        {
            internal Node(MgTreeBase enclosingInstance, NodeBase parent, NodeBase afterSibling) : base(enclosingInstance, parent, afterSibling)
            {
            }

            public override void deleteFromMappings()
            {
                // Only delegates to the base; node mapping cleanup is all done there.
                base.deleteFromMappings();
            }

        }
    }
}
