/*
 * Shows a two-list picker in which options move into the selected-values list held by
 * ListControlBase. The add button, double-click, Add All and drops on the selected list send each
 * item to the listener's UserAskedToAdd rather than touching the lists. When the publisher given
 * to SetValues reports an insert, removal, replacement or rebuild, a ValuesChangeListener calls
 * RefreshOptionList. That method rebuilds the options list from _options minus the values
 * IsValueSelected reports, then recomputes button states. For drag and drop, each list sends its
 * live SelectedItems collection, so a drop target knows where the data came from by comparing
 * references.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Framework.Images;
using Framework.UI.Positioning;
using Framework.UI;
using Rectangle=System.Drawing.Rectangle;
using System.Collections;
using Framework.Collections;


namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
    /// <summary>
    /// Dual-list picker: available options on the left, chosen values on the right, moved by
    /// buttons, double-click or drag.
    /// </summary>
    class WFMultiSelectFromListControl : ListControlBase, MultiSelectFromListControl, ListControl
    {
        /// <summary>
        /// Typed as the multi-select listener so UserAskedToAdd can take both the option and a
        /// position; the base class gets the same listener.
        /// </summary>
        private MultiSelectFromListControlListener _listener;

        private Button add = Buttons.CreateSmallImageButton(Images.ImageLoader.LoadImage("BuilderDialog_add.bmp"));
        private Button addAll = Buttons.CreateSmallImageButton(Images.ImageLoader.LoadImage("BuilderDialog_AddAll.bmp"));


		/// <summary>
		/// Holds only the options not yet selected; RefreshOptionList clears and refills it, so
		/// anything put here by other means is lost at the next refresh.
		/// </summary>
		private ListBox optionsList = new ListBox();

        public WFMultiSelectFromListControl(WFControlFactoryParent area, MultiSelectFromListControlListener listener)
            : base(area, listener)
        {


            this._listener = listener;
            // MultiExtended lets the user pick several options with Shift or Ctrl;
            // AddSelectedItems and the drag data treat them as one group.
            optionsList.SelectionMode = SelectionMode.MultiExtended;
            optionsList.DoubleClick +=new EventHandler(optionsList_DoubleClick);
            add.Click += new EventHandler(add_Click);
            addAll.Click += new EventHandler(addAll_Click);
            // The add button's enabled state depends on this list's selection, so every selection
            // change recomputes the button states.
            optionsList.SelectedIndexChanged +=new EventHandler(optionsList_SelectedIndexChanged);

			// The options list is both a drag source and a drop target, the target being used for
			// removals. The selected list gets drop support here so options can be dropped onto
			// it.
			DragNDrop.AddDragNDropSupport(optionsList,new optionListDragStrategy(this));
			DragNDrop.AddDropSupport(_selectedValues,new SelectedItemsListDragNDropStrategy(this));

            // Registration comes after the handlers and strategies are wired, so any callback the
            // listener makes during AddControl finds them ready.
            _listener.AddControl(this);

        }

        private void optionsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            CalculateEnabledDisabled();
        }

        private void optionsList_DoubleClick(object sender, EventArgs e)
        {
            AddSelectedItems();
        }

		/// <summary>
		/// With no option selected, add is disabled. Once every option has been chosen and the list
		/// is empty, addAll is disabled too.
		/// </summary>
		protected override void RecalculateEnabledDisabled()
		{
			add.Enabled = optionsList.SelectedItems.Count > 0;
			add.Visible = _allowAdd;

			addAll.Enabled = optionsList.Items.Count > 0;
			addAll.Visible = _allowAdd;

		}

        private void addAll_Click(object sender, EventArgs e)
        {

            // Adds every option not yet selected, as listed; -1 means append.
            foreach (object o in new ArrayList(optionsList.Items))
            {
                _listener.UserAskedToAdd(o, -1);
            }
        }

        private void add_Click(object sender, EventArgs e)
        {
            AddSelectedItems();
        }

        private void AddSelectedItems()
        {
            AddSelectedItems(-1);
        }


        /// <summary>
        /// Every item gets the same atPosition, so the order in which several items land depends on
        /// how the listener inserts at that position.
        /// </summary>
        private void AddSelectedItems(int atPosition)
        {
            // Copied first because each add refreshes the option list and changes SelectedItems
            // while iterating.
            ArrayList selected = new ArrayList(optionsList.SelectedItems);
            foreach (object o in selected)
            {
                _listener.UserAskedToAdd(o, atPosition);
            }
        }

        protected override void PositionControls(Control area)
        {
            System.Windows.Forms.Label lSelected = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lAvailable = new System.Windows.Forms.Label();
            // The base class creates remove; here it only gets the picker's own image.
            remove.Image = Images.ImageLoader.LoadImage("BuilderDialog_remove.bmp");



            lSelected.Text = MultiLengualSupport.Translate("Selected Items");
            // Each caption is as wide as the list below it, so the centred text sits over that
            // list.
            lSelected.Width = _selectedValues.Width;
            lSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            lAvailable.Text = MultiLengualSupport.Translate("Available Items");
            lAvailable.Width = optionsList.Width;
            lAvailable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;


            Framework.UI.Positioning.GridPositioning middleButtons = new Framework.UI.Positioning.GridPositioning();
            Framework.UI.Positioning.GridPositioning rightButtons = new Framework.UI.Positioning.GridPositioning();

            AddButtons(middleButtons, rightButtons);

            GridPositioning final = new GridPositioning();
            GridPositioning.Line top = final.AddLine();
            // Captions go in columns 0 and 2, above the two lists; columns 1 and 3, the button
            // columns, have no caption.
            top.SetColumn(0, lAvailable);
            top.SetColumn(2, lSelected);
            GridPositioning.Line down = final.AddLine();
            down.SetColumn(0, optionsList);
            down.SetColumn(1, middleButtons);
            down.SetColumn(2, _selectedValues);
            down.SetColumn(3, rightButtons);
            // The options list matches the selected list's height before Apply, so the two lists
            // line up in the bottom row.
            optionsList.Height = _selectedValues.Height;



            final.SetSpacing(5, 0);
            final.Apply();

            // Leaves 7 pixels on each side and 15 above plus 5 below the grid, matching the Left
            // of 7 and Top of 15 set next.
            area.Width = (int)final.Width + 14;
            area.Height = (int)final.Height + 20;


            final.Left = 7;
            final.Top = 15;

            // The grids only set bounds; the controls appear once they are added to the area.
            area.Controls.AddRange(new Control[]
				{					
					lSelected,
					lAvailable,
					optionsList,
					add,
					addAll,
					remove,
					removeAll,
					moveUp,
					edit,
					moveDown,
					_selectedValues});

        }

        /// <summary>
        /// The middle column holds the transfer buttons and the right column holds reorder and
        /// edit. Each grid is applied here so its size is known before the outer grid is laid out.
        /// </summary>
        private GridPositioning AddButtons(GridPositioning middleButtons,
             Framework.UI.Positioning.GridPositioning rightButtons)
        {
            middleButtons.AddLine().AddColumns(new Control[] { add });
            middleButtons.AddLine().AddColumns(new Control[] { addAll });
            middleButtons.AddLine().AddColumns(new Control[] { remove });
            middleButtons.AddLine().AddColumns(new Control[] { removeAll });

            rightButtons.AddLine().AddColumns(new Control[] { moveUp });
            rightButtons.AddLine().AddColumns(new Control[] { edit });
            rightButtons.AddLine().AddColumns(new Control[] { moveDown });

            middleButtons.SetSpacing(10, 5);
            rightButtons.SetSpacing(10, 5);
            middleButtons.Apply();
            rightButtons.Apply();
            return middleButtons;
        }


		class optionListDragStrategy : DragNDrop.DragNDropStrategy
		{
			private WFMultiSelectFromListControl _parent;

			public optionListDragStrategy(WFMultiSelectFromListControl parent)
			{
				_parent = parent;
			}
			#region DragNDrop.DragStrategy Members

			/// <summary>
			/// A drag can start only when at least one option is selected.
			/// </summary>
			public bool AllowStartDrag(Point location)
			{
				return _parent.optionsList.SelectedItems.Count >0;
			}

			public object GetDragData(Point startDragLocation, Point currentLocation)
			{
				// Drag data is only offered while the pointer is still on the starting row when
				// it leaves the drag box, as for the selected list in ListControlBase.
				if (_parent.optionsList.IndexFromPoint(startDragLocation) != _parent.optionsList.IndexFromPoint(currentLocation)) 
				{
					return null;
				}
				if (_parent.optionsList.IndexFromPoint(startDragLocation) == -1)
				{
					//there is no item where we start the drag and drop
					return null;
				}
				
				// Makes sure the item under the pointer is part of the dragged selection.
				_parent.optionsList.SetSelected(_parent.optionsList.IndexFromPoint(startDragLocation), true);

				// The live SelectedItems collection is sent; drop targets recognise the source by
				// reference equality with it.
				return _parent.optionsList.SelectedItems;				
			}

			public bool AllowDrop(DragNDrop.DropDataObject dropData)
			{
				
				// Dropping selected values back on the options list removes them, if removal is
				// allowed.
				return dropData.GetData() == _parent._selectedValues.SelectedItems && _parent._allowRemove;
			}

			public void Drop(DragNDrop.DropDataObject dropData, Point location)
			{
				// Wherever the drop lands, this removes the selected list's current selection
				// through the base class.
				_parent.RemoveSelectedItems();
			}
			#endregion
		}




		class SelectedItemsListDragNDropStrategy : DragNDrop.DropStrategy
		{			
			private WFMultiSelectFromListControl _parent;

			public SelectedItemsListDragNDropStrategy(WFMultiSelectFromListControl parent)
			{
				_parent = parent;
			}
		

			public bool AllowDrop(DragNDrop.DropDataObject dropData)
			{				
				// Accepts only the options list's own live selection, and only while adding is
				// allowed.
				return dropData.GetData() == _parent.optionsList.SelectedItems && _parent._allowAdd;
			}

			public void Drop(DragNDrop.DropDataObject dropData, Point location)
			{
				// IndexFromPoint gives -1 below the last item, so dropping there appends.
				int pos = _parent._selectedValues.IndexFromPoint(location);
				// AllowDrop checked the same reference; it is checked again before the items are
				// added.
				if (dropData.GetData() == _parent.optionsList.SelectedItems)
				{
					//it's from our own list
					_parent.AddSelectedItems(pos);
				}
			}
		}

        /// <summary>
        /// The base class takes the values first, so RefreshOptionList right after can already
        /// leave out every current value.
        /// </summary>
        public override void SetValues(ListChangePublisher values)
        {
            base.SetValues(values);
            // Each SetValues call adds another observer; earlier publishers keep theirs.
            values.AddListChangeObserver(new ValuesChangeListener(this));
            RefreshOptionList();
        }

        class ValuesChangeListener : Framework.Collections.ListChangeObserver
        {
            private WFMultiSelectFromListControl _parent;
            public ValuesChangeListener(WFMultiSelectFromListControl parent)
            {
                _parent = parent;
            }
            #region ListChangeObserver Members

            public void Insert(int index, object o)
            {
                //values have changed, we must Refresh
                _parent.RefreshOptionList();
            }

            public void RemoveAt(int index, object removedObject)
            {
                //values have changed, we must Refresh
                _parent.RefreshOptionList();
            }

            /// <summary>
            /// A move only reorders the selected values and changes none of them, so the options
            /// list stays as it is.
            /// </summary>
            public void ItemMoved(int fromIndex, int toIndex)
            {
                //nothing to do here
            }

            /// <summary>
            /// Replacing an item changes which values are selected, so the options list must be
            /// rebuilt.
            /// </summary>
            public void ItemChanged(int index, object oldObject, object newObject)
            {
                _parent.RefreshOptionList();
            }

            public void ReBuild()
            {
                _parent.RefreshOptionList();
            }
            #endregion
        }

        public void SetOptionList(ListChangePublisher i)
        {
            // Any later refresh, including those from the values observer, filters this new
            // source.
            _options = i;
            RefreshOptionList();

        }

        /// <summary>
        /// Starts empty, so a refresh before SetOptionList shows no options.
        /// </summary>
        private System.Collections.IEnumerable _options = new ArrayList();

        /// <summary>
        /// Shows only options not already selected, so the two lists never share an item.
        /// </summary>
        public void RefreshOptionList()
        {
            // For example, with options A, B and C and with B selected, the list is rebuilt as A,
            // C.
            optionsList.Items.Clear();
            foreach (object o in _options)
            {
                if (! IsValueSelected(o))
                {
                    optionsList.Items.Add(o);
                }
            }
            CalculateEnabledDisabled();
        }


    }


}
