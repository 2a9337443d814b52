using System;
using System.Collections;
using System.Drawing;
using Framework.UI.Positioning;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Framework.Variables;

namespace Framework.FormEditor
{
	

	
	///<summary>
	///This class represents the information of the position and the size of the elemnet
	///</summary>
	[Serializable()]
	public class RectangleDrawableElement : DrawableElement , MarkedElement, ResizablePositionElement , ISerializable, RectangularShape, PositionalElement, DrawableElementChangeListener , IDeserializationCallback
	{
		/// <summary>
		/// Position and size are kept as variables so they can be edited in the property area and
		/// are saved with the layout.
		/// </summary>
		private PointFVar _location;
		private SizeFVar _size;

		// used to simulate moveing/resizing operation
		private RectangleF _simulatedRectangle = System.Drawing.RectangleF.Empty;

		private SimpleDrawableElement _element;

		private SizeCalculatorProvider _sizeCalculatorProvider;

		private RectangleF _rect
		{
			get
			{
				return new RectangleF(_location.Val , _size.Val);
			}
			set
			{
				_location.Val = value.Location;
				_size.Val = value.Size;
			}
		}

		private ArrayList _changeListeners = new ArrayList();

		private MarkState _markState = new UnMarked();

	
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="element">The SimpleDrawableElement</param>
		public RectangleDrawableElement(SimpleDrawableElement element, SizeCalculatorProvider provider)
		{
			_element = element;
			_sizeCalculatorProvider = provider;
			init();
			ListenToElement();
			// Runs after ListenToElement so a new element starts at the content's preferred size.
			_size.Val = PreferedSize;
		}

		private void init()
		{
			_location = new PointFVar("Location" ,new PointF() , 2);
			_size = new SizeFVar("Size" , 2);

			varChangeListener changer = new varChangeListener(this);

			_location.AddChangeListener(changer);
			_size.AddChangeListener(changer);
		}

		private void ListenToElement()
		{
			_element.AddChangeListener(this);
		}


		/// <summary>
		/// Returns the prefered size to accomodate the DrawableElement
		/// </summary>
		public SizeF PreferedSize
		{
			get
			{
				// Rounded up to whole units, for example 12.3 by 4.1 becomes 13 by 5.
				SizeF ret = Math.Ceiling(_element.GetPreferredSize(_sizeCalculatorProvider.GetSizeCalcualtorHelper()));

				// An element that reports no size gets 10 by 5 so it stays visible and can be
				// picked.
				if (ret == SizeF.Empty)
					ret = new SizeF(10 , 5);
				return ret;
			}
		}

		#region Serialization

		/// <summary>
		/// Serialization constructure
		/// </summary>
		public RectangleDrawableElement(SerializationInfo info, StreamingContext context)
		{
			_element = (SimpleDrawableElement)info.GetValue("element" , typeof(SimpleDrawableElement));
			_sizeCalculatorProvider = (SizeCalculatorProvider)info.GetValue("sizeCalculatorProvider" , typeof(SizeCalculatorProvider));

			// init recreates the variables and their listeners, and the saved values are then
			// loaded into them.
			init();

			_location.DeSerialize(info , "location");
			// The key "SizeF" must stay the same as in GetObjectData for older saves to load.
			_size.DeSerialize(info , "SizeF");
		}

		/// <summary>
		/// Serialization Method
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("element" , _element);
			_location.Serialize(info , "location");
			_size.Serialize(info , "SizeF");
			info.AddValue("sizeCalculatorProvider" , _sizeCalculatorProvider);
		}

		// This is called after the serialization constructore all others the object has been builed
		public void OnDeserialization(Object sender)
		{
			// Subscribing to the element waits until deserialization has finished, when the
			// element is fully built.
			ListenToElement();
		} 

		#endregion

	
		/// <summary>
		/// Paint the element
		/// </summary>
		public void Paint(DrawingBoard g , bool includeMarkingInformation)
		{
			_element.Paint(g , _rect);

			if (_simulatedRectangle != RectangleF.Empty)
				g.DrawSimulatedRectangle(_simulatedRectangle);

			if (includeMarkingInformation)
				_markState.Paint(g);
		}


