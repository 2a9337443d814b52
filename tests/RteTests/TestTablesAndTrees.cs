/*
 * Plays scripts that open task 20 on top of the sample task and checks the trace for table rows
 * and scrolling, the data table control, tree order and levels, timers, the mask editor, drag and
 * drop, and the wide window. Control and field ids in script lines are one-based, following the
 * fixture summary.
 */
using NUnit.Framework;

namespace RteTests
{
	/// <summary>Tables, trees, timers, wide window, mask editor and drag and drop on task 20: 1 tblParts, 2 colPart, 3 edtPart (repeatable), 4 trParts, 5 edtCode (mask ##-##), 6 dgParts (data table).</summary>
	[TestFixture]
	public class TestTablesAndTrees
	{
		/// <summary>
		/// Adds task 20 and its form before the test's lines. rowsInPage="4" sets the table page
		/// size that the scroll tests count against.
		/// </summary>
		static string Play(params string[] lines)
		{
			var all = new System.Collections.Generic.List<string> {
				"OpenTask 1 '<xml><task id=\"20\" ctlIdx=\"0\" mainPrg=\"N\"><field name=\"Part\" type=\"A\" size=\"10\"/><field name=\"Code\" type=\"A\" size=\"5\"/><form name=\"Parts\" rowsInPage=\"4\"><control type=\"TABLE\" name=\"tblParts\"/><control type=\"COLUMN\" name=\"colPart\" parent=\"0\"/><control type=\"TEXT\" name=\"edtPart\" field=\"0\" parent=\"1\" repeatable=\"Y\"/><control type=\"TREE\" name=\"trParts\"/><control type=\"TEXT\" name=\"edtCode\" field=\"1\" mask=\"##-##\"/><control type=\"DOTNET\" name=\"dgParts\" dataTable=\"Y\"/></form></task></xml>' 2",
				"OpenForm 20 0 0" };
			all.AddRange(lines);
			return RteRunner.PlayOnSampleTask(all.ToArray());
		}

		[Test]
		public void TableRowsAndDataTableControl()
		{
			// Field 1 (Part) appears in row 1 of edtPart and the table refreshes. Five rows are
			// set and read back. The value 12-34 of field 2 fills data table column 1, and
			// rejecting the changes clears that cell back to empty.
			string output = Play("set Field.1.20.1 Bolt", "DisplayRow 20 1 true ''", "SetTableRowVisibility 20 1 false",
				"SetNumberOfRowsInTable 20 5", "GetNumberOfRowsInTable 20", "InsertRowInDataViewControl 20",
				"set Field.1.20.2 12-34", "ComputeAndRefreshDataViewColumnValue 20 1", "RejectDataViewControlChanges 20 0 1");
			StringAssert.Contains("gui: SET_VALUE edtPart 1 Bolt\ngui: REFRESH_TABLE tblParts 0 False\n", output);
			StringAssert.Contains("gui: SET_TABLE_ROW_VISIBILITY tblParts 1 False", output);
			StringAssert.Contains("GetNumberOfRowsInTable(20) -> 5\n", output);
			StringAssert.Contains("gui: DV_VALUE dgParts 0 1 12-34\nrte: RejectDataViewControlChanges(20, 0, 1)\ngui: DV_VALUE dgParts 0 1 \n", output);
		}

		[Test]
		public void ScrollingUpTwoRowsTrimsTheLastTwo()
		{
			// Scrolling up two rows inserts 2 rows at index 0. With 4 rows per page the list would
			// then hold 6, so the 2 rows from index 4 are removed to get back to 4.
			StringAssert.Contains("gui: INSERT_ITEMS tblParts 0 0 2\ngui: REMOVE_ITEMS tblParts 0 4 2\n", Play("ScrollTable 20 0 2 false", "InvokeGuiCommangs"));
		}

		[Test]
		public void InsertPastTheEndFillsTheGap()
		{
			// Starting at index 6, past the 4-row page, one row is inserted and then one removed
			// at that same index.
			StringAssert.Contains("gui: INSERT_ITEMS tblParts 0 6 1\ngui: REMOVE_ITEMS tblParts 0 6 1\n", Play("ScrollTable 20 6 1 false", "InvokeGuiCommangs"));
		}

