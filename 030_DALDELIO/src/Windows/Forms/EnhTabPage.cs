/*
 * Tab page that supports a transparent back colour and lets Shared.LayoutManager paint its
 * background, using default painting only when the manager declines.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DALDELIO.Win32;
namespace DALDELIO.Windows.Forms
{
	[Description("Enhanced tag control to use with the enhanced tag control"),
	ToolboxItem(true)]
	public class EnhTabPage:TabPage
	{
		public EnhTabPage()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
		}
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (!Shared.LayoutManager.DrawBackground(this,pevent.Graphics))
				base.OnPaintBackground (pevent);
		}
	}
}
