/*
 * Records changes as a tree of command wrappers so they can be undone and redone as groups, and
 * wires this to Ctrl+Z, Ctrl+Y and two actions. A single static instance holds a current wrapper.
 * Each registration runs its command inside a new child wrapper that is made current, so
 * registrations made while that command runs nest under the child. If the run succeeds, the child
 * is pushed on the enclosing wrapper's undo stack, but only when something in it can be undone.
 * Undo and Redo move whole wrappers between the undo and redo stacks and replay their nested
 * entries in order. Pause swaps the provider for one that only runs commands; Reset restores it
 * and drops all history.
 */
using System;
using System.Windows.Forms;
using Framework.Variables;
using Framework.Images;
using System.Collections;
using NUnit.Framework;

namespace Framework.UI
{
	/// <summary>
	/// One instance serves as manager (undo, redo and their state) and as provider (registration);
	/// the static properties hand out that instance under each interface, except UndoProvider,
	/// which Pause can swap.
	/// </summary>
	public class UndoClass : UndoManager, UndoProvider, DisplayableVariable
	{
		public static void AddUndoSupportToForm(System.Windows.Forms.Form form)
		{
			_instance.InternalAddUndoSupportToForm(form);
		}

		void InternalAddUndoSupportToForm(System.Windows.Forms.Form form)
		{
			// KeyPreview makes the form see key presses before its child controls, so the
			// shortcuts reach this handler even while a child control has focus.
			form.KeyPreview = true;
			form.KeyDown += new KeyEventHandler(form_KeyDown);
		}

		void form_KeyDown(object sender, KeyEventArgs e)
		{
			// The CanUndo and CanRedo checks guard the Peek inside Undo and Redo, which throws on
			// an empty stack.
			if (e.KeyCode == Keys.Z && e.Control && CanUndo)
			{
				Undo();
			}
			if (e.KeyCode == Keys.Y && e.Control  && CanRedo)
			{
				Redo();
			}
			
		}

		private UndoClass()
		{
			// The actions are built before ResetMe, because ResetMe refreshes their enabled state
			// and labels.
			_undoAction = new ActionVariable("Undo",  new commandUndo(this), ImageLoader.LoadImage("Edit_Undo.bmp"));
			_undoAction.DisableUndoMechanizm();
			_redoAction = new ActionVariable("Redo" ,  new commandRedo(this), ImageLoader.LoadImage("Edit_Redo.bmp"));
			_redoAction.DisableUndoMechanizm();
			ResetMe();
		}
		
		/// <summary>
		/// _instance must stay declared before _provider: static initializers run in text order, so
		/// swapping them would leave _provider null.
		/// </summary>
		private static UndoClass _instance = new UndoClass();

		private static UndoProvider _provider = _instance;

		public static UndoProvider UndoProvider
		{
			get
			{
				return _provider;
			}
		}

		public static UndoManager UndoManager
		{
			get
			{
				return _instance;
			}
		}

		public static DisplayableVariable Displayable
		{
			get
			{
				return _instance;
			}
		}

		void ResetMe()
		{
			// This root wrapper has no command of its own; top-level registrations land on its
			// stacks, and replacing it discards all undo and redo history.
			SetCurrentCommand( new InnerCommandWrapper(this, null, "Application Undo") );
		}

		void SetCurrentCommand(InnerCommandWrapper c)
		{
			// Refreshing here makes the Undo and Redo actions follow whichever wrapper is current,
			// including a nested one while a command runs.
			_currentCommand = c;
			RefreshActions();
		}

		public static void Pause()
		{
			// Only callers going through UndoProvider are affected; UndoManager still returns the
			// instance, so Undo and Redo keep working on existing history.
			_provider = new dummyProvider();
		}

		public static void Reset()
		{
			_provider = _instance;
			_instance.ResetMe();
		}

		public void RefreshActions()
		{
			_currentCommand.RefreshActionStatus(_undoAction, _redoAction);
		}

