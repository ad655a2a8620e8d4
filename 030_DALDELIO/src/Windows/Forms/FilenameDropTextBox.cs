/*
 * Text box that takes a file name by drag and drop. While a drag carries file-drop data,
 * OnDragOver reports the Copy effect. On drop, FileLib.GetDragDropFilename extracts a name from
 * the drop data and writes it to Text.
 */
using DALDELIO.IO;
namespace DALDELIO.Windows.Forms {
	/// <summary>
	/// Summary description for FilenameDropTextBox.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(FilenameDropTextBox), "DALDELIO.Windows.Forms.FilenameDropTextBox.bmp")]
    [System.ComponentModel.Description("Filename selection input box with drag&drop support"),
    System.ComponentModel.ToolboxItem(true)]
    public class FilenameDropTextBox : TextBoxWithToolTip {
		public FilenameDropTextBox() : base() {
			this.AllowDrop = true;
			// Caps typed or pasted input at 255 characters.
			this.MaxLength = 255;
			this.Text = "";
			this.WordWrap = false;

			ToolTip = "0_LR.Windows.Forms.FilenameDropTextBox.Tooltip";
		}

		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs e) {
			base.OnDragDrop(e);

			string Filename = FileLib.GetDragDropFilename(e);
			// When no name can be extracted from the drop, the existing text stays.
			if (Filename != null)
				this.Text = Filename;
		}

		protected override void OnDragOver(System.Windows.Forms.DragEventArgs e) {
			base.OnDragOver(e);
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
				e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}
	}
}
