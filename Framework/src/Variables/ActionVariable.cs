/*
 * Wraps a command as a variable that the UI shows as an action control, so it shares label, image,
 * visibility and enabled state with other variables. The command is wrapped so that any exception
 * it throws is shown to the user through Msg.ShowError instead of propagating. When the bound
 * control requests the action, the variable first checks that it is enabled and visible. It then
 * either registers the command with the undo provider under its label or, when undo has been
 * disabled, runs it directly. Static factories build common actions with fixed labels and images,
 * plus actions that open a dialog for a displayable item or a set of variables.
 */
using System;

using Framework.Storage;
using Framework.Variables;
using Framework.UI;
using Framework.Serialization;
using Framework.UI.WindowsForms;

using System.Runtime.Serialization;
using Framework.Images;

namespace Framework.Variables
{
   public class ActionVariable : VariableBase
   {
      /// <summary>
      /// Passed to the UI in Display; it reports control creation and action requests back to this
      /// variable.
      /// </summary>
      ActionControlListener _listener;
      private Command _command;
      private bool _useUndoMechanizm = true;
      public ActionVariable(string label, Command command) : base(label)
      {
         _listener = new myListener(this);
         // Exceptions from the given command are caught in the wrapper, so callers of Run never
         // see them.
         _command = new CommandWithExceptionHandaling(command);

      }
      public ActionVariable(string label, Command command, System.Drawing.Image i) : base(label)
      {
         _listener = new myListener(this);
         _command = new CommandWithExceptionHandaling(command);
         SetImage(i);
      }

      /// <summary>
      /// Strict form used by the control listener: a disabled or hidden action throws instead of
      /// running.
      /// </summary>
      public void InvokeCommand()
      {
         if (!Enabled)
         {
            throw new Exception("Can't excecute {0} it's dislabled", Label);
         }
         if (!Visible)
         {
            throw new Exception("Can't excecute {0} it's not visible", Label);
         }
         DoInvokation();
      }
      /// <summary>
      /// Lenient form for callers that should simply skip an action that is currently unavailable.
      /// </summary>
      public void InvokeIfYouCan()
      {
         if (!Enabled || !Visible)
         {
            return;
         }
         DoInvokation();
      }
      private void DoInvokation()
      {
         // Undo is on by default. Only DisableUndoMechanizm turns it off, and the factories do so
         // for Print, Preview, Save and Save As.
         if (_useUndoMechanizm)
         {
            RegisterCommandInvokcation(_command);
         }
         else
         {
            _command.Run();
         }
      }

      private class CommandWithExceptionHandaling : Command
      {
         private Command _com;
         public CommandWithExceptionHandaling(Command c)
         {
            _com = c;
         }
         #region Command Members

         public void Run()
         {
            try
            {
               _com.Run();
            }
            catch (System.Exception e)
            {
               // Swallows the exception after showing it, so from the caller's view the action
               // completes normally.
               Msg.ShowError(e);
            }
         }

         #endregion
      }
      public void DisableUndoMechanizm()
      {
         _useUndoMechanizm = false;
      }
      #region Serialization memebers
      public override void Serialize(System.Runtime.Serialization.SerializationInfo info, string name)
      {
      }

      public override void DeSerialize(System.Runtime.Serialization.SerializationInfo info, string name)
      {
      }
      #endregion
      #region DataStorage Memebers
      public override void SaveTo(Saver saver, string name)
      {
         // nothing in the variable itself is need to be saved.
      }
      public override void LoadFrom(Loader loader, string name)
      {
         // nothing in the variable itself is need to be saved.
      }
      #endregion
      #region DisplayableVariable Memebers

      public override void Display(ControlFactory ui)
      {
         // The UI reports the created control back through the listener's AddControl, which binds
         // it to this variable's shared control state.
         ui.AddActionControl(_listener);
      }
      #endregion
      #region VariableBase members.
      /// <summary>
      /// An action carries no value, so there is nothing to push to its controls.
      /// </summary>
      protected override void RefreshValueToUI()
      {
      } 
      #endregion

      public static ActionVariable CreateOpenAction(Command listener)
      {
         ActionVariable res = new ActionVariable("Open", listener);
         res.SetImage(ImageLoader.LoadImage("Open.bmp"));
         return res;         
      }