		private ActionVariable _undoAction;
		private ActionVariable _redoAction;

		public void RegisterUndoableCommand(UndoableCommand c, string name)
		{
			// Undoable commands are major, so after a successful run their wrapper is always kept
			// on the undo stack, unless registrations are suspended, in which case the command is
			// not even run.
			_currentCommand.RegisterCommand( new undoableAdapterToInner(c), name );
		}

		public void RegisterCommandThatAllConsequncesWillBeUndoable(Command c, string name)
		{
			// A plain command has no undo of its own; its wrapper is kept only if undoable
			// registrations happened while it ran. Example: a command that sets a value twice
			// yields one entry, and a single Undo reverts both changes (Test7).
			_currentCommand.RegisterCommand( new UndoClass.CommandAdapterToInner(c), name );
		}

		public void Undo()
		{
			// Acts on the current wrapper, so when called from inside a running command it undoes
			// only that command's nested entries (Test6).
			_currentCommand.UndoLastCommand();
		}

		public void UndoAll()
		{
			_currentCommand.UndoAll();
		}

		public void Redo()
		{
			_currentCommand.RedoLastCommand();
		}


		public bool CanUndo
		{
			get
			{
				return _currentCommand.CanUndo;
			}
		}

		public bool CanRedo
		{
			get
			{
				return _currentCommand.CanRedo;
			}
		}

		InnerCommandWrapper _currentCommand;



		private class commandUndo : Command
		{
			UndoClass _parent;

			public commandUndo(UndoClass parent)
			{
				_parent = parent;
			}

			#region Command Members

			public void Run()
			{
				_parent.Undo();
			}

			#endregion
		}

		private class commandRedo : Command
		{
			UndoClass _parent;

			public commandRedo(UndoClass parent)
			{
				_parent = parent;
			}

			#region Command Members

			public void Run()
			{
				_parent.Redo();
			}

			#endregion
		}



		/// <summary>
		/// Used while paused: every command runs at once and leaves no history.
		/// </summary>
		private class dummyProvider : UndoProvider
		{
			#region UndoProvider Members

			public void RegisterUndoableCommand(UndoableCommand c, string name)
			{
				c.Run();
			}

			public void RegisterCommandThatAllConsequncesWillBeUndoable(Command c, string name)
			{
				c.Run();
			}

			#endregion


		}

		interface InnerCommand : UndoableCommand
		{
			void Redo();

			bool Major{get;}
		}

		private class InnerCommandWrapper 
		{
			InnerCommand _command;
			UndoClass _parent;
			string _name;

			/// <summary>
			/// Raised while this wrapper undoes or redoes, so registrations made by the replayed
			/// commands are dropped instead of being recorded as new history.
			/// </summary>
			bool _suspendNewRegistrations = false;

			public override string ToString()
			{
				return _name;
			}

			/// <summary>
			/// _undo holds done entries with the latest on top; _redo holds undone entries with the
			/// most recently undone on top.
			/// </summary>
			Stack _undo = new Stack();
			Stack _redo = new Stack();

			public InnerCommandWrapper(UndoClass parent, InnerCommand c, string name)
			{
				_parent = parent;
				_command = c;
				_name = name;
			}

			public string Name{get{return _name;}}

			public void RegisterCommand(InnerCommand c, string name)
			{
				// While suspended, a registration is neither recorded nor run.
				if(_suspendNewRegistrations)
					return;

				// reset pull
				_redo.Clear();

				// The child becomes current during its run, so registrations made by its command
				// go onto the child's stacks rather than onto this wrapper's.
				InnerCommandWrapper wrapper = new InnerCommandWrapper(_parent, c, name);
				InnerCommandWrapper prevCommand = _parent._currentCommand;
			
				_parent.SetCurrentCommand(wrapper);

				// On failure, the nested entries and the command's own Undo are rolled back and
				// rollback errors are swallowed; the original exception still propagates, because
				// the try has no catch.
				bool doSucsceeded = false;

				try
				{
					wrapper.Do();
					doSucsceeded = true;
				}
				finally
				{
					if (!doSucsceeded)
					{
						try
						{
							wrapper.UndoEntireCommand();
						}
						catch
						{
						}
						// Current is restored only if it is still this child, so a change made
						// during the run, such as Reset, is left in place.
						if(_parent._currentCommand == wrapper)
							_parent.SetCurrentCommand(prevCommand);
					}
					else
					{	
						// Entries with nothing undoable are dropped. Example: a plain command that
						// changes nothing is not pushed, so the next Undo reverts the change made
						// before it (Test5).
						if(wrapper.Major)
							this._undo.Push(wrapper);
						if(_parent._currentCommand == wrapper)
							_parent.SetCurrentCommand(prevCommand);
					}
				}
			}


