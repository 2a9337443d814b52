/*
 * Raises user events on the sample task and on an "Orders" task (40), then checks the core calls
 * the RTE makes for them, usually AddAction with its full argument list. Event targets are written
 * as form:control, for example 40:5 for colQty. Expected event and command numbers come from the
 * runtime's own RTEventType, CommandType and Event constants, so the tests follow those values
 * instead of fixed numbers.
 */
using System.Linq;
using NUnit.Framework;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;

namespace RteTests
{
	/// <summary>User actions raised on the forms reach the core call that the RTE computes for them.</summary>
	[TestFixture]
	public class TestUserActions
	{
		/// <summary>Task 40 "Orders": 1 cboCity, 2 lstCity, 3 lnkHelp, 4 tblOrders, 5 colQty, 6 edtQty (in colQty), 7 treeCities, 8 dgvOrders (DataTable).</summary>
		static string PlayOnOrders(params string[] lines)
		{
			// Appends the test's lines after opening task 40. Its rowsInPage="3" and control order
			// set the control ids the tests use.
			return RteRunner.PlayOnSampleTask(new[] {
				"OpenTask 1 '<xml><task id=\"40\" ctlIdx=\"0\" mainPrg=\"N\"><field name=\"City\" type=\"A\" size=\"10\"/><field name=\"Qty\" type=\"N\" size=\"3\"/><form name=\"Orders\" rowsInPage=\"3\"><control type=\"COMBO_BOX\" name=\"cboCity\" field=\"0\"/><control type=\"LIST_BOX\" name=\"lstCity\" field=\"0\"/><control type=\"HYPER_TEXT\" name=\"lnkHelp\" text=\"Help\"/><control type=\"TABLE\" name=\"tblOrders\"/><control type=\"COLUMN\" name=\"colQty\" parent=\"3\" text=\"Qty\"/><control type=\"TEXT\" name=\"edtQty\" field=\"1\" parent=\"4\" repeatable=\"Y\"/><control type=\"TREE\" name=\"treeCities\"/><control type=\"DOTNET\" name=\"dgvOrders\" dataTable=\"Y\"/></form></task></xml>' 1",
				"OpenForm 40 0 0" }.Concat(lines).ToArray());
		}

		/// <summary>
		/// Builds the exact core AddAction line for context 1, closing parenthesis and newline
		/// included, so a match pins the whole argument list.
		/// </summary>
		static string Act(string args) { return "core: AddAction(1, " + args + ")\n"; }

		[Test]
		public void KeysClicksAndFocusBecomeKeyboardEventsAndActions()
		{
			// The key on edtName becomes a keyboard event. Enter on colQty with the utility-select
			// modifier becomes a sort-order action. A click on btnOk with CTRL becomes a click
			// action. Focus on cboCity and the context-menu request on edtName each become a
			// keyboard action with -1. Opening a context menu at 10, 20 passes both coordinates.
			string output = PlayOnOrders(
				"event KeyDownEvent 2 2:2 NONE 65 a True null 0",
				"event KeyDownEvent 40 40:5 NONE 13 null False 1 " + com.torrimex.gui.Event.utilitySelect,
				"event ClickEvent 2:4 0 CTRL",
				"event FocusEvent 40:1 0 False False",
				"event BeforeContextMenuEvent 2:2 0 False",
				"event OnOpenContextMenuEvent null 2 10 20 0");
			StringAssert.Contains("core: AddKeyboardEvent(1, NONE, 65, True, a, \"\")\n", output);
			StringAssert.Contains(Act($"\"40\", 5, {com.torrimex.gui.Event.sortOrderList}, 1, 0, False, True, False"), output);
			StringAssert.Contains(Act($"\"2\", 4, {RTEventType.EvtCLICK}, 1, 0, False, False, False"), output);
			StringAssert.Contains(Act($"\"40\", 1, {RTEventType.EvtKEYBRD}, -1, 0, False, True, False"), output);
			StringAssert.Contains(Act($"\"2\", 2, {RTEventType.EvtKEYBRD}, -1, 0, False, True, False"), output);
			StringAssert.Contains(Act($"\"2\", -1, {(int)CommandType.OpenContMenu}, 10, 0, 20, False, False"), output);
		}

