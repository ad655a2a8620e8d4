using System;
using System.Windows.Forms;
using System.Drawing;
 
namespace DALDELIO.Windows.Forms.Widgets
{	
	/// <summary>Image drawer/viewer panel with memory leaks helpers control</summary>
	// It is derived from the PictureBox class. Simply change the PictureBox to ImageDrawerPanel so
	// the control will be inherited from this control.
	[System.ComponentModel.ToolboxItem(true)]
	[ToolboxBitmap(typeof(ImageDrawerPanel),"DALDELIO.Windows.Forms.LRControl.bmp")]
    [System.ComponentModel.Description("Image drawer/viewer panel with memory leaks helpers control")]
	public class ImageDrawerPanel : PictureBox
	{		
		/// <summary>
		/// Handlers receive the exception thrown while a window message was processed.
		/// </summary>
		public delegate void ErrorEventHandler(Exception e);
		
		/// <summary> Event raised in case of error </summary>		
		public event ErrorEventHandler Error;

		private bool m_error;

		/// <summary>Catches exceptions raised while processing window messages
		/// and reports them through the Error event</summary>
		protected override void WndProc(ref Message m)
		{
			// Any exception from painting or other message processing is swallowed here, so with
			// no Error subscriber it simply disappears.
			try
			{
				base.WndProc (ref m);
			}
			catch (Exception ex)
			{
				// The flag stops a failure raised while a handler is running from re-entering and
				// reporting again; the message is dropped instead.
				if (m_error) return;
				m_error = true;
				if (Error != null)	Error(ex);
				m_error = false;
			}
		}
	}
}
