/*
 * Derives a Stop button from CancelButton. It keeps the inherited colors and adds its own icon,
 * control name and caption.
 */
using System.ComponentModel;  // for Designer attribute

namespace DALDELIO.Windows.Forms.Specialized
{
	/// <summary>
	/// Common Stop button.
	/// </summary>
	[Description("Common Stop button")]
	[Designer(typeof(SpecializedButtonDesigner))]
    [ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(StopButton), "DALDELIO.Windows.Forms.Specialized.StopButton.bmp")]
	public class StopButton : CancelButton
	{
        /// <summary>
        ///     Constructor of StopButton.
        /// </summary>
        public StopButton()
        {
            InitializeComponent();
            // Assigned after the CancelButton constructor has run, so Stop overrides the inherited
            // caption.
            Text = "Stop";
        }
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StopButton));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "StopButton";
            this.Text = "Stop";
        }
    }
}
