/*
 * Plays scripts on the sample task and checks the trace for start-up, contexts, task and form
 * lifetime, focus and masks, choice controls, dialogs, menus and the status bar. Lines starting
 * "set" give the core a value to answer with, "answer" presets the reply to the next dialog, and
 * "event" raises a user event. Regex counts are used where a line must appear exactly once.
 */
using System.Text.RegularExpressions;
using NUnit.Framework;

namespace RteTests
{
	/// <summary>Start-up, contexts, tasks and forms, focus, dialogs, menus, status bar.</summary>
	[TestFixture]
	public class TestFormsAndDialogs
	{
		/// <summary>
		/// Task 10 with a masked phone field and a color combo, used by two tests. Core field ids
		/// are one-based (Field.1.10.1 is Phone), and control ids are one-based too (1 edtPhone, 2
		/// cboColor).
		/// </summary>
		const string Contact = "OpenTask 1 '<xml><task id=\"10\" ctlIdx=\"0\" mainPrg=\"N\" interactive=\"N\"><field name=\"Phone\" type=\"A\" size=\"10\"/><field name=\"Color\" type=\"A\" size=\"1\"/><form name=\"Contact\"><control type=\"TEXT\" name=\"edtPhone\" field=\"0\" mask=\"(###) ####\"/><control type=\"COMBO_BOX\" name=\"cboColor\" field=\"1\"/></form></task></xml>' 2";

		[Test]
		public void StartUpFillsTablesResetsAndAsksTheCore()
		{
			// Two font entries give "TABLE fonts 2". After Language is set to H, the logon RTL
			// event answers True. After the runtime reset, the window list reports 0 entries.
			string output = RteRunner.PlayOnSampleTask(
				"FillFontsTable '<fonts><font name=\"Arial\"/><font name=\"Courier\"/></fonts>'",
				"set Language H", "event OnIsLogonRTLEvent",
				"event OnNCActivateEvent 2", "OnRuntimeReset", "GetWindowListCount");
			StringAssert.Contains("gui: TABLE fonts 2\n", output);
			StringAssert.Contains("core: GetLanguage() -> H\nuser: OnIsLogonRTLEvent -> True\n", output);
			StringAssert.Contains("rte: GetWindowListCount() -> 0\n", output);
		}

		[Test]
		public void ParallelContextGetsItsFrameAndIsKilled()
		{
			// Context 2's main program (task 11) gets control map entries under Main. After
			// context 2 is killed, focusing it returns False, and focusing context 1 puts focus
			// back on Customer.
			string output = RteRunner.PlayOnSampleTask(
				"SetFocus 2 2 0 0", "OnContextCreation 2 false", "SetCurrentContextID 2",
				"OpenTask 2 '<xml><task id=\"11\" ctlIdx=\"0\" mainPrg=\"Y\"><form name=\"Parallel\" windowType=\"SDI\"/></task></xml>' 0",
				"InitMainProgramFormForParallelContext 11", "SetCurrentContextID 1", "OnContextKill 2 false",
				"ContextSetFocus 2", "ContextSetFocus 1");
			StringAssert.Contains("gui: CREATE_CONTROL_MAP_ENTRIES Parallel 0 Main\n", output);
			StringAssert.Contains("rte: ContextSetFocus(2) -> False\n", output);
			StringAssert.Contains("gui: SET_FOCUS_ON_FORM Customer True\n", output);
		}

		[Test]
		public void TaskOpensModalAndItsOrphanFormIsTakenOver()
		{
			// Opening Contact makes the core check field 2 for null and sets modal mode, which
			// brings the open forms to 3 (Main, Customer, Contact). Task 99 only produces a
			// warning. After task 10 closes with true, task 12 takes over its form, and CloseForm
			// 12 closes Contact.
			string output = RteRunner.PlayOnSampleTask(
				Contact, "OpenForm 10 0 0", "GetOpenFormsCount", "IsClosing 99", "CloseTask 10 true 2",
				"OpenTask 1 '<xml><task id=\"12\" ctlIdx=\"0\" mainPrg=\"N\"><form name=\"Other\"/></task></xml>' 2",
				"ActivateOrphanForm 12 10", "CloseForm 12", "CloseTask 12 false 2");
			StringAssert.Contains("core: IsFieldNull(1, 2, 2) -> True\n", output);
			StringAssert.Contains("gui: SET_MODAL 1 True\n", output);
			StringAssert.Contains("rte: GetOpenFormsCount() -> 3\n", output);
			StringAssert.Contains("core: WriteWarningToLog(1, \"Task 99 wasn't found.\")", output);
			StringAssert.Contains("rte: ActivateOrphanForm(12, 10)\ngui: SHOW_WINDOW Contact\n", output);
			StringAssert.Contains("rte: CloseForm(12)\ngui: CLOSE_FORM Contact\n", output);
			StringAssert.Contains("rte: CloseTask(10, True, 2)\ngui: SET_MODAL 1 False\n", output);
		}

