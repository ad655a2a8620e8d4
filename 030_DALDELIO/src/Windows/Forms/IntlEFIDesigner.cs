/*
 * Sets the design-time behaviour of a control. In the designer it can be moved and resized from
 * any side, and a fixed set of properties is hidden from the property grid.
 */
using System.Collections;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	public class IntlEFIDesigner : ControlDesigner
	{
		public IntlEFIDesigner() {}

		public override SelectionRules SelectionRules
		{
			get { return SelectionRules.Moveable|SelectionRules.Visible|SelectionRules.TopSizeable|SelectionRules.BottomSizeable|SelectionRules.LeftSizeable|SelectionRules.RightSizeable; }
		}

		protected override void PostFilterProperties(IDictionary Properties) 
		{		
			// Removing a name the dictionary lacks leaves it unchanged, so a control without some
			// of these properties is still handled.
			Properties.Remove("AllowDrop");
			Properties.Remove("AutoScroll");
			Properties.Remove("AutoScrollMargin");
			Properties.Remove("AutoScrollMinSize");
			Properties.Remove("BackgroundImage");
			Properties.Remove("ContextMenu");
			Properties.Remove("FlatStyle");
			Properties.Remove("Image");
			Properties.Remove("ImageAlign");
			Properties.Remove("ImageIndex");
			Properties.Remove("ImageList");
			Properties.Remove("RightToLeft");
			Properties.Remove("TextAlign");
		}
	}
}
