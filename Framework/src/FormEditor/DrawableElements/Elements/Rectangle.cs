/*
 * Draws a filled rectangle with an optional border and acts as its own factory for the element
 * list. Its four properties are registered through AddProperty, so every edit reaches VarChanged,
 * which sets which border settings are editable and then notifies listeners.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using Framework.UI;
using Framework.Variables;

namespace Framework.FormEditor.DrawableElements.Elements
{
	[Serializable()]
	public class Rectangle : SimpleDrawableElementBase , ISerializable , SimpleDrawableElementFactory
	{
		private ColorVar _backColor;
		private ColorVar _lineColor;
		private FloatVar _lineWidth;
		private BoolVar _showBorder;

		public Rectangle()
		{
			init();
		}

		/// <summary>
		/// Shared by both constructors; the serialization constructor relies on it to create the
		/// variables before reading them.
		/// </summary>
		private void init()
		{
			AddProperty(_backColor = new ColorVar("Back Color" , Color.Transparent));
			AddProperty(_showBorder = new BoolVar("Show Border" , true));
			AddProperty(_lineColor = new ColorVar("Border Color" , Color.Black));
			AddProperty(_lineWidth = new FloatVar("Border Width" , .1f , 2));
		}


		public bool ShowBorder
		{
			get{return _showBorder.Val;}
			set{_showBorder.Val = value;}
		}

		public override void Paint(DrawingBoard g, RectangleF rect)
		{
			g.FillRectangle(_backColor.Val , rect);
			if (ShowBorder)
				g.DrawRectangle(_lineColor.Val , rect , _lineWidth.Val);
		}

		/// <summary>
		/// Border color and width stay editable only while Show Border is on; the base call then
		/// passes the change on to listeners.
		/// </summary>
		protected override void VarChanged()
		{
			bool enabled = ShowBorder;
			_lineColor.Enabled = enabled;
			_lineWidth.Enabled = enabled;
			
			base.VarChanged ();
		}

		public override string ToString()
		{
			return MultiLengualSupport.Translate("Rectangle");
		}


		#region Serialization

		public Rectangle(SerializationInfo info, StreamingContext context)
		{
			init();
			
			// These keys must match the ones written by GetObjectData.
			_backColor.DeSerialize(info , "bc");
			_lineColor.DeSerialize(info , "lc");
			_lineWidth.DeSerialize(info , "lw");
			_showBorder.DeSerialize(info, "sb");
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			_backColor.Serialize(info , "bc");
			_lineColor.Serialize(info , "lc");
			_lineWidth.Serialize(info , "lw");
			_showBorder.Serialize(info , "sb");
		}
		#endregion

		#region factory interface

		public SimpleDrawableElement CreateDrawableElement()
		{
			// Returns a fresh instance with default values, so the instance held in the element
			// list stays a template.
			return new Rectangle();
		}

		#endregion

		
		/// <summary>
		/// Fixed at 20 by 5, whatever the helper would measure.
		/// </summary>
		public override SizeF GetPreferredSize(SizeCalcualtorHelper helper)
		{
			return new SizeF(20,5);
		}


	}
}
