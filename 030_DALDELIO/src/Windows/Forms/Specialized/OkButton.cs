/*
 * Configures a BaseButton as an Ok button. The constructor first loads the icon and control name
 * through InitializeComponent. It then sets the caption and a ForestGreen outline style that fills
 * green with white text on hover.
 */
using System.ComponentModel;  // for Designer attribute

namespace DALDELIO.Windows.Forms.Specialized
{
    /// <summary>
    ///     Common Ok button.
    /// </summary>
    [Description("Common OK button")]
    [Designer(typeof(SpecializedButtonDesigner))]
    [System.Drawing.ToolboxBitmap(typeof(OkButton), "DALDELIO.Windows.Forms.Specialized.OkButton.bmp")]
    [ToolboxItem(true)]
    public class OkButton : BaseButton
    {
        /// <summary>
        ///     Constructor of OkButton.
        /// </summary>
        public OkButton()
        {
           // Runs first so that the caption and colors assigned afterwards take precedence over
           // anything the resource setup assigns.
           InitializeComponent();
            Text = "Ok";
            NormalBackColor = System.Drawing.Color.Transparent;
            NormalForeColor = System.Drawing.Color.ForestGreen;
            NormalBorderColor = System.Drawing.Color.ForestGreen;

            HoverBackColor = System.Drawing.Color.ForestGreen;
            HoverForeColor = System.Drawing.Color.White;
            HoverBorderColor = System.Drawing.Color.ForestGreen;
        }
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OkButton));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OkButton";
        }
    }
}
