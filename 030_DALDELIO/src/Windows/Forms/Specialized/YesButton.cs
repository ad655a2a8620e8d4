/*
 * Derives a Yes button from OkButton. The OkButton constructor runs first and applies its green
 * scheme, then this one loads its own icon and switches the caption to Yes.
 */
#region Using directives
using System.ComponentModel;
using System.Drawing;
#endregion

namespace DALDELIO.Windows.Forms.Specialized
{
	[Description("Common Yes button")]
    [Designer(typeof(SpecializedButtonDesigner))]
    [ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(YesButton), "DALDELIO.Windows.Forms.Specialized.OkButton.bmp")]
	public class YesButton : OkButton
	{
		/// <summary>
		/// Constructor of YesButton.
		/// </summary>
		public YesButton()
		{
            InitializeComponent();
			Text = "Yes";
		}
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(YesButton));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "YesButton";
        }
	}
}