			/// <summary>
			/// True if the wrapper's own command is major or any entry still on its undo stack is;
			/// entries moved to redo by an Undo inside the command do not count.
			/// </summary>
			bool Major
			{
				get
				{
					
					if(_command.Major)
						return true;

					foreach(InnerCommandWrapper wrapper in _undo)
					{
						if(wrapper.Major)
							return true;
					}

					return false;
				}
			}

			public void Do()
			{
				_command.Run();
			}

			/// <summary>
			/// Callers must check CanUndo first, because Peek on an empty Stack throws
			/// InvalidOperationException.
			/// </summary>
			public void UndoLastCommand()
			{
				// Peek rather than Pop, so an entry whose undo throws stays on the undo stack and
				// can be retried; it moves to redo only after success.
				InnerCommandWrapper wrapper = _undo.Peek() as InnerCommandWrapper;
				_suspendNewRegistrations = true;
				try
				{
					wrapper.UndoEntireCommand();
				}
				finally
				{
					_suspendNewRegistrations = false;
				}
				_undo.Pop();
				_redo.Push(wrapper);
				_parent.RefreshActions();
			}

			public void RedoLastCommand()
			{
				InnerCommandWrapper wrapper = _redo.Peek() as InnerCommandWrapper;
				_suspendNewRegistrations = true;
				try
				{
					wrapper.RedoEntireCommand();
				}
				finally
				{
					_suspendNewRegistrations = false;
				}
				_redo.Pop();
				_undo.Push(wrapper);
				_parent.RefreshActions();
			}

			void RedoEntireCommand()
			{
				// The own command is redone first, then the nested entries. Undoing pushed the
				// earliest one last onto redo, so they replay in their original order. Example:
				// nested a2 then a3 undo as a3, a2 and redo as a2, a3.
				_command.Redo();
				while(CanRedo)
				{
					RedoLastCommand();// since flag _suspendNewRegistrations is already up no new commands will be registerd
				}

			}

			public void UndoEntireCommand()
			{
				// This mirrors redo: nested entries are undone newest first, then the own command,
				// whose Undo does nothing for a plain command.
				while(CanUndo)
				{
					UndoLastCommand(); // since flag _suspendNewRegistrations is already up no new commands will be registerd
				}
				_command.Undo();
			}

			public bool CanUndo
			{
				get
				{
					return _undo.Count > 0;
				}
			}

			public bool CanRedo
			{
				get
				{
					return _redo.Count > 0;
				}
			}

			public void RefreshActionStatus(ActionVariable actionUndo, ActionVariable actionRedo)
			{
				if (CanUndo)
				{
					actionUndo.Enabled = true;
					// The label names the top entry, the one the next Undo will revert.
					actionUndo.SetLabel("Undo {0}", (_undo.Peek() as InnerCommandWrapper).Name);
				}
				else 
				{
					actionUndo.Enabled = false;
					actionUndo.Label = "Undo";
				}
				if (CanRedo)
				{
					actionRedo.Enabled = true;
					actionRedo.SetLabel("Redo {0}",(_redo.Peek() as InnerCommandWrapper).Name); 
				}
				else 
				{
					actionRedo.Enabled = false;
					actionRedo.Label = "Redo";
				}

			}

