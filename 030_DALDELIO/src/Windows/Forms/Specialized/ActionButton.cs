using System.ComponentModel;
using System.Drawing;

namespace DALDELIO.Windows.Forms.Specialized
{
	/// <summary>
	/// Common iconless action button: the name the forms use for BaseActionButton.
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.ActionButton), "DALDELIO.Windows.Forms.Specialized.ActionButton.bmp"),System.ComponentModel.Description("Common iconless action button"),ToolboxItem(true),Designer(typeof(BaseButtonDesigner))]
	public class ActionButton : BaseActionButton
	{
		public ActionButton()
		{
			this.Name = "ActionButton";
		}
	}
}
