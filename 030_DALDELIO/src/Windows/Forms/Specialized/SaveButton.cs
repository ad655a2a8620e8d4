/*
 * Derives a Save button from CancelButton. It loads its icon through ComponentResourceManager and
 * gives it a SteelBlue outline that fills blue with white text on hover.
 */
using System.ComponentModel;  // for Designer attribute
using System.Drawing;

namespace DALDELIO.Windows.Forms.Specialized
{
	/// <summary>
	/// Common Save button.
	/// </summary>
	[Description("Common Save button")]
    [Designer(typeof(SpecializedButtonDesigner))]
    [ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(SaveButton), "DALDELIO.Windows.Forms.Specialized.SaveButton.bmp")]
    public class SaveButton : CancelButton
	{
		/// <summary>
		/// Constructor of SaveButton.
		/// </summary>
		public SaveButton()
		{
            InitializeComponent();
			Text = "Save";
            // These assignments run after the CancelButton constructor, so for each of these six
            // color properties the SteelBlue scheme wins over the inherited values.
            NormalBackColor = System.Drawing.Color.Transparent;
            NormalForeColor = System.Drawing.Color.SteelBlue;
            NormalBorderColor = System.Drawing.Color.SteelBlue;

            HoverBackColor = System.Drawing.Color.SteelBlue;
            HoverForeColor = System.Drawing.Color.White;
            HoverBorderColor = System.Drawing.Color.SteelBlue;
		}
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveButton));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SaveButton";
        }
	}
}
