/*
 * Draws a two-pixel etched separator, a dark gray top row over a white bottom row, and forces the
 * height back to 2 after every resize so only the width can change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.UI.WindowsForms
{
	public class HorizontalLine : System.Windows.Forms.UserControl
	{
		public HorizontalLine()
		{
			this.Height = 2;
		}

		#region Methods

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawLine( Pens.DarkGray , 0 , 0 , this.ClientRectangle.Width, 0 );
			e.Graphics.DrawLine( Pens.White , 0 , 1 , this.ClientRectangle.Width, 1 );
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			this.Height = 2;
		}
		#endregion

	}
}
