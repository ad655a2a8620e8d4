/*
 * A Filler docked to the left that passes its width to the base; the parameterless constructor
 * uses a width of 5.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace DALDELIO.Windows.Forms
{
	[ToolboxItem(true)]
	[Description("Spaces creator for left-side docking panels")]
	[ToolboxBitmap( typeof(LeftFiller), "DALDELIO.Windows.Forms.LRControl.bmp")]
	public class LeftFiller : Filler
	{
		public LeftFiller() : this(5){}
		public LeftFiller(int width) : base(width, DockStyle.Left) {}
	}
}
