/*
 * A designer for the image/text button that hides properties from the property grid. These include
 * BackColor, ForeColor, Font and Cursor, whose look the button drives through its own Normal and
 * Hover color properties and the defaults set in its constructor.
 */
using System.Collections.Generic;
using System.Windows.Forms.Design;

namespace DALDELIO.Windows.Forms
{
  public class BaseButtonDesigner : ControlDesigner
  {
    protected override void PostFilterProperties(System.Collections.IDictionary Properties)
    {
      Properties.Remove("AllowDrop");
      Properties.Remove("AutoScroll");
      Properties.Remove("AutoScrollMargin");
      Properties.Remove("AutoScrollMinSize");
      Properties.Remove("BackgroundImage");
      // Removal is by name, and names not present leave the dictionary unchanged.
      Properties.Remove("BackColor");
      Properties.Remove("ContextMenu");
      Properties.Remove("Cursor");
      Properties.Remove("FlatStyle");
      Properties.Remove("Font");
      Properties.Remove("ForeColor");
      Properties.Remove("ImageAlign");
      Properties.Remove("ImageIndex");
      Properties.Remove("ImageList");
      Properties.Remove("RightToLeft");
      Properties.Remove("TextAlign");
    }
  }
}
