/*
 * Adapts a GDI+ Graphics to the drawing-board and size-calculator interfaces that canvases draw
 * and measure through. Coordinates are millimetres, since the Graphics is switched to millimetre
 * page units, and the drawing calls pass their shapes through OffSet, which mirrors them across
 * the board width for right-to-left canvases and then shifts them by the offset. The conversion
 * methods go between mouse pixels and millimetres using the Graphics DPI. The nested print command
 * paints a canvas once into a stored drawing and replays it onto each printer Graphics at a given
 * offset, with page numbers set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using Framework.Printing;

namespace Framework.FormEditor
{
	public class GraphicsBridgeToDrawingBoard : DrawingBoard,SizeCalcualtorHelper, IDisposable
	{
		private Graphics _g;
		private PointF _offset;
		private float _width;
		private bool _rightToLeft;
		/// <summary>
		/// Page values shown by DrawPageInfo; both stay 1 until SetPageNum is called.
		/// </summary>
		private int _pageNum = 1;
		private int _totalNumberOfPages = 1;

		public GraphicsBridgeToDrawingBoard(Graphics g,float width, bool rightToLeft) 
		{
			init(g,new PointF(),width,rightToLeft);
		}
		
		public GraphicsBridgeToDrawingBoard(Graphics g,PointF offset,float width, bool rightToLeft) 
		{
			init(g,offset,width,rightToLeft);
		}

		/// <summary>
		/// Borrows a throwaway control's Graphics for the screen DPI, with no offset and zero
		/// width.
		/// </summary>
		public GraphicsBridgeToDrawingBoard()
		{
			Control c = new Control();
			init(c.CreateGraphics(),new PointF(),0,false);
			c.Dispose();
		}

		private void init(Graphics g,PointF offset,float width, bool rightToLeft)
		{
			_g = g;
			// From here on, coordinates and pen widths given to the Graphics are millimetres.
			_g.PageUnit = GraphicsUnit.Millimeter; 
			_offset = offset;
			_width = width;
			_rightToLeft = rightToLeft;
		}

		public GraphicsBridgeToDrawingBoard(Graphics g,float y, float width, bool rightToLeft) 
		{
			init(g, new PointF(0,y), width, rightToLeft);
		}
		public void DrawSelectRectangle(RectangleF rect)
		{
			Pen p = new Pen(Color.Gray);
			DrawRectangle(p,OffSet(rect));
			p.Dispose();
		}

		private void DrawRectangle(Pen p,RectangleF rect)
		{
			_g.DrawRectangle(p, rect.X, rect.Y, rect.Width, rect.Height);
		}
		
		public void DrawSimulatedRectangle(RectangleF rect)
		{
			DrawRectangle(GetSimulationColor(),OffSet(rect));
		}
		public void DrawSimulatedLine(PointF a, PointF b) 
		{
			_g.DrawLine(GetSimulationColor(), OffSet(a) , OffSet(b));
		}
		/// <summary>
		/// Draws a filled black square with white top and left edges and grey bottom and right
		/// edges, 0.2 mm wide, for a raised look.
		/// </summary>
		public void DrawResizePoint(RectangleF r) 
		{
			r = OffSet(r);
			_g.FillRectangle(Brushes.Black, r);
			Pen lightPen = new Pen(Color.White,0.2f);
			Pen darkPen =new Pen(Color.Gray,0.2f);
			_g.DrawLine(lightPen, r.X,r.Y, r.X, r.Y+r.Height);
			_g.DrawLine(lightPen , r.X,r.Y, r.X+r.Width, r.Y );
			_g.DrawLine(darkPen, r.X+r.Width,r.Y+r.Height, r.X, r.Y+r.Height);
			_g.DrawLine(darkPen , r.X+r.Width,r.Y+r.Height, r.X+r.Width, r.Y);

			lightPen.Dispose();
			darkPen.Dispose();
		}
		
		private static Pen GetSimulationColor()
		{
			return Pens.Red;		
		}
		
		public void DrawSelectedElementBorder(RectangleF rect)
		{
			
			Pen p = this.GetSelectedPen();
			// The border is grown by 0.1 mm on each side so it is drawn just outside the element.
			RectangleF r = OffSet(new RectangleF(rect.X-0.1f,rect.Y-0.1f,rect.Width+0.2f,rect.Height+0.2f));
			DrawRectangle(p,r);
			p.Dispose();
		}

		public void DrawSelectedLineBorder(PointF a , PointF b)
		{
			Pen p = GetSelectedPen();
			_g.DrawLine(p,OffSet(a) , OffSet(b));
			p.Dispose();
		}

		private Pen GetSelectedPen()
		{
			return new Pen(Color.Blue,0.5f);
		}
		public void DrawRectangle(Color color, RectangleF rect, float lineWidth) 
		{
			Pen p = new Pen(color, lineWidth); 
			DrawRectangle(p,OffSet(rect));
			p.Dispose();
		}

		public void FillRectangle(Color c, RectangleF rect) 
		{ 
			Brush brush = new SolidBrush(c);
			_g.FillRectangle(brush, OffSet(rect));
			brush.Dispose();
		}
		private RectangleF OffSet(RectangleF r)
		{
			if(_rightToLeft)
			{
				// Mirrors across the board width; with a width of 100, a rectangle at X 10 and 20
				// wide moves to X 70.
				r.X = _width-r.X - r.Width;
			}

			r.Offset(_offset);
			return r;
		}
		private PointF OffSet(PointF r)
		{
			if(_rightToLeft)
			{
				// A point mirrors as width minus X; at width 100, X 10 becomes 90.
				r.X = _width-r.X;
			}

			return Framework.FrameWorkTypes.PointF.OffSet(r,_offset.X,_offset.Y);
		}

		public void DrawString(String text,RectangleF rect)
		{
			_g.DrawString(text,new Font("Arial",12), Brushes.Black,OffSet(rect));
		}

		public void DrawString(string s, Font font, Color color, RectangleF layoutRectangle, StringFormat format)
		{
			Brush brushString = new SolidBrush(color);
			if(_rightToLeft)
			{
				// Under right-to-left, Near and Far swap so text hugs the mirrored side; Center
				// stays. The swap is made on a copy, so the caller's format is left as it was.
				format = (StringFormat)format.Clone();
				format.Alignment =(format.Alignment == StringAlignment.Near)?StringAlignment.Far:
				(format.Alignment == StringAlignment.Far)?StringAlignment.Near:
					format.Alignment;
			}
			_g.DrawString(s,font,brushString,OffSet(layoutRectangle),format);
			brushString.Dispose();
			if(_rightToLeft)
				format.Dispose();
		}

		public void DrawLine(PointF a, PointF b) 
		{
			_g.DrawLine(Pens.Black, OffSet(a), OffSet(b));
		}

		public void DrawLine(PointF a, PointF b, Color c, float width)
		{
			Pen p = new Pen(c, width);
			_g.DrawLine(p, OffSet(a), OffSet(b));
			p.Dispose();
		}

		public PointF ConvertPointToCanvasSizes(float x, float y)
		{
			// Pixels become millimetres and then go through OffSet, so the result is mirrored for
			// right-to-left canvases and shifted by the offset.
			return OffSet(ConvertPointToCanvasSizesWithOutOffSet(x,y));
		}

		private PointF ConvertPointToCanvasSizesWithOutOffSet(float x, float y)
		{
			// Each pixel is 25.4 divided by the DPI millimetres; at 96 DPI, 96 pixels give 25.4
			// mm.
			PointF mouseScale = new PointF(1/(_g.DpiX/25.4F),1/(_g.DpiY/25.4F));
			return new PointF(x*mouseScale.X,y*mouseScale.Y);
		}
		public PointF ConvertPointToCanvasSizes(PointF p)
		{
			return ConvertPointToCanvasSizes(p.X,p.Y);
		}

		public SizeF ConvertSizeToCanvasSizes(SizeF p)
		{
			// Sizes are scaled but get neither mirroring nor offset.
			return new SizeF(ConvertPointToCanvasSizesWithOutOffSet(p.Width,p.Height));
		}

		public Size ConvertSizeFToWorldSize(SizeF size) 
		{
			PointF mouseScale = new PointF(1/(_g.DpiX/25.4F),1/(_g.DpiY/25.4F));
			// Inverse of the pixel conversion, truncated to whole pixels: at 96 DPI, 10 mm is 37.8
			// pixels and becomes 37.
			return new Size((int)(size.Width/mouseScale.X),(int)( size.Height/mouseScale.Y));

		}
		public SizeF CalcStringSize(String s, Font font) 
		{
			// Measured in the Graphics page unit, so in millimetres.
			return _g.MeasureString(s,font);
		}

		public void SetPageNum(int pageNum,int totalNumberOfPages)
		{
			_pageNum = pageNum;	
			_totalNumberOfPages = totalNumberOfPages;
		}

		public void DrawPageInfo(String pageNumFormat,Font font, Color color, RectangleF layoutRectangle, StringFormat format)
		{
			// The format gets the page number as {0} and the page count as {1}.
			DrawString(String.Format(pageNumFormat,_pageNum,_totalNumberOfPages),
				font, color, layoutRectangle , format);
		}
		/// <summary>
		/// Disposes the wrapped Graphics, including one that the caller passed in.
		/// </summary>
		public void Dispose()
		{
			_g.Dispose();
		} 
		public void DrawImage(Image image,RectangleF rect)
		{
			_g.DrawImage(image,OffSet(rect));
		}

		#region printing

		public static GraphicsPrintCommand CreatePrintCommandForCanvas(Canvas c)
		{
			return new myGraphicsPrintCommand(c);
		}

		private class myGraphicsPrintCommand : GraphicsPrintCommand
		{
			
			private StoragebleDrawingBoard _drawingBoard;
			private float _height;
			private float _width;
			private bool _right2Left;

			public myGraphicsPrintCommand(Canvas c)
			{
				_height = c.SizeF.Height;
				_width = c.SizeF.Width;
				_right2Left = c.RightToLeft;
				// The canvas is painted once, at construction, into the stored drawing that Print
				// replays.
				_drawingBoard = new StoragebleDrawingBoard(_height);
				c.Paint(_drawingBoard,false);
			}
			public void Print(Graphics g,float xOffSet, float yOffSet,int pageNum,int totalPages)
			{
				// Each page gets a new bridge at the printer's offset, and page numbers are set
				// before the replay so DrawPageInfo shows them.
				GraphicsBridgeToDrawingBoard db = new GraphicsBridgeToDrawingBoard(g,new PointF(xOffSet,yOffSet),_width,_right2Left);
				db.SetPageNum(pageNum , totalPages);
				_drawingBoard.WriteStoredDrawing(db);
			}
			public float Height
			{
				get
				{
					return _height;
				}
			}
	
		}
		#endregion
	}
}