		/// <summary>
		/// Determines if the user listener should work with this mouse event
		/// </summary>
		public bool DetermineUserListener(User user)
		{
			return _markState.DetermineUserListener(user);
		}

		/// <summary>
		/// Gets called when an element should be moved 
		/// </summary>
		/// <param name="xDelta"></param>
		/// <param name="yDelta"></param>
		public void Move(float xDelta , float yDelta)
		{
			MoveAndResize(xDelta , yDelta ,0 , 0); 
		}

		public void MoveAndResize(float xDelta , float yDelta, float wDelta ,float hDelta)
		{
			// Each _rect read builds a new rectangle from location and size; the setter writes
			// location and then size, which can notify listeners more than once.
			_rect = new RectangleF(_rect.X + xDelta , _rect.Y + yDelta , _rect.Width + wDelta , _rect.Height + hDelta);
			IChanged();
		}

		public void SimulateMoveAndResize(ResizeCommand c)
		{
			_simulatedRectangle = new RectangleF(_rect.X + c.xDelta , _rect.Y + c.yDelta , _rect.Width + c.wDelta , _rect.Height + c.hDelta);
			IChanged();
		}

		public void CancelSimulation()
		{
			_simulatedRectangle = RectangleF.Empty;
			IChanged();
		}

		public void CommitSimulation()
		{
			// Without a pending simulation, committing would move the element to an empty
			// rectangle at 0,0.
			if (_simulatedRectangle == RectangleF.Empty)
				return;

			_rect = _simulatedRectangle;
			_simulatedRectangle = RectangleF.Empty;
			IChanged();
		}
		

		/// <summary>
		/// Adds a change listener
		/// </summary>
		public void AddChangeListener(DrawableElementChangeListener listener)
		{
			_changeListeners.Add(listener);
		}

		/// <summary>
		/// Removes a change listener
		/// </summary>
		public void RemoveChangeListener(DrawableElementChangeListener listener)
		{
			_changeListeners.Remove(listener);
		}

		/// <summary>
		/// Notifies the change listener that something change
		/// </summary>
		private void IChanged()
		{
			foreach(DrawableElementChangeListener listener in _changeListeners)
				listener.ElementChanged();
		}
		
		/// <summary>
		/// Lets the Action class show the properties
		/// </summary>
		public void ShowProperties(Framework.UI.Area area)
		{
			area.Add(_location);
			if (_element.CanResize)
				area.Add(_size);
			_element.ShowProperties(area);
		}

		/// <summary>
		/// Lets the interface plugin determine if the location is within the rectangle (used by marking functionality)
		/// </summary>
		public bool Contains(PointF point)
		{
			return _rect.Contains(point);
		}

		/// <summary>
		/// Lets the interface plugin determine if the rectangle intersects this rectangle (used by marking functionality)
		/// </summary>
		public bool IntersectsWith(RectangleF rect)
		{
			return _rect.IntersectsWith(rect);
		}


		/// <summary>
		/// Lets the inner class adjust the resize command before resizeing
		/// </summary>
		public void FixResizeCommand(ResizeCommand c)
		{
			RectangleF rect = _rect;
			
			// Fix the location of the rectangle
			if (rect.X + c.xDelta < 0)
				c.xDelta = -rect.X;
			if (rect.Y + c.yDelta < 0)
				c.yDelta = -rect.Y;

			// Fix the size of the rectangle
			if (_element.CanResize)
			{
				// Width and height stop at zero and never go negative.
				if (rect.Width + c.wDelta < 0)
					c.wDelta = -rect.Width + 0;
				if (rect.Height + c.hDelta < 0)
					c.hDelta = -rect.Height + 0;
			}
			else
			{
				// Elements that cannot be resized keep their size; only moving is allowed.
				c.wDelta = c.hDelta = 0;
			}
				
		}


		#region MarkedElement interface


		public void Mark(MarkedParent markedParent , User user)
		{
			// Marking an element that is already marked does nothing, which keeps its current mark
			// state and resize points.
			if (_markState is Marked)
				return;
			_markState = new Marked(this , markedParent , user);
			ElementChanged();
		}

		public void UnMark()
		{
			_markState = new UnMarked();
			ElementChanged();
		}

		#endregion


