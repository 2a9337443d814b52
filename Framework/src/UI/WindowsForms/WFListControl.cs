/*
 * Edits a list of items in a list box with an Add button and a detail panel on its right that
 * shows the selected item. The list box, the remove, move and edit buttons, _allowAdd and the
 * refresh flag are used here but not declared in this class. A selection change rebuilds the
 * detail panel by letting the item display itself into a fresh area bridge. PositionControls lays
 * out the list, the button column and the detail panel in one grid row. The add button asks the
 * listener to insert an item after the selection and then selects the new slot.
 */
using System;
using System.Windows.Forms;
using Framework.Images;
using Framework.UI;
using Framework.FrameWorkTypes;

using ListChangeObserver=Framework.Collections.ListChangeObserver;
using ListChangePublisher=Framework.Collections.ListChangePublisher;
using GridPositioning=Framework.UI.Positioning.GridPositioning;

namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
	class WFListControl : ListControlBase
	{
		private ListControlListener _listener;
		/// <summary>
		/// Remembers which item the detail panel shows, so selecting the same item again does not
		/// rebuild it.
		/// </summary>
		private Displayable _lastDisplayedItem;

		private WFListControl.myPanel _detailPanel = new myPanel();
		private Button add = Buttons.CreateSmallImageButton(Images.ImageLoader.LoadImage("New.bmp"));


		public WFListControl(WFControlFactoryParent area, ListControlListener listener): base(area,listener)
		{
            this._listener = listener;

			add.Click+=new EventHandler(add_Click);

			_listener.AddControl(this);


		}

        protected override void RecalculateEnabledDisabled()
        {
			// The add button appears only while adding is allowed; the other buttons are not
			// handled here.
			add.Visible = _allowAdd;			
        }



		private void add_Click(object sender, EventArgs e)
		{
			int pos;
			if (_selectedValues.SelectedIndices.Count > 0)
			{
				//add at next selected item
				pos = _selectedValues.SelectedIndices[0] + 1;
			}
			else
			{
				//add at end
				pos = _selectedValues.Items.Count;
			}
			// For example, with index 2 selected pos is 3; with nothing selected in a five-item
			// list pos is 5, so the new item goes at the end.
			_listener.UserAskedToAdd(pos);
			this._selectedValues.ClearSelected();
			// Selects the new slot only if the list now reaches it; if the listener added nothing
			// at the end, nothing is selected.
			if (_selectedValues.Items.Count > pos)
			{
				_selectedValues.SetSelected(pos,true);
			}
			
		}




        protected override void SelectedIndexChanged()
		{
			// Selection events raised while the list is being refilled are ignored, so the panel
			// is not rebuilt for each step.
			if (_inProcessOfRefreshingList)
			{
				return;
			}
		

			//here you should display the currently selected item
			
			Displayable newItem  = null;
			if (_selectedValues.SelectedItems.Count != 0)
			{
				newItem = _selectedValues.SelectedItem as Displayable;
			}


			if (newItem == _lastDisplayedItem)
			{
				return;
			}

			_lastDisplayedItem = newItem;
			_detailPanel. SuspendLayout();
			foreach (Control c in new System.Collections.ArrayList(_detailPanel.Controls))
			{
				// Old detail controls are disposed, not just removed, so their handles are freed.
				// A copy is walked, since each Dispose removes its control.
				if (c != null) c.Dispose();
			}
			_detailPanel.Controls.Clear();
			
			if (newItem != null)
			{
				// A new bridge is made for each item, so nothing from the previous item's layout
				// carries over.
				ControlBridgeToArea conArea = new ControlBridgeToArea(_detailPanel, _areaControl);
				newItem.Display(conArea);
				conArea.Apply();
			}
			// Layout is resumed without being forced at once.
			_detailPanel.ResumeLayout(false);			

		}


        protected override void PositionControls(Control area)
        {
			GridPositioning rightButtons = new GridPositioning();

			AddButtons(rightButtons);

			_detailPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;



			// The panel is as tall as the list. Its zero width keeps the grid from reserving space
			// for it, and its anchors stretch it when the area grows.
			_detailPanel.Height = _selectedValues.Height;
			_detailPanel.Width = 0;

			GridPositioning all = new GridPositioning();
			GridPositioning.Line down = all.AddLine();
			down.SetColumn(0,_selectedValues   );
			down.SetColumn(1,rightButtons);
			down.SetColumn(2,_detailPanel);

			all.SetSpacing( 5,0);
			all.Apply();

			// The area is 7 pixels wider than the grid on each side, and 15 taller above it plus 5
			// below. The grid is moved to 7, 15 next.
			area.Width = (int)all.Width + 14;
			area.Height = (int)all.Height + 20;

			
			all.Left = 7;
			all.Top = 15;
			
			area.Controls.AddRange(new Control[]
				{
					add,
					remove,
					moveUp,
					edit,
					moveDown,
					_selectedValues,
					_detailPanel});

		}

        private void AddButtons(GridPositioning rightButtons)
        {
			rightButtons.AddLine().AddColumns(new Control[]{add});
			rightButtons.AddLine().AddColumns(new Control[]{remove});
			rightButtons.AddLine().AddColumns(new Control[]{moveUp});
			rightButtons.AddLine().AddColumns(new Control[]{edit});
			rightButtons.AddLine().AddColumns(new Control[]{moveDown});

			// The button column is laid out here, then placed as one cell of the outer grid.
			rightButtons.SetSpacing(10,5);
			rightButtons.Apply();
        }


		/// <summary>
		/// Double-buffered painting reduces flicker while the detail controls are disposed and
		/// rebuilt.
		/// </summary>
		class myPanel : Panel
		{
			public myPanel() : base()
			{
				this.SetStyle(ControlStyles.DoubleBuffer, true);
				this.SetStyle(ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);	
			}
		}

	}
}
