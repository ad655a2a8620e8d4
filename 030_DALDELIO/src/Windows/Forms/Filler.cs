/*
 * Transparent, borderless panel that reserves empty space. The constructors set a square size and
 * an edge to dock to.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms {
	/// <summary>
	/// Summary description for Filler.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(Filler),"DALDELIO.Windows.Forms.LRControl.bmp")]
    [System.ComponentModel.Description("Special \"blank\" panel to create spaces"),
    System.ComponentModel.ToolboxItem(true)]
    public class Filler : System.Windows.Forms.Panel {
		public Filler() : base() {
        }

        /// <summary>
        /// Uses a default thickness of 5 pixels.
        /// </summary>
        public Filler(DockStyle aDock)
            : this(5, aDock) {
        }

        public Filler(int aWidth, DockStyle aDock) {
            // Width and height get the same value, so the filler has that thickness whichever edge
            // it docks to.
            Width = aWidth;
            Height = aWidth;
            Dock = aDock;
            BackColor = Color.Transparent;
            BorderStyle = BorderStyle.None;
        }
	}
}