		[Test]
		public void UnknownTagInTaskXmlIsLoggedAndSkipped()
		{
			string output = RteRunner.PlayOnSampleTask(
				"OpenTask 1 '<xml><header version=\"2\"/><task id=\"15\" ctlIdx=\"0\" mainPrg=\"N\"><form name=\"Headed\"/></task></xml>' 2", "OpenForm 15 0 0");
			// The unknown header tag is logged exactly once, and the task that follows it still
			// builds its form.
			Assert.AreEqual(1, Regex.Matches(output, "Tag header was not processed").Count);
			StringAssert.Contains("gui: FORM_CREATE Headed\n", output);
		}

		[Test]
		public void PartiallyLoadedTaskIsReadFromTheCoreOnceWhenItsFormOpens()
		{
			// Set Task.14 supplies the task XML the core serializes. The test requires
			// SerializeTask to be called exactly once even though the task is opened and then its
			// form is opened. Field 1 value 7 then shows in both edtQty and the data table column.
			string output = RteRunner.PlayOnSampleTask(
				"set Task.14 '<xml><task id=\"14\" ctlIdx=\"0\" mainPrg=\"N\"><field name=\"Qty\" type=\"N\" size=\"3\"/><form name=\"Loaded\"><control type=\"TEXT\" name=\"edtQty\" field=\"0\"/><control type=\"DOTNET\" name=\"dgQty\" dataTable=\"Y\"/></form></task></xml>'",
				"set Field.1.14.1 7", "OpenPartiallyLoadedTask 1 14 2", "OpenForm 14 0 0", "InsertRowInDataViewControl 14", "ComputeAndRefreshDataViewColumnValue 14 0");
			Assert.AreEqual(1, Regex.Matches(output, "core: SerializeTask\\(1, 14\\)").Count);
			StringAssert.Contains("gui: SET_VALUE edtQty 0 7\n", output);
			StringAssert.Contains("gui: DV_VALUE dgQty 0 0 7\n", output);
		}

		[Test]
		public void FocusPutsCaretPastMaskAndEditWritesField()
		{
			// Position 8 in the mask "(###) ####" is a # slot, so "x" is rejected with \0. The
			// mask action with 3 extends "(555) 12" to "(555) 123" and sends it to the core. Field
			// 2 holds G, which is index 1 in R|G|B, so the combo reports choice "1".
			string output = RteRunner.PlayOnSampleTask(
				"set Field.1.10.1 '(555) 12'", "set Field.1.10.2 G", Contact, "OpenForm 10 0 0", "DataViewWasRetrieved 10",
				"SetFocus 10 1 0 4", "IsCaretAtEndOfTexBox 10 1", "ValidateCharacter 10 x 8", "ProcessMaskEditorAction 10 1 0 3",
				"PushDcValues 10 1 A 0 'Red|Green|Blue' 'R|G|B' '000'", "SetDCValIdOnControl 10 2 1 true", "GetCurrentChoiceIndex 10 2");
			StringAssert.Contains("gui: SELECT_TEXT edtPhone 0 7 7\n", output);
			StringAssert.Contains("rte: IsCaretAtEndOfTexBox(10, 1) -> False\n", output);
			StringAssert.Contains("rte: ValidateCharacter(10, x, 8) -> \\0\n", output);
			StringAssert.Contains("core: UpdateFieldValueAndStartRecompute(1, 10, 1, \"(555) 123\", False)\n", output);
			StringAssert.Contains("rte: GetCurrentChoiceIndex(10, 2) -> \"1\"\n", output);
		}

