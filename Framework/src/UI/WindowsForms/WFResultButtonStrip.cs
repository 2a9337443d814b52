/*
 * Turns a list of arbitrary objects into WinForms buttons and records which object's button closed
 * the form. Objects are registered first, then AddButtonsToControl builds one button per object,
 * captioned with its ToString, inside a one-line grid. A click stores that object for GetResult
 * and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Framework.UI.Positioning;
namespace Framework.UI.WindowsForms
{
	using Form=System.Windows.Forms.Form;
   internal class WFResultButtonStrip : ResultButtonsContainer
   {
      ArrayList _buttons = new ArrayList();
      #region ResultButtonsContainer Members

      public void AddButton(params object[] buttons)
      {
         foreach(object o in buttons)
         {
            _buttons.Add(o);
         }
      }
      #region buttons
      object _acceptButton;
      object _cancelButton;
      public void SetAcceptButton(object b)
      {
         // Contains compares with Equals, so an object already registered is only marked here, not
         // added again.
         if (!_buttons.Contains(b))
         {
            _buttons.Add(b);
         }
         _acceptButton = b;
      }
      public void SetCancelButton(object b)
      {
         if (!_buttons.Contains(b))
         {
            _buttons.Add(b);
         }
         _cancelButton = b;
      }
      #endregion
      object _result;

      /// <summary>
      /// Null until a button is clicked and never reset here, so it keeps the last clicked object.
      /// </summary>
      public object GetResult()
      {
         return _result;
      }

      #endregion
      public PositionalElement AddButtonsToControl(System.Windows.Forms.Control c, Form form)
      {
         GridPositioning res = new GridPositioning();
         GridPositioning.Line line = res.AddLine();

         // Walks the list backwards, so the last registered object becomes the first grid column.
         for (int i = _buttons.Count - 1; i >= 0; i--)
         {
            object o = _buttons[i];
            Button b = new Button();
            b.Text = o.ToString();
            // Each button gets its own handler carrying its own object, which is how a click
            // reports the chosen one.
            b.Click += new EventHandler(new buttonResult(this,o,form).b_Click);
            if (o.Equals(_acceptButton))
            {
               form.AcceptButton = b;
            }
            if (o.Equals(_cancelButton))
            {
               form.CancelButton = b;
            }
            b.Anchor = AnchorStyles.Right;
            c.Controls.Add(b);
            line.AddColumns(b);
         }
         res.SetSpacing(6,0);
         res.Apply();
         return res;
      }

      private class buttonResult
      {
         WFResultButtonStrip _parent;
         object _o;
         Form _form;

         public buttonResult(WFResultButtonStrip parent, object o, Form f)
         {
            _parent = parent;
            _o = o;
            _form = f;
         }

         public void b_Click(object sender, EventArgs e)
         {
            _parent._result = _o;
            _form.Close();
         }
      }
   }
}
