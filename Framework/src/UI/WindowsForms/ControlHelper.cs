/*
 * Static sizing helpers for WinForms controls: they measure a control to fit its text, and grow a
 * control so that its children fit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Framework.UI.Positioning;

namespace Framework.UI.WindowsForms
{
	using Control=System.Windows.Forms.Control;
	public class ControlHelper
	{
		private ControlHelper()
		{
		}

		public static Size GetSizeAcordingToText( Control c , int extraWidth )
		{
			Graphics g = c.CreateGraphics();
			SizeF textSize = g.MeasureString( c.Text , c.Font );
			g.Dispose();
			// The text size is rounded up and the extra width added, then the border difference
			// between the control and its client area is added back. Example: text of 40.2 by 13.1
			// with extra 15 gives 56 by 14; for a 100 by 30 control with a 96 by 26 client area,
			// the result is 60 by 18.
			Size newControlSize = new Size( (int) Math.Ceiling( textSize.Width ) + extraWidth , (int) Math.Ceiling( textSize.Height ) );
			Size clientArea = c.ClientRectangle.Size;
			newControlSize = new Size( c.Width  + newControlSize.Width  - clientArea.Width ,
									   c.Height + newControlSize.Height - clientArea.Height 	);
			return newControlSize;
		}
		/// <summary>
		/// Overloads are chosen at compile time, so a Label or Button passed as a plain Control
		/// gets no extra width.
		/// </summary>
		public static Size GetSizeAcordingToText( Control c )
		{
			return GetSizeAcordingToText( c , 0 );
		}

		public static Size GetSizeAcordingToText( CheckBox c)
		{
			return GetSizeAcordingToText( c , 35 );
		}
		public static Size GetSizeAcordingToText( System.Windows.Forms.Label c)
		{
			return GetSizeAcordingToText( c , 15 );
		}
		public static Size GetSizeAcordingToText( Button c)
		{
			return GetSizeAcordingToText( c , 20 );
		}

		public static void EnlargeToIncludeInnerControls( Control control )
		{
			int width = 0;
			int height = 0;
			foreach (Control c in control.Controls)
			{
				// The plus one leaves a pixel past each child's far edge.
				width = Math.Max( c.Left + c.Width + 1, width );
				height = Math.Max( c.Top + c.Height + 1, height );
			}

			ControlHelper.EnlargeControlAndParents( control ,  Math.Max( width - control.ClientRectangle.Width , 0) , 
															   Math.Max( height- control.ClientRectangle.Height , 0) 
													);
		}

		public static void EnlargeControlAndParents(Control c , int width , int height)
		{
			Control currentControl = c;
			// Fill-docked controls take their size from their parent, so the growth is applied to
			// the first ancestor that is not fill-docked.
			while (currentControl.Dock == DockStyle.Fill ) 
				currentControl = currentControl.Parent;

			currentControl.Width += width;
			currentControl.Height += height;
		}
	}
}