		[Test]
		public void SelectionInChoiceAndHypertextControls()
		{
			// Selecting in cboCity queues the selection and then a click. Selecting the hypertext
			// link queues its clicked command. Selecting on btnOk (2:4) must not produce any
			// action for task 2.
			string output = PlayOnOrders("event SelectionEvent 2 40:1 0 True", "event SelectionEvent x 40:3 0 False", "event SelectionEvent 1 2:4 0 True");
			StringAssert.Contains(Act($"\"40\", 1, {RTEventType.EvtCOMBOLISTBOX}, 2, 0, False, True") + Act($"\"40\", 1, {(int)CommandType.ProduceClick}, 0, 0, False, True"), output);
			StringAssert.Contains(Act($"\"40\", 3, {(int)CommandType.HYPTEXTCLICKED}, 1, 0, 1, True, False"), output);
			StringAssert.DoesNotContain("AddAction(1, \"2\"", output);
		}

		[Test]
		public void TableScrollResizeReorderAndColumnClick()
		{
			// A scroll of 2 rows queues one key-down action per row, and both come before the
			// core's "handled" line. A scroll of -3 with true queues page-up. A resize passes the
			// new row count 5. The reorder passes the ids in the new order. The column click
			// carries both 6 (edtQty, inside the column) and the column's own 5.
			string output = PlayOnOrders("event ScrollTableEvent 40:4 2 False", "event ScrollTableEvent 40:4 -3 True", "event TableResizeEvent 40:4 5",
				"event TableReorderEvent 40:4 40:6,40:5", "event ColumnClickEvent 40:5 1 Qty");
			string down = Act($"\"40\", 4, {(int)CommandType.KbdDownEvent}, 0, 0, 0, False, True, RBEUserKey, False");
			StringAssert.Contains(down + down + "core: handled", output);
			StringAssert.Contains(Act($"\"40\", 4, {(int)CommandType.PageUpEvent}, 0, 0, 0, False, True, RBEUserKey, False") + "core: handled", output);
			StringAssert.Contains(Act($"\"40\", 4, {(int)CommandType.REFRESH_REPEATALBLE}, 0, 5, False, True"), output);
			StringAssert.Contains("core: ApplyTabOrderAfterTableReorder(1, \"40\", [6, 5])\n", output);
			StringAssert.Contains("core: AddColumnClickEvent(1, \"40\", 6, 1, 5, \"Qty\")\n", output);
		}

		[Test]
		public void TreeExpandCollapseSelectAndEdit()
		{
			// Expanding and collapsing node 1 give open-level and shut-level tree events. Each
			// selection change gives one tree-change event, so exactly two are counted. A context
			// menu on node 2 first queues a before-menu action and then a tree change for node 2.
			string output = PlayOnOrders("AddTreeNode 40 0 0 false", "event ExpandEvent 40:7 1", "event CollapseEvent 40:7 1",
				"event TreeNodeSelectChangeEvent 40:7 1 1", "event TreeNodeSelectChangeEvent 40:7 0 1", "event EditNodeEvent 40:7 1",
				"event BeforeContextMenuEvent 40:7 2 False");
			StringAssert.Contains($"core: AddTreeEvent(1, 40, {RTEventType.EvtOPENLEVEL}, 0, 1)\n", output);
			StringAssert.Contains($"core: AddTreeEvent(1, 40, {RTEventType.EvtSHUTLEVEL}, 0, 1)\n", output);
			Assert.AreEqual(2, output.Split('\n').Count(l => l.StartsWith("core: AddTreeEvent(1, 40, " + RTEventType.EvtTREECTRLCHNG + ",")));
			StringAssert.Contains(Act($"\"40\", 7, {RTEventType.EvtEDITNODEENTER}, -1, 1, False, True, False"), output);
			StringAssert.Contains(Act($"\"40\", -1, {RTEventType.EvtBEFOREMENU}, 0, 0, True, False, False") + $"core: AddTreeEvent(1, 40, {RTEventType.EvtTREECTRLCHNG}, 0, 2)\n", output);
		}

		[Test]
		public void MenuSelectionsReachTheirCoreHandlers()
		{
			// Menu entries are key=value strings. In MainProgVars a number is passed through and
			// Skip becomes -1, so "3,Skip" reaches the core as [3, -1]. DestinationContext is
			// passed by name. The window selection on form 2 queues a before-menu action.
			string output = RteRunner.PlayOnSampleTask(
				"event MenuProgramSelectionEvent 1 'Idx=3;Comp=1;MainProgVars=3,Skip;SourceContext=M;ReturnCtxIdVee=2;ParentMenu=CtlIdx=0' 2 False",
				"event MenuEventSelectionEvent 1 '_type=Event;InternalEvent=33;MainProgVars=Skip' 2 0",
				"event MenuEventSelectionEvent 1 '_type=UserEvent;UserEvtIdx=4;UserEvtCompIndex=1;DestinationContext=ctx2' 2 0",
				"event MenuOSCommandSelectionEvent 1 'Show=Minimized' 2",
				"event MenuWindowSelectionEvent 'MgForm=2'");
			StringAssert.Contains("core: HandleProgramMenuSelection(1, 3, 1, 0, [3, -1], 2, M, False)\n", output);
			StringAssert.Contains("core: HandleInternalEventMenuSelection(1, 33, [-1], \"\")\n", output);
			StringAssert.Contains("core: HandleUserEventMenuSelection(1, 4, 1, 0, null, \"ctx2\")\n", output);
			StringAssert.Contains("core: HandleOSCommandMenuSelection(1, \"\", False, 2, False)\n", output);
			StringAssert.Contains(Act($"\"2\", -1, {RTEventType.EvtBEFOREMENU}, 0, 0, True, False, False"), output);
		}

