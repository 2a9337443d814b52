/*
 * Gives every variable a list of change listeners and a ControlsContainer that holds the label,
 * image, visibility, enabled and read-only state for all controls bound to it. Subclasses call
 * MyValueChanged after their value changes. That call notifies listeners in registration order and
 * then refreshes the UI through RefreshValueToUI. Undo registrations go to the application-wide
 * undo provider. Static helpers wire two variables through a binding, or tie a variable's enabled
 * state to a BoolVar.
 */
using System;
using System.Runtime.Serialization;
using Framework.Serialization;
using Framework.Storage;
using Framework.UI;
using System.Collections;




namespace Framework.Variables
{
   /// <summary>
   /// Sums the basic requirements and implements ChangeListener mechnizem
   /// and Label set/get
   /// </summary>
   public abstract class VariableBase : Variable, Framework.UI.DisplayableVariable, VariableChangeNotifyer, Framework.Storage.Storable, Framework.Serialization.Serializable, Framework.UI.ImageableItem
   {
      #region Fields
      /// <summary>
      /// An ArrayList, so a listener added twice is notified twice, and RemoveChangeListener takes
      /// out only one occurrence.
      /// </summary>
      ArrayList _changeListeners = new ArrayList();
      /// <summary>
      /// Label, image and the visible, enabled and read-only flags all live here rather than in
      /// fields of the variable, so they apply to every control added through SetControl.
      /// </summary>
      protected ControlsContainer Controls = new ControlsContainer();
      #endregion
   
      public VariableBase(string label)
      {
         // Goes through SetLabel with no format arguments.
         Label = label;
      }
      #region Yet to be implemted by the inheriting variable.
      /// <summary>
      /// Yet to be impemted by the inheriting variable 
      /// Will be called whenever the variable changes 
      /// All Bounded controls should be notified.
      /// </summary>
      protected abstract void RefreshValueToUI();
      #endregion
      #region implementing the variable
      #region ChangeListener Mechnizem
      /// <summary>
      /// add variable change listener
      /// </summary>
      /// <param name="listener">the listener</param>
      public void AddChangeListener(VariableChangeListener listener)
      {
         _changeListeners.Add(listener);
      }
      /// <summary>
      /// Remove a listener 
      /// </summary>
      /// <param name="listener">the listener</param>
      public void RemoveChangeListener(VariableChangeListener listener)
      {
         _changeListeners.Remove(listener);
      }

      protected void MyValueChanged()
      {         
         // Listeners must not add or remove listeners while being notified, because changing an
         // ArrayList during foreach makes its enumerator throw.
         foreach(VariableChangeListener listener in _changeListeners)
         {
            listener.ValueChanged();
         }
         // Listeners are notified before the controls are refreshed.
         RefreshValueToUI();
      }
      #endregion
      #region Visability Memebers
      public string Label
      {
         get { return Controls.Label; }
         set { SetLabel(value); }
      }
      public void SetLabel(string label, params object[] formatParams)
      {
         Controls.SetLabel(label, formatParams);
      }
      
      #endregion
      #region Undo mechanizm access

      private Framework.UI.UndoProvider _undo
      {
         get
         {
            // Read on every use, so a provider swapped in later is the one that receives
            // registrations.
            return UI.UndoClass.UndoProvider;
         }
      }
      protected void RegisterValueUpdate(Framework.UI.UndoableCommand c)
      {
         // The undo entry is described by the translated Update {0} pattern, filled with the
         // current label.
         _undo.RegisterUndoableCommand(c, MultiLengualSupport.TranslateFormat("Update {0}", Label));
      }
      #region overides for regual undoable command
      protected void RegisterCommandInvokcation(Command c)
      {
         // Uses the current label as the undo description; the overload below takes an explicit
         // one.
         _undo.RegisterCommandThatAllConsequncesWillBeUndoable(c, Label);
      }
      protected void RegisterCommandInvokcation(Command c, string s)
      {
         _undo.RegisterCommandThatAllConsequncesWillBeUndoable(c, s);
      }
      #endregion
      #endregion Undo mechanizm access
      #region Control access
      protected void SetControl(Framework.UI.Control c)
      {
         Controls.AddControl(c);
      }
      public bool Visible
      {
         set { Controls.Visible = value; }
         get { return Controls.Visible; }
      }
      public bool Enabled
      {
         set { Controls.Enabled = value; }
         get { return Controls.Enabled; }
      }
      public bool ReadOnly
      {
         get { return Controls.ReadOnly; }
         set { Controls.ReadOnly = value; }
      }
      #endregion

      public void SetImage(System.Drawing.Image image)
      {
         Controls.SetImage(image);
      }

      #region Bind a variable to another manual.
      public static void Bind2Variables(Variable a, Variable b, VariableBinding binding)
      {
         // Only wires notifications: a change in a calls VariableAChanged and a change in b calls
         // VariableBChanged on the same binding, which decides what to copy. Neither listener is
         // ever removed here.
         a.AddChangeListener(new varAListener(binding));
         b.AddChangeListener(new varBListener(binding));
      }

      private class varAListener : VariableChangeListener
      {
         private VariableBinding _binding;
         public varAListener(VariableBinding binding)
         {
            _binding = binding;
         }
         public void ValueChanged()
         {
            _binding.VariableAChanged();
         }
      }
      private class varBListener : VariableChangeListener
      {
         private VariableBinding _binding;
         public varBListener(VariableBinding binding)
         {
            _binding = binding;
         }
         public void ValueChanged()
         {
            _binding.VariableBChanged();
         }
      }		

      #endregion
      #region Set visability\activeness according to a boolVar
      public void SetEnabledAcordingToBoolVar(BoolVar condition)
      {
         SetEnabledAcordingToBoolVar(this, condition);
      }
      public static void SetEnabledAcordingToBoolVar(Variable v, BoolVar condition)
      {
         // Applies the condition's current value at once, then keeps following it through a
         // listener that stays registered on the condition.
         v.Enabled = condition.Val;
         condition.AddChangeListener(new SetEnabledAcordingToBoolVarClass(condition, v));
      }
      private class SetEnabledAcordingToBoolVarClass : VariableChangeListener
      {
         private BoolVar _con;
         private Variable _v;
         public SetEnabledAcordingToBoolVarClass(BoolVar con, Variable v)
         {
            _con = con;
            _v = v;
         }

         #region VariableChangeListener Members

         public void ValueChanged()
         {
            _v.Enabled = _con.Val;
         }

         #endregion
      }
      #endregion
      #endregion

      #region Serialization in all its shapes an forms
      public abstract void Serialize(SerializationInfo info, string name);
      public abstract void DeSerialize(SerializationInfo info, string name);
      #endregion
      #region Display in all its shapes an forms

      public abstract void Display(ControlFactory ui);

      #endregion
      #region Persistance in all its shapes an forms
      public abstract void SaveTo(Saver saver, string name);
      public abstract void LoadFrom(Loader loader, string name);
      #endregion
   }
}