			/// <summary>
			/// Stops at, and propagates, the first Undo that throws.
			/// </summary>
			internal void UndoAll()
			{
				while(CanUndo)
				{
					UndoLastCommand();
				}
			}
		}




		// adapters to interntal command
		private class undoableAdapterToInner : InnerCommand
		{
			UndoableCommand _c;

			public bool Major
			{
				get
				{
					return true;
				}
			}

			public undoableAdapterToInner(UndoableCommand c)
			{
				_c = c;
			}


			#region InnerCommand Members

			/// <summary>
			/// Redo just calls Run again on the wrapped command.
			/// </summary>
			public void Redo()
			{
				_c.Run();
			}

			public void Undo()
			{
				_c.Undo();
			}

			#endregion

			#region Command Members

			public void Run()
			{
				_c.Run();
			}

			#endregion
		}

		/// <summary>
		/// Undo and Redo are empty: a plain command's effects are reverted and replayed only
		/// through the entries its run registered, never by running it again.
		/// </summary>
		private class CommandAdapterToInner : InnerCommand
		{
			Command _c;

			public bool Major
			{
				get
				{
					return false;
				}
			}

			public CommandAdapterToInner(Command c)
			{
				_c = c;
			}


			#region InnerCommand Members

			public void Redo()
			{
			}

			public void Undo()
			{
			}

			#endregion

			#region Command Members

			public void Run()
			{
				_c.Run();
			}

			#endregion
		}

		#region DisplayableVariable Members

		/// <summary>
		/// Puts the undo and redo actions into a UI like any other displayable variable.
		/// </summary>
		public void Display(ControlFactory ui)
		{
			_undoAction.Display(ui);
			_redoAction.Display(ui);
		}

		#endregion
	}

	

	#region UnitTest
	/// <summary>
	/// UndoManager is the shared singleton, and SetUp calls Reset, so each test starts with empty
	/// history.
	/// </summary>
	[TestFixture]
	public class TestBasicUnDo
	{
		StringVar _a;
		StringVar _b;
		
		UndoManager _undo = UndoClass.UndoManager; 

	
		[SetUp]
		public void SetUp()
		{
			UndoClass.Reset();
			_a = new StringVar("A","");
			_b = new StringVar("B","");
		}

		[Test]
		public void  Test1()
		{
			Assert.IsFalse(_undo.CanUndo, "can UNDO");
			Assert.IsFalse(_undo.CanRedo, "Can REDO");
				
			_a.Val = "1";

			Assert.IsTrue(_undo.CanUndo, "can UNDO");
			Assert.IsFalse(_undo.CanRedo, "Can REDO");
			Assert.AreEqual("1", _a.Val);

			_a.Val = "2";

			Assert.IsTrue(_undo.CanUndo, "can UNDO");
			Assert.IsFalse(_undo.CanRedo, "Can REDO");
			Assert.AreEqual("2", _a.Val);

			_undo.Undo();

			Assert.IsTrue(_undo.CanUndo, "can UNDO");
			Assert.IsTrue(_undo.CanRedo, "Can REDO");
			Assert.AreEqual("1", _a.Val);

			_undo.Undo();

			Assert.IsFalse(_undo.CanUndo, "can UNDO");
			Assert.IsTrue(_undo.CanRedo, "Can REDO");
			Assert.AreEqual("", _a.Val);

			_undo.Redo();

			Assert.IsTrue(_undo.CanUndo, "can UNDO");
			Assert.IsTrue(_undo.CanRedo, "Can REDO");
			Assert.AreEqual("1", _a.Val);

			_undo.Redo();

			Assert.IsTrue(_undo.CanUndo, "can UNDO");
			Assert.IsFalse(_undo.CanRedo, "Can REDO");
			Assert.AreEqual("2", _a.Val);
		}