		#region ResizablePositionElement interface

		public PointF Location
		{
			get{return _rect.Location;}
			// Converted into a delta so the change goes through MoveAndResize and notifies
			// listeners.
			set{MoveAndResize(value.X - _location.Val.X , value.Y - _location.Val.Y , 0 , 0);}
		}

		public SizeF Size
		{
			get{return _size.Val;}
			set{MoveAndResize(0,0 , value.Width - _size.Val.Width , value.Height - _size.Val.Height);}
		}

		#endregion

		#region RectangularShape interface

		public float Left
		{
			get															    {return _location.X;}
			set																{_location.X = value;}
		}

		public float Top
		{
			get																{return _location.Y;}
			set																{_location.Y = value;}
		}
	
		public float Width
		{
			get																{return _size.Width;}
			set																{_size.Width = value;}
		}
	
		public float Height
		{
			get																{return _size.Height;}
			set																{_size.Height = value;}
		}
	
		#endregion
		

		#region PositionalElement interface

		public float Right
		{
			get																{return Left + Width;}
			set																{Left = value - Width;}
		}
	
		public float Bottom
		{
			get																{return Top + Height;}
			set																{Top = value - Height;}
		} 
		
		#endregion

		#region DrawableElementChangeListener Members

		public void ElementChanged()
		{
			// Elements that cannot be resized are snapped to their preferred size whenever their
			// content changes, for example when the text is edited.
			if (!_element.CanResize)
				_rect = new RectangleF(_rect.Location , PreferedSize);
			IChanged();
		}

		public void ElementDeleted()
		{
			foreach(DrawableElementChangeListener listener in _changeListeners)
				listener.ElementDeleted();
		}
	
		#endregion

		/// <summary>
		/// Determines if the element is contained in this DrawableElement
		/// </summary>
		public bool Contains(SimpleDrawableElement e)
		{
			return _element == e;
		}

		/// <summary>
		/// Duplicates this DrawableElement
		/// </summary>
		public DrawableElement Duplicate()
		{
			// The new copy gets its own inner element, copied through serialization, so editing
			// one leaves the other as it was.
			MemoryStream stream = new MemoryStream();
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream , _element);
			stream.Position = 0;
			RectangleDrawableElement ret = new RectangleDrawableElement((SimpleDrawableElement)formatter.Deserialize(stream) , _sizeCalculatorProvider);
			ret._location.Val = _location.Val;
			ret._size.Val = _size.Val;
			return ret;
		}

		/// <summary>
		/// Sets the width
		/// </summary>
		public void SetWidth(float value)
		{
			_size.Width = value;
		}
	
		/// <summary>
		/// Sets the height
		/// </summary>
		public void SetHeight(float value)
		{
			_size.Height = value;
		}



		#region Marked State

		private class Marked : MarkedBase
		{
			private ArrayList _resizePoints = new ArrayList();
			private RectangleDrawableElement _parent;

			public Marked(RectangleDrawableElement parent , MarkedParent markedParent , User user)
				:base(markedParent , parent , user)
			{
				_parent = parent;

				// Resize handles on all four sides and all four corners.
				ResizePoint[] points = new ResizePoint[]{new AResizePoint.Bottom() , 
															new AResizePoint.BottomLeft() , 
															new AResizePoint.BottomRight() , 
															new AResizePoint.Left(),
															new AResizePoint.Right(),
															new AResizePoint.Top() , 
															new AResizePoint.TopLeft() , 
															new AResizePoint.TopRight() };

				SetResizePoints(points);
			}

			public override void PaintSelectedIndicatorAndResizePoints(DrawingBoard g)
			{
				g.DrawSelectedElementBorder(_parent._rect);
			}

			protected override RectangleF GetRectabgleForResizePointsPaint()
			{
				return _parent._rect;
			}
		}

		#endregion

	
		#region VarChangeListener class

		private class varChangeListener : VariableChangeListener
		{
			private RectangleDrawableElement _parent;

			public varChangeListener(RectangleDrawableElement parent)
			{
				_parent = parent;
			}

			#region VariableChangeListener Members
			public void ValueChanged()
			{
				_parent.IChanged();
			}

			#endregion
		}

		#endregion
	}
}
