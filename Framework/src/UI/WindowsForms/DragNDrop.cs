/*
 * Attaches drag and drop behaviour to Windows Forms controls by subscribing decorator objects to
 * their mouse and drag events. A drag begins with a press inside a drag box and a move out of it,
 * then hands the strategy's data to DoDragDrop. Dropping goes through a single decorator per
 * control, kept in a static table. That decorator asks each registered strategy whether it accepts
 * the data and passes the drop to every strategy that does.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;


namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
	/// <summary>
	/// Supports drag and drop
	/// </summary>
	public class DragNDrop
	{
		#region Public Interface

		/// <summary>
		/// Adds Drag and/or drop support for a specifiec object
		/// </summary>
		public static void AddDragNDropSupport(Control c , DragNDropStrategy strategy)
		{
			// The decorator is not stored anywhere; the control's event handlers keep it alive.
			new DragDecorator(c , strategy);
			AddDropSupport(c , strategy);
		}

		public static void AddDragSupport(Control c , DragStrategy strategy)
		{
			new DragDecorator(c , strategy);
		}

		public static void AddDropSupport(Control c , DropStrategy strategy)
		{
			// Repeated calls on the same control reuse its decorator and add further strategies to
			// it.
			if (!_dropDecorators.Contains(c))
				_dropDecorators.Add(c , new DropDecorator(c));
			((DropDecorator)_dropDecorators[c]).AddStrategy(strategy);
		}

		#endregion


		#region Strategy class

		public interface DragStrategy
		{
			bool AllowStartDrag(Point location);
			/// <summary>
			/// A null result starts no drag.
			/// </summary>
			object GetDragData(Point startDragLocation , Point currentLocation);
			
		}
		
		public interface DropStrategy
		{
			bool AllowDrop(DropDataObject dropData);
			void Drop(DropDataObject dropData , Point location);
		}

		public interface DragNDropStrategy : DragStrategy, DropStrategy
		{}

		public interface DropDataObject
		{
			bool IsTypeOf(System.Type type);
			object GetData(System.Type type);
			object GetData();
		}

		#endregion

		// Hidden constructure
		private DragNDrop()
		{}

		// Handles Drag support for one object
		private class DragDecorator
		{
			Control _c;
			DragStrategy _strategy;

			public DragDecorator(Control c , DragStrategy s)
			{
				_c = c;
				_strategy = s;

				c.MouseDown += new MouseEventHandler(c_MouseDown);
				c.MouseUp += new MouseEventHandler(c_MouseUp);
				c.MouseMove += new MouseEventHandler(c_MouseMove);
			}

			private Point _dragStartPosition = Point.Empty;
			/// <summary>
			/// Empty means no press is pending; otherwise it holds a box of DragSize centered on
			/// the press point.
			/// </summary>
			private RectangleF _dragBoxFromMouseDown;

			private void c_MouseMove(object sender, MouseEventArgs e)
			{
				// Example: with a drag size of 4 by 4 and a press at (10,10), the box spans 8 to
				// 12, so a move to (13,10) starts the drag.
				if (_dragBoxFromMouseDown != RectangleF.Empty && !_dragBoxFromMouseDown.Contains(e.X , e.Y))
				{
					object draggedData = _strategy.GetDragData(_dragStartPosition , new Point(e.X , e.Y));
					if (draggedData != null)
						_c.DoDragDrop(new DragAndDropDataObject(draggedData) , DragDropEffects.Move);
					// DoDragDrop returns only when the drag ends, so this reset readies the
					// decorator for the next press.
					AbortDragAndDrop();
				}
			}

			private void c_MouseUp(object sender, MouseEventArgs e)
			{
				AbortDragAndDrop();
			}

			private void c_MouseDown(object sender, MouseEventArgs e)
			{
				Point p = new Point(e.X , e.Y);
				
				if (_strategy.AllowStartDrag(p))
				{
					SizeF size = SystemInformation.DragSize;
					_dragBoxFromMouseDown = new RectangleF(new PointF(e.X - size.Width / 2 , e.Y - size.Height / 2) , size);
					_dragStartPosition = p;
				}
				else
				{
					// A press where no drag may start clears any pending drag.
					AbortDragAndDrop();
				}
			}

			private void AbortDragAndDrop()
			{
				_dragBoxFromMouseDown = RectangleF.Empty;
				_dragStartPosition = Point.Empty;
			}
		}

		// Handles Drop support for one object
		private class DropDecorator
		{
			Control _c;
			ArrayList _strategies = new ArrayList();
			
			public DropDecorator(Control c)
			{
				_c = c;
				
				c.AllowDrop = true;
				c.DragDrop += new DragEventHandler(c_DragDrop);
				c.DragOver += new DragEventHandler(c_DragOver);
				c.Disposed += new EventHandler(c_Disposed);
			}

			// A disposed control leaves the table, so neither it nor its decorator is kept.
			private void c_Disposed(object sender, EventArgs e)
			{
				_dropDecorators.Remove(_c);
			}


			private void c_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
			{
				// The cursor shows Move if any one strategy accepts the data.
				if (CheckIfValidObjectToDrop(e))
					e.Effect = DragDropEffects.Move;
				else
					e.Effect = DragDropEffects.None;
			}

			private bool CheckIfValidObjectToDrop(System.Windows.Forms.DragEventArgs e)
			{
				DropDataObject data = new dataObjectBridgeToDropDataObject(e.Data);
				foreach(DropStrategy strategy in _strategies)
				{
					if (strategy.AllowDrop(data))
						return true;
				}
				return false;
			}

			private void c_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
			{

				DropDataObject data = new dataObjectBridgeToDropDataObject(e.Data);
				// Drag event coordinates are in screen space, so they are converted to the
				// control's client space before strategies see them.
				Point p = _c.PointToClient(new Point(e.X , e.Y));

				// Every accepting strategy receives the drop, not only the first.
				foreach(DropStrategy strategy in _strategies)
				{
					if (strategy.AllowDrop(data))
						strategy.Drop(data , p) ;
				}	
			}

			private class dataObjectBridgeToDropDataObject : DropDataObject
			{
				private System.Windows.Forms.IDataObject _data;

				public dataObjectBridgeToDropDataObject(System.Windows.Forms.IDataObject data)
				{
					_data = data;
				}

				public bool IsTypeOf(Type type)
				{
					return _data.GetDataPresent(type);
				}

				public object GetData(System.Type type)
				{
					return _data.GetData(type);
				}

				public object GetData()
				{
					// Asks the data object for data stored under the Object type.
					return GetData(typeof(System.Object));
				}

			}

			internal void AddStrategy(DragNDrop.DropStrategy strategy)
			{
				_strategies.Add(strategy);
			}

		}

		private static Hashtable _dropDecorators = new Hashtable();

	
	}
}