		[Test]
		public void Test2()
		{
			_a.Val = "a1";
			_b.Val = "b1";

			_a.Val = "a2";
			_b.Val = "b2";

			Assert.AreEqual("a2", _a.Val);
			Assert.AreEqual("b2", _b.Val);

			// Undo reverts one assignment at a time in reverse order, across both variables.
			_undo.Undo();
			Assert.AreEqual("a2", _a.Val);
			Assert.AreEqual("b1", _b.Val);

			_undo.Undo();
			Assert.AreEqual("a1", _a.Val);
			Assert.AreEqual("b1", _b.Val);

			_undo.Undo();
			Assert.AreEqual("a1", _a.Val);
			Assert.AreEqual("", _b.Val);

			_undo.Undo();
			Assert.AreEqual("", _a.Val);
			Assert.AreEqual("", _b.Val);
		}

		[Test]
		public void Test3()
		{
			_a.AddChangeListener(new TestObserverUpdate(this));

			_a.Val = "a1";
			_a.Val = "a2";

			Assert.AreEqual("a2", _a.Val);
			Assert.AreEqual("a2", _b.Val);

			_undo.Undo();
			Assert.AreEqual("a1", _a.Val);
			Assert.AreEqual("a1", _b.Val);
			_undo.Redo();
			Assert.AreEqual("a2", _a.Val);
			Assert.AreEqual("a2", _b.Val);

			_b.Val = "b1";
			Assert.AreEqual("a2", _a.Val);
			Assert.AreEqual("b1", _b.Val);

			_a.Val = "a3";
			Assert.AreEqual("a3", _a.Val);
			Assert.AreEqual("a3", _b.Val);

			_undo.Undo();
			Assert.AreEqual("a2", _a.Val);
			Assert.AreEqual("b1", _b.Val);

			_undo.Undo();
			Assert.AreEqual("a2", _a.Val);
			Assert.AreEqual("a2", _b.Val);

			Assert.IsTrue(_undo.CanUndo, "can UNDO");
			Assert.IsTrue(_undo.CanRedo, "Can REDO");
		
			// A new change after undos clears the redo history.
			_b.Val = "b1";
			
			Assert.IsTrue(_undo.CanUndo, "can UNDO");
			Assert.IsFalse( _undo.CanRedo, "Can REDO" );
		}
		
		private class TestObserverUpdate : VariableChangeListener
		{
			TestBasicUnDo _parent;
			

			public TestObserverUpdate( TestBasicUnDo parent )
			{
				_parent = parent;
			}

			#region VariableChangeListener Members

			public void ValueChanged()
			{
				_parent._b.Val = _parent._a.Val;
			}

			#endregion
		}


		[Test]
		public void Test4()
		{
			ActionVariable _action = new ActionVariable("Action", new ActionCommand(this));
			_a.Val = "a1";
			_b.Val = "b1";

			Assert.AreEqual("a1", _a.Val);
			Assert.AreEqual("b1", _b.Val);


			_action.InvokeCommand();

			Assert.AreEqual("test Command", _a.Val);
			Assert.AreEqual("test Command b", _b.Val);

			// As asserted, one Undo reverts both assignments made by the action.
			_undo.Undo();

			Assert.AreEqual("a1", _a.Val);
			Assert.AreEqual("b1", _b.Val);

			_undo.Redo();

			Assert.AreEqual("test Command", _a.Val);
			Assert.AreEqual("test Command b", _b.Val);

			_undo.Undo();

			Assert.AreEqual("a1", _a.Val);
			Assert.AreEqual("b1", _b.Val);

			_undo.Undo();

			Assert.AreEqual("a1", _a.Val);
			Assert.AreEqual("", _b.Val);

			_undo.Undo();

			Assert.AreEqual("", _a.Val);
			Assert.AreEqual("", _b.Val);
		}

		private class ActionCommand : Command
		{
			TestBasicUnDo _parent;

			public ActionCommand(TestBasicUnDo parent)
			{
				_parent = parent;			
			}
			#region Command Members

			public void Run()
			{
				_parent._a.Val = "test Command";
				_parent._b.Val = "test Command b";
			}

			#endregion
		}


