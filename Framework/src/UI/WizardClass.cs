/*
 * Runs a multi-step dialog wizard built from steps added in order, and reports whether the user
 * finished it. ShowWizard clears the result and shows the first step. Each step opens its own
 * wizard form with Next, Back, Finish and Cancel buttons, and the button object returned by the
 * dialog is then clicked. Next and Back call DisplayStep again for the neighbouring step, so
 * navigation nests calls rather than looping, and only Finish sets the result to true.
 */
using System;
using System.Windows.Forms;
using System.Collections;


namespace Framework.UI
{
   public  class  WizardClass : Wizard
   {
      private string _name;

      private WizardClass(string name)
      {     
         _name = MultiLengualSupport.Translate(name);
      }
      private bool _result = false;
      private ArrayList _steps = new ArrayList();

      /// <summary>
      /// Each read returns a new factory, and every wizard it creates starts with no steps.
      /// </summary>
      public static WizardFactory WizardFactory
      {
         get{ return new WizFact();}
      }
      private class WizFact : WizardFactory
      {

         #region WizardFactory Members

         public Wizard CreateWizard(string name)
         {
            return new WizardClass(name);
         }

         #endregion
      }
      public WizardStep AddStep(string StepName)
      {
         // Steps are shown in the order they are added; the first one added is the one ShowWizard
         // opens.
         myWizardStep res = new myWizardStep(this, StepName);
         _steps.Add(res);
         return res;
      }
      private class myWizardStep : WizardStep, Area, Framework.UI.ImageableItem
      {
         private WizardClass _parent;
         private string _name;
         private string _description;
         private System.Drawing.Image _image;
         /// <summary>
         /// Defaults to true, so a step offers Finish unless SetAllowFinish(false) is called.
         /// </summary>
         private bool _allowFinish = true;
         public myWizardStep(WizardClass parent,string StepName)
         {
            _parent = parent;
            _name = MultiLengualSupport.Translate(StepName);
         }
         public void SetDescription(string Description)
         {
            _description = MultiLengualSupport.Translate(Description);
         }
         private DisplayableVariable[] _varsToDisplay = new DisplayableVariable[0];
         public void SetAllowFinish(bool val)
         {
            _allowFinish = val;
         }
         public void Add(params DisplayableVariable[] vars)
         {
            // Grows the array by copying: with 2 variables already held and 3 passed, a 5-slot
            // array is built and the new ones occupy slots 2 to 4.
            int len = _varsToDisplay.Length;
            DisplayableVariable[] tmp = new DisplayableVariable[len + vars.Length];
            _varsToDisplay.CopyTo(tmp,0);
            vars.CopyTo(tmp,len);
            _varsToDisplay = tmp;
         }

         #region WizardStep Members
         public bool CanFinish
         {
            get { return _allowFinish;}
         }

         public void DisplayTo(FriendlyForm form)
         {
            form.SetSubTitle(_name);
            form.SetDescription(_description);
            form.Add(_varsToDisplay);
            // Without an image, the form's own image is left untouched.
            if (_image != null)
            {
               form.SetImage(_image);
            }
         }

         #endregion

         #region Area Members

         public void SetImage(System.Drawing.Image i)
         {
            _image = i;
         }

         #endregion
      }
      private void DisplayStep(myWizardStep step)
      {
         Debug.WriteTimeLine("Start Display Step");

         FriendlyForm f = UI.WindowsForms.Forms.GetWizardForm(null,_name);        

         step.DisplayTo(f);
         
         // On an inner step, Next is the accept button and Finish, when allowed, is an extra
         // button. On the last step, Finish is the accept button only if allowed; otherwise the
         // step has no accept button.
         if (NotLastStep(step))
         {
            if(step.CanFinish)
            {
               f.AddButton(new Finish(this));
            }
            f.SetAcceptButton(CreateNextStepButon(step));
         }
         else if(step.CanFinish)
         {
            f.SetAcceptButton(new Finish(this));
         }
         
         // The first step gets no Back button.
         if (_steps.IndexOf(step) > 0)
         {
            f.AddButton(CreateBackStepButon(step));
         }
         f.SetCancelButton(new Close(this));
         Debug.WriteTimeLine("Show wizard step");
         // Any returned object that is not one of the wizard's button objects, including null,
         // ends this step without changing the result.
         wizardButton res = f.ShowDialog() as wizardButton;
         if (res  != null)
         {
            res.Click();
         }
      }

      private bool NotLastStep(myWizardStep step)
      {
         // With 3 steps, the step at index 2 gives 2 < 2, which is false, so it is treated as the
         // last step.
         return _steps.IndexOf(step) < _steps.Count - 1;
      }

      interface wizardButton
      {
         void Click();
      }
      private class Finish : wizardButton
      {
         WizardClass _parent;
         public Finish(WizardClass parent)
         {
            _parent = parent;
         }

         #region wizardButton Members

         public void Click()
         {
            _parent._result = true;
         }

         #endregion
         public override string ToString()
         {
            return  MultiLengualSupport.Translate("&Finish");
         }

      }

      private class Close : wizardButton
      {
         WizardClass _parent;
         public Close(WizardClass parent)
         {
            _parent = parent;
         }

         #region wizardButton Members

         /// <summary>
         /// Does nothing, so cancelling leaves the result false, as ShowWizard set it.
         /// </summary>
         public void Click()
         {
         }

         #endregion
         public override string ToString()
         {
            return  MultiLengualSupport.Translate("&Cancel");
         }
      }
      private ChangeStep CreateBackStepButon(myWizardStep step)
      {
         // Only called when the step's index is above 0, so index - 1 is a valid position.
         return new ChangeStep(this,(myWizardStep) _steps[_steps.IndexOf(step) - 1],MultiLengualSupport.Translate("< &Back"));
      }

      private ChangeStep CreateNextStepButon(myWizardStep step)
      {
         // Only called when NotLastStep is true, so index + 1 is a valid position.
         return new ChangeStep (this,(myWizardStep) _steps[_steps.IndexOf(step) + 1], MultiLengualSupport.Translate("&Next >"));
      }

      private class ChangeStep : wizardButton
      {
         WizardClass _parent;
         myWizardStep _step;
         string _name;
         public ChangeStep(WizardClass parent,myWizardStep step, string name)
         {
            _parent = parent;
            _step = step;
            _name = name;
         }

         #region wizardButton Members

         /// <summary>
         /// Opens the target step from inside the current DisplayStep call. The result set by a
         /// later Finish is a field shared by all the nested calls.
         /// </summary>
         public void Click()
         {
            _parent.DisplayStep(_step);
         }

         #endregion

         public override string ToString()
         {
            return _name;
         }
      }

      public bool ShowWizard()
      {
         _result = false;
         // The ArrayList indexer throws if no step has been added.
         DisplayStep((myWizardStep)_steps[0]);
         return _result;
      }


   }
}