		[Test]
		public void DotNetAndDataTableChanges()
		{
			// The .NET event's sender and arguments reach the core as numeric keys, which is why
			// the regex allows any digits. Row 17 queues a row-changed action. Row -1 and the
			// column change after SetTaskMode E queue nothing, so exactly one action for task 40
			// is counted.
			string output = PlayOnOrders("event DotNetEvent sender 2:2 Click a,b", "event DVControlRowChangedEvent dataTable:40 2 17",
				"event DVControlRowChangedEvent dataTable:40 2 -1", "SetTaskMode 40 E", "event DVControlColumnValueChangedEvent dataTable:40 1 5");
			StringAssert.IsMatch("core: ProcessDotNetEvent\\(1, 2, 2, \"Click\", (\\d+), \\[\\d+, \\d+\\]\\)\n", output);
			StringAssert.Contains(Act($"\"40\", 8, {(int)CommandType.DN_ROW_CHANGED}, 17, 2, False, True"), output);
			Assert.AreEqual(1, output.Split('\n').Count(l => l.StartsWith("core: AddAction(1, \"40\"")));
		}

		[Test]
		public void FormWindowAndToolbarActions()
		{
			// Action 7 is preset disabled, so only the enabled action 8 is queued. Key 13 is
			// preset as bound to an action, and so it queues a before-menu action. The form is
			// activated twice but raises context-switch events once. Paste is enabled on two
			// controls but reaches the core once. Closing the MDI frame queues Quit rather than a
			// form close.
			string output = RteRunner.PlayOnSampleTask("event SetModalEvent 2 True", "event CopyDataEvent 2 5", "set Enabled.7 false", "event ActionEvent 2 7",
				"event ActionEvent 2 8", "event NonParkableLastParkedCtrlEvent 2:2", "ActivateWindowFromWindowList true 1", "set Key.1 13",
				"event HandleKeyUpMessageEvent 2 13", "event CloseFormEvent 2", "event OnFormActivateEvent 2", "event OnFormActivateEvent 2",
				"event EnableCutCopyEvent 2:2 True", "event EnablePasteEvent 2:4 True", "event EnablePasteEvent 2:2 True",
				"OpenTask 1 '<xml><task id=\"41\" ctlIdx=\"0\" mainPrg=\"N\"><form name=\"Frame\" windowType=\"MDI_FRAME\"/></task></xml>' 1", "OpenForm 41 0 0", "event CloseFormEvent 41");
			StringAssert.Contains("core: SetModal(1, 2, True)\n", output);
			StringAssert.Contains("core: CopyData(1, 5)\n", output);
			StringAssert.Contains("core: IsEnabled(1, 7) -> False\n" + "user: ActionEvent(2, 8)\ncore: IsEnabled(1, 8) -> True\n" + Act("\"2\", -1, 8, 0, 0, 0, True, False, RBEUserKey, False"), output);
			StringAssert.Contains(Act($"\"2\", 2, {(int)CommandType.EXITCR}, 0, 0, False, True"), output);
			StringAssert.Contains("core: IsKeyAssociatedWithAction(1, 13) -> True\n" + Act($"\"2\", -1, {RTEventType.EvtBEFOREMENU}, 0, 0, True, False, False"), output);
			StringAssert.Contains(Act($"\"2\", -1, {RTEventType.EvtCLOSE}, 0, 0, True, False, False"), output);
			StringAssert.Contains(Act($"\"41\", -1, {(int)CommandType.Quit}, 0, 0, True, False"), output);
			Assert.AreEqual(1, output.Split('\n').Count(l => l.StartsWith("core: RaiseContextSwitchEvents(1, ")));
			StringAssert.Contains("core: EnableCutCopy(1, True)\n", output);
			Assert.AreEqual(1, output.Split('\n').Count(l => l.StartsWith("core: EnablePaste(")));
		}
	}
}
