/*
 * Builds Windows Forms widgets for each kind of listener-driven field and places them on the form
 * being assembled through the parent it is given. Some Add methods create the label and text boxes
 * themselves, add them to the parent in order and wrap them in a bridge object. The rest pass the
 * parent and listener to a control class that adds its own widgets. The factory stores none of the
 * objects it creates. Grid views come from one provider that is shared by every factory and set
 * through a static method.
 */
using System.Windows.Forms;
using Framework.Images;
using Framework.UI;
using Framework.UI.WindowsForms;
using Label=Framework.UI.WindowsForms.Label;

using Framework.FrameWorkTypes;

namespace Framework.UI.WindowsForms
{
	public class WFControlFactory : ControlFactory
	{
		/// <summary>
		/// Receives every label and control in the order the Add methods request them.
		/// </summary>
		private WFControlFactoryParent _parent;
		public WFControlFactory(WFControlFactoryParent parent)
		{
			_parent = parent;
		}
		
		public void AddStringControl(StringControlListener listener)
		{
			// The label is requested before the text box is added, so the parent receives them in
			// label-then-field order.
			Label label = _parent.AddLabel();
			

			TextBox text = new TextBox();
            // Doubles whatever default width the new TextBox has.
            text.Width *= 2;
			_parent.AddControl(text);
						
			new TextBoxBridgeToStringControl(text,listener,label);						

		}

		public void AddLargeStringControl(StringControlListener listener)
		{
			Label label = _parent.AddLabel();
			

			TextBox text = new TextBox();
            // A fixed 600 by 400 multiline box, unlike the single-line field above; the same
            // string bridge serves both.
            text.Width = 600;
			text.Height = 400;
			text.Multiline = true;
			_parent.AddControl(text);
						
			new TextBoxBridgeToStringControl(text,listener,label);						

		}


		public void AddDecimalControl(DecimalControlListener listener)
		{
			Label label = _parent.AddLabel();

			TextBox text = new TextBox();
			_parent.AddControl(text);

			new TextBoxBridgeToDecimalControl(text,listener,label);						

		}

		public void AddBoolControl(BoolControlListener listener)
		{
			new CheckBoxBridgeToBoolControl(_parent, listener);
		}

		public void AddColorControl(ColorControlListener listener)
		{
			new WFColorControl(_parent, listener);
		}

		public void AddFontControl(FontControlListener listener)
		{
			new WFFontControl(_parent, listener);
		}

		public void AddComboBoxControl(SelectFromListControlListener listener)
		{
			new ComboBoxBridgeToListControl(_parent, listener);
		}

		public void AddPointFControl(PointFControlListener listener)
		{
			TextBox textX = new TextBox();
			TextBox textY = new TextBox();
			textX.Width = 50;
			// Sizes are set before the boxes are added; the parent's own placement decides the
			// final layout.
			textY.Left = 1;
			textY.Width = 50;
			
			// One label is requested for both coordinate boxes.
			Label l = _parent.AddLabel();

			_parent.AddControl(textX);
			_parent.AddControl(textY);
					

			// The X and Y boxes share label l, so the point control shows a single caption.
			new WFPointFControl(textX,textY,l,listener);
			
		}
		
		public void AddActionControl(ActionControlListener listener)
		{
			new ButtonBridgeToActionControl(listener, _parent);
		}
	
		public void AddListViewControl(SelectFromListControlListener listener)
		{
			new ListViewBridgeToListControl(_parent, listener);
		}

		public void AddSortedListWithOptionsControl(MultiSelectFromListControlListener listener)
		{
			new WFMultiSelectFromListControl(_parent, listener);
		}

		public void AddExpressionControl(ExpressionControlListener listener)
		{
			new TextBoxBridgeToExpressionControl(_parent,listener);
		}

		public void AddListBoxControl(SelectFromListControlListener listener)
		{
			new ListBoxBridgeToListControl(_parent,listener);
		}

		public void AddDateControl(DateControlListener listener)
		{
			new WFDateControl(_parent,listener);
		}

		public void AddListControl(ListControlListener listener)
		{
			new WFListControl(_parent,listener);
		}




		//sets the provider of controls that this class doesn't know about
		// use this to get new controls from outside of the framework
		public static void SetOuterProvider(OuterControlProvider provider)
		{
			// Static, so the last provider set here serves every factory instance.
			_outSideProvider = provider;
		}

		public void AddGridView(ListControlListener listener)
		{
			// SetOuterProvider must be called first; with no provider set, _outSideProvider is
			// null and this call throws.
			_outSideProvider.AddGridView(_parent,listener);
		}


		private static OuterControlProvider _outSideProvider;
		public interface OuterControlProvider
		{
			void AddGridView(WFControlFactoryParent parent, ListControlListener listener);
		}


	}
}