		[Test]
		public void MessageBoxReturnsButtonAndLogonChecksPassword()
		{
			// Each "answer" line presets the reply to the next dialog: Yes gives 6 and focus
			// returns to Customer. The box for unknown task 99 still shows and returns 1. With an
			// empty preset password for admin the logon check passes. An unknown OS command
			// returns -1. The file dialog returns the preset path.
			string output = RteRunner.PlayOnSampleTask(
				"answer Yes", "ShowMessageBox 2 'Customer' 'Save?' 4", "answer OK", "ShowMessageBox 99 'Note' 'No task' 0",
				"set Password.admin ''", "answer OK", "ShowAuthenticationDialog admin Sales", "InvokeOS nosuchcmd true 0 null",
				"answer OK /tmp/customers.dat", "GetFileOpenDialog 'Open' /tmp '' '' false false");
			StringAssert.Contains("\"Save?\", 4) -> 6\n", output);
			// The optional group allows one extra rte line between the answer and the focus
			// return.
			StringAssert.IsMatch("answers Yes to \"Customer\"\n(rte: .* -> 6\n)?gui: SET_FOCUS_ON_FORM Customer\n", output);
			StringAssert.Contains("rte: ShowMessageBox(99, \"Note\", \"No task\", 0) -> 1\nrte: ShowAuth", output);
			StringAssert.Contains("rte: ShowAuthenticationDialog(\"admin\", \"Sales\") -> True\n", output);
			StringAssert.IsMatch("rte: InvokeOS\\(\"nosuchcmd\", True, 0, \".+\"\\) -> -1\n", output);
			StringAssert.Contains("False, False) -> \"/tmp/customers.dat\"\n", output);
		}

		[Test]
		public void MenusByNameAndKeyboardAndWindowList()
		{
			// Save is an internal-event entry and Report a program entry, each with its own key.
			// Disabling Save by name returns True. Key 83 reports True. Key 82 starts program 3 in
			// the core and then reports False. Tools is menu index 2.
			string output = RteRunner.PlayOnSampleTask(
				"ReloadMenus 1 0 '<menus><menu name=\"Main\"><entry name=\"Save\" type=\"INTEVT\" event=\"5\" key=\"83\" mod=\"CTRL\"/><entry name=\"Report\" type=\"FLOW\" idx=\"3\" key=\"82\" mod=\"CTRL\"/></menu><menu name=\"Tools\"/></menus>'",
				"EvalMenuEnableByName 2 Save false", "ExecuteMenuForKeyboard 2 83 1", "ExecuteMenuForKeyboard 2 82 1", "EvalGetMenuIdx 1 0 Tools false",
				"event OnNCActivateEvent 2", "event OnNCActivateEvent 1", "GetWindowListCount", "ActivateWindowFromWindowList true 0");
			StringAssert.Contains("rte: EvalMenuEnableByName(2, \"Save\", False) -> True\n", output);
			StringAssert.Contains("rte: ExecuteMenuForKeyboard(2, 83, 1) -> True\n", output);
			StringAssert.Contains("core: HandleProgramMenuSelection(1, 3, 0, 0, null, 0, \\0, True)\nrte: ExecuteMenuForKeyboard(2, 82, 1) -> False\n", output);
			StringAssert.Contains("rte: EvalGetMenuIdx(1, 0, \"Tools\", False) -> 2\n", output);
			// Two activated forms make two window-list entries, and activating entry 0 shows
			// Customer.
			StringAssert.Contains("rte: GetWindowListCount() -> 2\nrte: ActivateWindowFromWindowList(True, 0)\ngui: SHOW_WINDOW Customer\n", output);
		}

		[Test]
		public void MenuPathOfTheMainContextIsKeptWhenAParallelContextStarts()
		{
			// The program menu selection is made in context 1 before context 2 is created, and
			// context 1's menu path still reads "Report" afterwards.
			string output = RteRunner.PlayOnSampleTask(
				"ReloadMenus 1 0 '<menus><menu name=\"Main\"><entry name=\"Report\" type=\"FLOW\" idx=\"3\"/></menu></menus>'",
				"event MenuProgramSelectionEvent 1 'Idx=3;Uid=1;ParentMenu=CtlIdx=0' 2 False", "OnContextCreation 2 false", "EvalGetMenuPath 1 0 2");
			StringAssert.Contains("rte: EvalGetMenuPath(1, 0, 2) -> \"Report\"\n", output);
		}

		[Test]
		public void StatusBarFallsBackToMainProgramAndDisabledStateIsNotWritten()
		{
			// Task 2's text goes to Customer. Task 99 isn't found, so its text falls back to the
			// Main form. The second save comes after DisableFormsUserState, which leaves exactly
			// one write.
			string output = RteRunner.PlayOnSampleTask(
				"UpdateStatusBar 1 2 0 Ready false", "UpdateStatusBar 1 99 0 Idle false",
				"LoadFormsUserState", "SaveFormsUserState", "DisableFormsUserState", "SaveFormsUserState");
			StringAssert.Contains("gui: SET_TEXT Customer 0 Ready\n", output);
			StringAssert.Contains("gui: SET_TEXT Main 0 Idle\n", output);
			Assert.AreEqual(1, Regex.Matches(output, "gui: FORMS_USER_STATE_WRITE FormsUserStateOL\n").Count);
		}
	}
}