		[Test]
		public void Test5()
		{
			ActionVariable _action = new ActionVariable("Action", new stamCommand());

			_a.Val = "a1";
			
			_action.InvokeCommand();
			_undo.Undo();

			Assert.AreEqual("", _a.Val);
			
		}

		private class stamCommand: Command
		{
			#region Command Members

			public void Run()
			{
				// do nothing									   
			}

			#endregion
		}

		
		[Test]
		public void Test6()
		{
			ActionVariable _action = new ActionVariable("Action", new stamUndoesCommand(this));

			_a.Val = "a1";
			
			_action.InvokeCommand();

			_undo.Undo();
			Assert.AreEqual("", _a.Val);			
		}
		
		

		private class stamUndoesCommand: Command
		{
			TestBasicUnDo _parent;

			public stamUndoesCommand(TestBasicUnDo parent)
			{
				_parent = parent;
			}


			#region Command Members

			/// <summary>
			/// Undo is called while this command's wrapper is current, so it reverts only a2. The
			/// wrapper is then left with nothing on its undo stack and is not kept, and the test's
			/// next Undo reverts a1.
			/// </summary>
			public void Run()
			{
				_parent._a.Val = "a2";
				_parent._undo.Undo();

				Assert.AreEqual("a1", _parent._a.Val);
			}

			#endregion
		}

		[Test]
		public void Test7()
		{
			ActionVariable _action = new ActionVariable("Action", new test7CMDCommand(this));

			_a.Val = "a1";

			_action.InvokeCommand();
			Assert.AreEqual( "a3", _a.Val);

			_undo.Undo();

			Assert.AreEqual( "a1", _a.Val);

			_undo.Redo();

			Assert.AreEqual( "a3", _a.Val);
		}

		private class test7CMDCommand : Command
		{
			TestBasicUnDo _parent;

			public test7CMDCommand(TestBasicUnDo parent)
			{
				_parent = parent;
			}

			#region Command Members

			public void Run()
			{
				_parent.SetATwice();
			}

			#endregion
		}
		void SetATwice()
		{
			_a.Val = "a2";
			_a.Val = "a3";
		}

		/// <summary>
		/// An Undo or Redo that throws keeps its entry and leaves later commands recorded.
		/// </summary>
		[Test]
		public void UndoAndRedoThatThrowKeepTheEntryAndLaterCommands()
		{
			FailingOnceCommand failing = new FailingOnceCommand();
			UndoClass.UndoProvider.RegisterUndoableCommand(failing, "Failing");

			// The first Run does not throw, so the command is recorded. Its Undo throws once and
			// the entry stays, and the second Undo reaches it after a1 has been undone.
			Assert.Throws<InvalidOperationException>(() => _undo.Undo());
			_a.Val = "a1";
			Assert.AreEqual("a1", _a.Val);
			_undo.Undo();
			Assert.AreEqual("", _a.Val);
			_undo.Undo();
			Assert.IsFalse(_undo.CanUndo, "can UNDO");

			failing.Fail = true;
			// With Fail set, the rerun throws and the entry stays on redo; the next Redo succeeds
			// and the one after restores a1.
			Assert.Throws<InvalidOperationException>(() => _undo.Redo());
			_undo.Redo();
			_undo.Redo();
			Assert.AreEqual("a1", _a.Val);
			_b.Val = "b1";
			Assert.AreEqual("b1", _b.Val);
		}

		private class FailingOnceCommand : UndoableCommand
		{
			public bool Fail = true;

			public void Run()
			{
				// _runs++ > 0 is false on the first call (0 > 0), so the initial registration
				// succeeds and only a rerun can throw.
				if (Fail && _runs++ > 0)
				{
					Fail = false;
					throw new InvalidOperationException("Redo failed");
				}
			}

			public void Undo()
			{
				if (Fail)
				{
					Fail = false;
					throw new InvalidOperationException("Undo failed");
				}
			}

			int _runs;
		}

		
	}
	#endregion
}