      public static ActionVariable CreateNewAction(Command listener)
      {
         ActionVariable res = new ActionVariable("New", listener);
         res.SetImage(ImageLoader.LoadImage("New.bmp"));
         return res;      
      }
      public static ActionVariable CreatePrintAction(Command listener)
      {
         ActionVariable res = new ActionVariable("Print", listener);
         res.SetImage(ImageLoader.LoadImage("Print.bmp"));
         res.DisableUndoMechanizm();
         return res;      
      }
      public static ActionVariable CreatePrintPreviewAction(Command listener)
      {
         ActionVariable res = new ActionVariable("Preview", listener);
         res.SetImage(ImageLoader.LoadImage("PrintPreview.bmp"));
         res.DisableUndoMechanizm();
         return res;      
      }

      public static ActionVariable CreateDeleteAction(Command listener)
      {
         ActionVariable res = new ActionVariable("Delete", listener);
         res.SetImage(ImageLoader.LoadImage("delete.bmp"));
         return res;      
      }

      public static ActionVariable CreateSaveAction(Command listener)
      {
         ActionVariable res = new ActionVariable("Save", listener);
         res.SetImage(ImageLoader.LoadImage("Save.bmp"));
         res.DisableUndoMechanizm();

         return res;      
      }
      public static ActionVariable CreateSaveAsAction(Command listener)
      {
         // Unlike the other file actions, Save As gets no image.
         ActionVariable res = new ActionVariable("Save As", listener);
         res.DisableUndoMechanizm();

         return res;      
      }

      public static ActionVariable CreateEditAction(Command listener)
      {
         return CreateEditAction(listener,"Edit");
      }
      public static ActionVariable CreateEditAction(CommandDelegate listener)
      {
         // Adapts the delegate into a Command and gives it the default Edit label.
         return CreateEditAction(CommandClass.BridgeForDelegate(listener),"Edit");
      }
      public static ActionVariable CreateEditAction(Command listener, string text)
      {
         ActionVariable res = new ActionVariable(text, listener);
         res.SetImage(ImageLoader.LoadImage("EditInformation.bmp"));
         return res;      
      }

      public static ActionVariable CreateDisplayableAction(string  label, Displayable d)
      {
         // The command needs the variable's Label when it runs, but the variable needs the command
         // in order to be built. The two are therefore linked after construction with SetParent,
         // and Run depends on that link.
         displayableCommand c = new displayableCommand(d);
         ActionVariable res = new ActionVariable(label, c);
         c.SetParent(res);
         return res;
      }
      public static ActionVariable CreateVariableDisplayAction(string  label, params DisplayableVariable[] d)
      {
         displayableVariableCommand c = new displayableVariableCommand(d);
         ActionVariable res = new ActionVariable(label, c);
         c.SetParent(res);
         return res;
      }
      
      private class displayableCommand : Command
      {
         private Framework.UI.Displayable _displayable;
         private ActionVariable _parent;
         public displayableCommand(Displayable displayable)
         {
            _displayable = displayable;
         }

         public void SetParent(ActionVariable parent)
         {
            _parent = parent;
         }

         #region Command Members

         public void Run()
         {
            // Reads the label at run time, so a label changed after creation is the one the dialog
            // uses.
            Framework.UI.DialogOkCancelForm f = Forms.GetOkCancelForm(_parent.Label  );
            
            _displayable.Display(f);
            f.ShowDialog();
         }

         #endregion
      }
      private class displayableVariableCommand : Command
      {
         private DisplayableVariable[] _displayable;
         private ActionVariable _parent;
         public displayableVariableCommand(DisplayableVariable[] displayable)
         {
            _displayable = displayable;
         }

         public void SetParent(ActionVariable parent)
         {
            _parent = parent;
         }

         #region Command Members

         public void Run()
         {
            // Puts all the given variables together in one OK/Cancel dialog built with the
            // action's current label.
            DialogOkCancelForm f = Forms.GetOkCancelForm("", new string[] { _parent.Label });
            f.Add(_displayable);
            f.ShowDialog();
         }

         #endregion
      }
      #region myListener class
      private class myListener : ActionControlListener
      {
         private ActionVariable _parent;
         public myListener(ActionVariable parent)
         {
            _parent = parent;
         }
         #region listener memebers


         public void ActionRequested()
         {
            // Goes through the strict path, so a request from a disabled or hidden control throws.
            _parent.InvokeCommand();
         }

         public void AddControl(Framework.UI.ActionControl c)
         {
            _parent.SetControl(c);
         }

         #endregion
      }
      #endregion
   }
}
