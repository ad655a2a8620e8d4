using System.ComponentModel;
using System.Drawing;

namespace DALDELIO.Windows.Forms.Specialized
{
	/// <summary>
	/// Common e-mail button; keeps ActionButton's blue colours.
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.EMailButton), "DALDELIO.Windows.Forms.Specialized.ActionButton.bmp"),System.ComponentModel.Description("Common e-mail button"),ToolboxItem(true),Designer(typeof(SpecializedButtonDesigner))]
	public class EMailButton : ActionButton
	{
		public EMailButton()
		{
			// Runs after ActionButton's constructor, so this name and text replace its own.
			this.Name = "EMailButton";
			Text = "e-mail";
		}
	}
}
