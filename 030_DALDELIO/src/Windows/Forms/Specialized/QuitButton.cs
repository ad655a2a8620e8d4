/*
 * Derives a Quit button from CloseButton. It inherits the look and behaviour and changes only the
 * control name and the caption.
 */
using System.ComponentModel;
using System.Drawing;

namespace DALDELIO.Windows.Forms.Specialized
{
    /// <summary>
	/// Common Quit button.
	/// </summary>
	[Description("Common Quit button")]
    [Designer(typeof(DALDELIO.Windows.Forms.SpecializedButtonDesigner))]
    [ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.QuitButton), "DALDELIO.Windows.Forms.Specialized.CloseButton.bmp")]
    public class QuitButton : CloseButton
	{
		/// <summary>
		/// Constructor of QuitButton.
		/// </summary>
		public QuitButton()
		{
            InitializeComponent();
			// Runs after the CloseButton constructor, so Quit replaces the inherited caption.
			Text = "Quit";
		}
        private void InitializeComponent()
        {
            this.Name = "QuitButton";
        }
	}
}
