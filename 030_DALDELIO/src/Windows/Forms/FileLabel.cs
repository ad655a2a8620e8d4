/*
 * Button subclass that paints its text like a label and shortens long paths with an ellipsis.
 */
namespace DALDELIO.Windows.Forms {
	/// <summary>
	/// Summary description for FileLabel.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Label))]
    [System.ComponentModel.Description("Label to display filenames and paths"),
    System.ComponentModel.ToolboxItem(true)]
    public class FileLabel : System.Windows.Forms.Button {
		public FileLabel() : base() {
		}

		/// <summary>
		/// Paints only the background, not the normal button face. It then draws Text on a single
		/// line inside the whole client rectangle and trims the middle of a path with an ellipsis
		/// when it does not fit.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			base.OnPaintBackground(e);

			System.Drawing.Graphics g = e.Graphics;

			System.Drawing.StringFormat format = new System.Drawing.StringFormat();
			format.Trimming = System.Drawing.StringTrimming.EllipsisPath;
			format.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;

			System.Drawing.Brush brush = new System.Drawing.SolidBrush(this.ForeColor);

			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, this.Width, this.Height);

			g.DrawString(this.Text, this.Font, brush, rect, format);

			brush.Dispose();
		}
	}
}
