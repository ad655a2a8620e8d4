/*
 * Derives an Open button from ActionButton. It keeps the base styling, loads only its own icon and
 * name, and then replaces the caption with Open.
 */
#region Using directives

using System.ComponentModel;  // for Designer attribute

#endregion

namespace DALDELIO.Windows.Forms.Specialized
{
	/// <summary>
	/// Common Open button.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(OpenButton), "DALDELIO.Windows.Forms.Specialized.OpenButton.bmp")]
	[Description("Common Open button")]
	[Designer(typeof(SpecializedButtonDesigner))]
	[ToolboxItem(true)]
	public class OpenButton : ActionButton
	{
       
		/// <summary>
		/// Constructor of OpenButton.
		/// </summary>
		public OpenButton()
		{
            InitializeComponent();
			// Assigned after the ActionButton constructor has run, so this replaces any caption
			// the base set.
			Text = "Open";
		}
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenButton));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OpenButton";
        }
	}
}
