using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Header panel of the library's dialogs: a bold title with a message below it, and an image
	/// (or else an icon) at the right. It docks at the top of its form (its designer hides Dock);
	/// derived headers paint their own background.
	/// </summary>
	[ToolboxItem(false)]
	public class FormHeader : UserControl
	{
		private string m_title = "";
		private string m_message = "";
		private Icon m_icon;
		private Image m_image;
		/// <summary>
		/// Default left and top of the title, in pixels from the header's corner.
		/// </summary>
		private Point m_textStartPosition = new Point(15, 15);
		private Font m_titleFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);

		public FormHeader()
		{
			// UserPaint with double buffering draws the whole header in OnPaint without flicker;
			// ResizeRedraw repaints it on a resize, because the picture sits at the right edge and
			// the message's width follows Width.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Dock = DockStyle.Top;
		}

		[Category("Appearance"), Description("Title of the header")]
		public string Title
		{
			get { return m_title; }
			set { m_title = value; Invalidate(); }
		}

		[Category("Appearance"), Description("Message shown under the title")]
		public string Message
		{
			get { return m_message; }
			set { m_message = value; Invalidate(); }
		}

		[Category("Appearance"), Description("Icon shown at the right when there is no image")]
		public Icon Icon
		{
			get { return m_icon; }
			set { m_icon = value; Invalidate(); }
		}

		[Category("Appearance"), Description("Image shown at the right")]
		public Image Image
		{
			get { return m_image; }
			set { m_image = value; Invalidate(); }
		}

		[Category("Appearance"), Description("Where the title starts")]
		public Point TextStartPosition
		{
			get { return m_textStartPosition; }
			set { m_textStartPosition = value; Invalidate(); }
		}

		[Category("Appearance"), Description("Font of the title")]
		public Font TitleFont
		{
			get { return m_titleFont; }
			set { m_titleFont = value; Invalidate(); }
		}

		/// <summary>
		/// Draws the header's background.
		/// </summary>
		protected virtual void DrawBackground(Graphics g)
		{
			using (Brush brush = new SolidBrush(BackColor))
			{
				g.FillRectangle(brush, ClientRectangle);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			DrawBackground(g);
			// Right edge left for the message: an 8 px margin, less the picture's width. E.g.
			// Width 400 and a 48 px image give right = 344.
			int right = Width - 8;
			if (m_image != null)
			{
				right -= m_image.Width;
				// Centred vertically in the header.
				g.DrawImage(m_image, right, (Height - m_image.Height) / 2);
			}
			else if (m_icon != null)
			{
				right -= m_icon.Width;
				g.DrawIcon(m_icon, right, (Height - m_icon.Height) / 2);
			}
			using (Brush brush = new SolidBrush(ForeColor))
			{
				g.DrawString(m_title, m_titleFont, brush, m_textStartPosition.X, m_textStartPosition.Y);
				// The message starts 4 px below the title line, measured with the Graphics in use.
				float top = m_textStartPosition.Y + m_titleFont.GetHeight(g) + 4;
				int left = m_textStartPosition.X + 10;
				// The rectangle makes the message wrap; it ends 8 px before the picture. With the
				// defaults, left = 25, so right 344 gives a width of 311.
				g.DrawString(m_message, Font, brush, new RectangleF(left, top, right - 8 - left, Height - top));
			}
		}
	}
}
