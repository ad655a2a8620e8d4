/*
 * Adds an optional picture to the FormHeader drawing. The header first paints its usual
 * background, then draws the image over it at the top-left corner.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	[ToolboxItem(true)]
	[Description("Wizard-like forms header with background image support")]
	[ToolboxBitmap( typeof(ImageFormHeader), "DALDELIO.Windows.Forms.LRControl.bmp")]
	public class ImageFormHeader : FormHeader
	{
		private System.Drawing.Image m_backgroundImage;
		public System.Drawing.Image BackgroundImage
		{
			get{return m_backgroundImage;}
			set
			{
				m_backgroundImage = value;
				// Invalidate asks for a repaint, so a new or cleared image shows at once.
				this.Invalidate();
			}
		}

		public ImageFormHeader()
		{
		}

		/// <summary>
		/// Draws the header's background.
		/// </summary>
		protected override void DrawBackground(Graphics g)
		{
			base.DrawBackground(g);

			// With no image set, the header looks the same as its base.
			if( m_backgroundImage == null )
				return;

			// draw the background image
			g.DrawImage(m_backgroundImage, 0,0);
		}
	}
}
