/*
 * Hides a fixed list of inherited properties from the design-time property grid by removing their
 * entries from the dictionary that the designer framework passes in after its own filtering.
 */
namespace DALDELIO.Windows.Forms
{
  public class BarcodeControlDesigner : global::System.Windows.Forms.Design.ControlDesigner
  {
    protected override void PostFilterProperties(global::System.Collections.IDictionary Properties)
    {
      // Removal is by property name; under the IDictionary contract, a name that is not present
      // leaves the dictionary unchanged. Unlike the button designer, this list also hides Enabled.
      Properties.Remove((object) "AllowDrop");
      Properties.Remove((object) "AutoScroll");
      Properties.Remove((object) "AutoScrollMargin");
      Properties.Remove((object) "AutoScrollMinSize");
      Properties.Remove((object) "BackgroundImage");
      Properties.Remove((object) "ContextMenu");
      Properties.Remove((object) "Enabled");
      Properties.Remove((object) "FlatStyle");
      Properties.Remove((object) "Image");
      Properties.Remove((object) "ImageAlign");
      Properties.Remove((object) "ImageIndex");
      Properties.Remove((object) "ImageList");
      Properties.Remove((object) "RightToLeft");
      Properties.Remove((object) "TextAlign");
    }
  }
}