		[Test]
		public void TreeOrderAndLevels()
		{
			// Each AddTreeNode reads as parent, then the sibling to follow (0 for first), creating
			// nodes 1 to 4. Nodes 2 and 3 sit under 1, and 4 follows 1 under the root, so node 3
			// is at level 2. Moving 3 to the front makes it 1's first child. Deleting 1 leaves 4
			// as the root's first child.
			string output = Play("AddTreeNode 20 0 0 false", "AddTreeNode 20 1 0 false", "AddTreeNode 20 1 2 false", "AddTreeNode 20 0 1 false",
				"GetTreeNodeNextSibling 20 2", "GetTreeNodeLevel 20 3", "MoveTreeNode 20 3 0", "GetTreeNodeFirstChild 20 1",
				"IsTreeNodeAncestor 20 1 3", "DeleteTreeNode 20 1", "GetTreeNodeFirstChild 20 0");
			StringAssert.Contains("GetTreeNodeNextSibling(20, 2) -> 3\n", output);
			StringAssert.Contains("GetTreeNodeLevel(20, 3) -> 2\n", output);
			StringAssert.Contains("GetTreeNodeFirstChild(20, 1) -> 3\n", output);
			StringAssert.Contains("IsTreeNodeAncestor(20, 1, 3) -> True\n", output);
			StringAssert.Contains("GetTreeNodeFirstChild(20, 0) -> 4\n", output);
		}

		[Test]
		public void NodeAddedByUserNeedsNoChildrenFromTheServer()
		{
			// A node added with true is marked as already having its children retrieved.
			StringAssert.Contains("gui: CHILDREN_RETRIEVED 1 True\n", Play("AddTreeNode 20 0 0 true"));
		}

		[Test]
		public void TimerTickReachesTheCore()
		{
			// A 50 ms timer with a 500 ms wait gives it time to fire at least once, and each tick
			// reaches the core as ProcessTimerEvent.
			string output = Play("StartTimer 1 7 50", "wait 500", "StopTimer 1 7");
			StringAssert.Contains("core: ProcessTimerEvent(1, 7)\n", output);
			StringAssert.Contains("gui: STOP_TIMER", output);
		}

		[Test]
		public void WideMaskEditorAndDrop()
		{
			// Typing 1, 2 and 3 into the ##-## mask shows "12-3", and "x" is refused with 1.
			// Dragging edtCode and dropping on control 3 copies "12-3" into edtPart. In the wide
			// editor, 4 completes "12-34". The click queues a core action, and Enter closes the
			// wide editor and writes "12-34" back to edtCode.
			string output = Play("SetFocus 20 5 0 0", "IsWideAllowed 20 5", "ProcessMaskEditorAction 20 5 0 1", "ProcessMaskEditorAction 20 5 0 2",
				"ProcessMaskEditorAction 20 5 0 3", "ProcessMaskEditorAction 20 5 0 x", "DragSetData 20 5 0", "HandleDrop 20 3",
				"OnWide 20", "SetFocus 20 5 0 0", "ProcessMaskEditorAction 20 5 0 4", "event ClickEvent 20:wide 0 NONE", "event KeyDownEvent 20 20:wide NONE 13 null False null 0");
			StringAssert.Contains("IsWideAllowed(20, 5) -> True\n", output);
			StringAssert.Contains("gui: SET_VALUE edtCode 0 12-3\n", output);
			StringAssert.Contains("ProcessMaskEditorAction(20, 5, 0, x) -> 1\n", output);
			StringAssert.Contains("gui: SET_VALUE edtPart 0 12-3\n", output);
			StringAssert.Contains("gui: SET_FOCUS edtCodeWide 0 0\n", output);
			StringAssert.Contains("gui: SET_VALUE edtCodeWide 0 12-34\n", output);
			StringAssert.Contains("core: AddAction(1, \"20\", 5, 10, 0, 0, True, False, False)\n", output);
			StringAssert.Contains("gui: WIDE_CLOSE edtCodeWide 12-34\ngui: SET_VALUE edtCode 0 12-34\n", output);
		}
	}
}
