/*
 * Draws text from a pluggable source over an inner borderless Rectangle that paints the background
 * and border. Changes reach this element's listeners from three places: the source, the color,
 * font and alignment properties, and the inner rectangle. The source sizes itself, measuring with
 * the current font through a small calculator adapter. The serialization constructor does not
 * subscribe to the source; OnDeserialization does that afterwards.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using Framework.UI;
using Framework.Variables;

namespace Framework.FormEditor.DrawableElements.Elements
{
	[Serializable()]
	public class Text : SimpleDrawableElementBase, ISerializable, IDeserializationCallback, SimpleDrawableElementFactory
	{
		/// <summary>
		/// Supplies background and border painting; its properties are listed after the text's own
		/// in ShowProperties.
		/// </summary>
		private Rectangle _baseElement;
	
		private TextDrawableElement _textSource;

		private ColorVar _color;
		private FontVar _font;
		private StringAlignmentVar _alignment;


		/// <summary>
		/// Anything that can supply text, a display name, its own properties and its preferred
		/// size; SimpleText is the built-in case.
		/// </summary>
		public interface TextDrawableElement
		{
			string Text{get;}
			string Name{get;}
			void ShowProperties(Area area);
			void AddChangeListener(DrawableElementChangeListener listener);
			SizeF GetPreferredSize(TextSizeCalculator helper);
		}

		public interface TextSizeCalculator
		{
			SizeF GetTextSize(string text);
		}

		public Text(TextDrawableElement textSource)
		{
			// init must run first, because ListenToTextSource subscribes to the text source that init
			// stores.
			init(textSource);
			ListenToTextSource();
		}

		public Text(string text)
		{
			init(new SimpleText(text));
			ListenToTextSource();
		}

		private void init(TextDrawableElement textSource)
		{
			_textSource = textSource;
			_baseElement = new Rectangle();
			// A text element starts without a border; the user can turn it on through the inner
			// rectangle's properties.
			_baseElement.ShowBorder = false;

			AddProperty(_color = new ColorVar("Text Color" , Color.Black));
			AddProperty(_font = new FontVar("Font"));
			AddProperty(_alignment = new StringAlignmentVar("Alignment"));
		}

		public void ListenToTextSource()
		{
			// Text source changes go to the shared adapter, which calls VarChanged and so notifies
			// this element's listeners.
			_textSource.AddChangeListener(_varChange);
		}


		public Font Font
		{
			get{return _font.Val;}
			set{_font.Val = value;}
		}
		
		public StringAlignment  Alignment
		{
			get{return _alignment.Val;}
			set{_alignment.Val = value;}
		}

		public override void Paint(DrawingBoard g , RectangleF rect)
		{
			// Background and border are drawn first so the string lands on top of them.
			_baseElement.Paint(g , rect);
			using (StringFormat format = GetStringFormat())
				g.DrawString(_text , _font.Val , _color.Val , rect , format);
		}

		private StringFormat GetStringFormat()
		{
			StringFormat format = new StringFormat();
			format.Alignment = _alignment.Val;
			return format;
		}

		private string _text{get{return _textSource.Text;}}
		
		public override void ShowProperties(Area area)
		{
			_textSource.ShowProperties(area);
			base.ShowProperties(area);
			_baseElement.ShowProperties(area);
		}

		public override void AddChangeListener(DrawableElementChangeListener listener)
		{
			// The listener is also registered on the inner rectangle, so edits to its back color
			// or border reach the same listener.
			base.AddChangeListener (listener);
			_baseElement.AddChangeListener(listener);
		}

		public override void RemoveChangeListener(DrawableElementChangeListener listener)
		{
			base.RemoveChangeListener (listener);
			_baseElement.RemoveChangeListener(listener);
		}

		public override string ToString()
		{
			return _textSource.Name;
		}



		#region Serialization

		
		public Text(SerializationInfo info, StreamingContext context)
		{
			// init runs before the variables are read; it builds a fresh inner rectangle, which
			// the stored one then replaces.
			init((TextDrawableElement)info.GetValue("source" , typeof(TextDrawableElement)));
			_baseElement = (Rectangle)info.GetValue("baseElement" , typeof(Rectangle));

			_alignment.DeSerialize(info , "alignment");
			_color.DeSerialize(info , "color");
			_font.DeSerialize(info , "font");
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			_alignment.Serialize(info , "alignment");
			_color.Serialize(info , "color");
			_font.Serialize(info , "font");

			info.AddValue("baseElement" , this._baseElement);
			info.AddValue("source" , this._textSource);
		}

		// This is called after the serialization constructore all others the object has been builed
		public void OnDeserialization(Object sender)
		{
			ListenToTextSource();
		}


		#endregion

		public override SizeF GetPreferredSize(SizeCalcualtorHelper helper)
		{
			// The text source decides the size and calls back into the calculator, which measures
			// with this element's current font.
			return _textSource.GetPreferredSize(new myTextSizeCalculator(this , helper));
		}


		private class myTextSizeCalculator : TextSizeCalculator
		{
			private Text _parent;
			private SizeCalcualtorHelper _helper;

			public myTextSizeCalculator(Text parent , SizeCalcualtorHelper helper)
			{
				_parent = parent;
				_helper = helper;
			}

			public SizeF GetTextSize(string text)
			{
				return _helper.CalcStringSize(text , _parent._font.Val);
			}
		}

		public bool ShowBorder
		{
			get{return _baseElement.ShowBorder;}
			set{_baseElement.ShowBorder = value;}
		}

		#region factory interface

		public SimpleDrawableElement CreateDrawableElement()
		{
			// New elements created from the list start with the literal text "Text" in a
			// SimpleText source.
			return new Text("Text");
		}

		#endregion

		public void RemoveMe()
		{
			// Reports deletion to this element's listeners along the same adapter path that
			// carries change notices.
			_varChange.ElementDeleted();
		}


		// ------ Simple Text that is a TextDrawableElement

		[Serializable()]
		public class SimpleText : TextDrawableElement , ISerializable
		{
			private StringVar _text;

			public SimpleText(string text)
			{
				init();
				_text.Val = text;
			}

			private void init()
			{
				_text = new StringVar("Text" , "text");
			}

			public string Text
			{
				get{return _text.Val;}
				set{_text.Val = value;}
			}

			public string Name
			{
				get{return MultiLengualSupport.Translate("Simple Text");}
			}

			public void ShowProperties(Area area)
			{
				area.Add(_text);
			}

			public void AddChangeListener(DrawableElementChangeListener listener)
			{
				// Each call adds a new bridge object to the text variable, so registering the same
				// listener twice adds two bridges.
				_text.AddChangeListener(new VariableChangeBridgeToDrawableElementChange(listener));
			}

			#region Serialization

			public SimpleText(SerializationInfo info, StreamingContext context)
			{
				init();

				_text.DeSerialize(info , "text");
			}

			public void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				_text.Serialize(info, "text");
			}
			#endregion


			public SizeF GetPreferredSize(TextSizeCalculator helper)
			{
				return helper.GetTextSize(_text.Val);
			}
		}
	}
}
