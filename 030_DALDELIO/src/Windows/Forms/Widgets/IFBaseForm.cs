/*
 * Provides a base dialog that shows a source image beside a filtered copy, with OK and Cancel
 * buttons in a bottom panel. The public constructor stores a clone of the caller's image. On Load
 * the form fills the first screen, shrinks that copy to fit, and shows it in both picture boxes.
 * ApplyFilter runs the overridable OnApplyFilter under a wait cursor. By default OnApplyFilter
 * passes a fresh clone of the source through the filter into the right box, and does nothing while
 * the filter is null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DALDELIO.Windows.Forms.Specialized;
using DALDELIO.Drawing.Imaging;
namespace DALDELIO.Windows.Forms.Widgets
{
	public class IFBaseForm : FormWithToolTip
	{
		private const int MARGIN = 10;
		private Image m_img;
		protected Panel m_pnlActions;
		private PictureBox m_picSrc;
		private PictureBox m_picDst;
		protected ImageFilter	m_filter;
		//===========================================================
		private OkButton cmdOK;
		private CancelButton cmdCancel;
		protected Image SrcImage
		{
			get
			{
				return m_img;
			}
			set
			{
				m_img = value;
			}
		}
		//-----------------------------------------------------------------
		protected Image DstImage
		{
			get
			{
				return m_picDst.Image;
			}
			set
			{
				m_picDst.Image = value;
			}
		}
		//-----------------------------------------------------------------
		protected Image SrcClone
		{
			get
			{
				// Garanterar att vi alltid arbetar med en kopia!
				if(m_img == null)   {return null;}
					// Each read returns a new clone, so a filter may alter its input without
					// touching the stored source or the displayed image.
					return (Image)m_img.Clone();
			}
		}
		//-----------------------------------------------------------------
		public ImageFilter Filter
		{
			get
			{
				return m_filter;
			}
		}
		public IFBaseForm(Image img) : this()
		{
			// Klarera bild
			if(img != null)
			{
				// A null image leaves m_img null, which makes the Load handler skip all layout and
				// SrcClone return null.
				m_img = (Image)img.Clone();
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		// ==================================================================
		private void InitializeComponent()
		{
			this.m_picSrc = new System.Windows.Forms.PictureBox();
			this.m_picDst = new System.Windows.Forms.PictureBox();
			this.m_pnlActions = new System.Windows.Forms.Panel();
			this.cmdCancel = new CancelButton();
			this.cmdOK = new OkButton();
			this.m_pnlActions.SuspendLayout();
			this.SuspendLayout();
			this.m_picSrc.BackColor = System.Drawing.Color.Transparent;
			this.m_picSrc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_picSrc.Location = new System.Drawing.Point(8, 8);
			this.m_picSrc.Name = "m_picSrc";
			this.m_picSrc.Size = new System.Drawing.Size(136, 176);
			this.m_picSrc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_picSrc.TabIndex = 30;
			this.m_picSrc.TabStop = false;
			this.m_picDst.BackColor = System.Drawing.Color.Transparent;
			this.m_picDst.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_picDst.Location = new System.Drawing.Point(152, 8);
			this.m_picDst.Name = "m_picDst";
			this.m_picDst.Size = new System.Drawing.Size(136, 176);
			this.m_picDst.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_picDst.TabIndex = 31;
			this.m_picDst.TabStop = false;
			this.m_pnlActions.BackColor = System.Drawing.Color.Transparent;
			this.m_pnlActions.Controls.Add( this.cmdCancel );
			this.m_pnlActions.Controls.Add( this.cmdOK );
			this.m_pnlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pnlActions.Location = new System.Drawing.Point(0, 263);
			this.m_pnlActions.Name = "m_pnlActions";
			this.m_pnlActions.Size = new System.Drawing.Size(634, 128);
			this.m_pnlActions.TabIndex = 32;
			this.cmdCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(552, 88);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 32);
			this.cmdCancel.TabIndex = 1;
			this.cmdOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(464, 88);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 32);
			this.cmdOK.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(5.0F, 13.0F);
			this.ClientSize = new System.Drawing.Size(634, 391);
			this.ControlBox = false;
			this.Controls.Add( this.m_pnlActions );
			this.Controls.Add( this.m_picDst );
			this.Controls.Add( this.m_picSrc );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IFBaseForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.IFBaseForm_Load);
			this.m_pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion // Windows Form Designer generated code
		protected  void ApplyFilter()
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				OnApplyFilter();
			}
			catch(Exception lException)
			{
				// Any exception from the filter is shown in a message box instead of propagating,
				// so the cursor below is reset in either case.
				MsgBox.Error(lException);
			}

			Cursor = Cursors.Default;
		}
		//-----------------------------------------------------------------------
		protected virtual void OnApplyFilter()
		{
			if(Filter != null)
			{
				DstImage = Filter.Filter(SrcClone);
			}
		}
		//-----------------------------------------------------------------
		//----------------------------------------------------------
		//
		private IFBaseForm()
		{
			// 
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		private void IFBaseForm_Load(object sender, System.EventArgs e)
		{
			if(DesignMode || m_img == null)  {return;} // Aktiveras endast vid körning
			//
			// placera allt snyggt och fint.
			//
			// hitta skärmupplösning
			Rectangle rc = Screen.AllScreens[0].Bounds;
			// placera i dialogen
			Left	= 0;
			Top		= 0;
			Height	= rc.Height;
			Width	= rc.Width;
			// skriv om bildens storlek så att få med alla delar.
			// dela upp fönstret för att hämta bredden
			int x = (Width - 30) / 2;
			int y = m_pnlActions.Top - 20;
			
			///----------------
			/// Justera bildstorleken
			/// så att den får plats

			// Justera bildens storlek
			if(m_img.Width > x)
			{
				// Both sides are scaled by the same factor to keep the aspect ratio: with x = 945,
				// a 1890x1000 image becomes 945x500.
				float faktor = (float)x/m_img.Width;
				int width = (int)(m_img.Width * faktor);
				int height = (int)(m_img.Height * faktor);
				m_img = ImageFilters.Resize(m_img as Bitmap, width, height);
			}
			// This check runs after the width step, so an image may be shrunk twice, the second
			// time to fit above the action panel.
			if(m_img.Height > y)
			{
				float faktor = (float)y/m_img.Height;
				int width = (int)(m_img.Width * faktor);
				int height = (int)(m_img.Height * faktor);
				m_img = ImageFilters.Resize(m_img as Bitmap, width, height);
			}
			// vi får ta med hela bildens storlek
			int w = m_img.Width;
			int h = m_img.Height;
			// placera och skala bilden
			m_picSrc.Left					= MARGIN;
			m_picSrc.Top					= MARGIN;
			m_picSrc.Width					= w;
			m_picSrc.Height					= h;
			// The right box starts at w + 20, leaving a 10-pixel gap after the left box, which
			// begins at MARGIN.
			m_picDst.Left					= w + 20;
			m_picDst.Top					= MARGIN;
			m_picDst.Width					= w;
			m_picDst.Height					= h;
			m_picSrc.Image					= m_img;
			// The right box gets its own clone, so it does not share an image instance with the
			// left box.
			m_picDst.Image					= SrcClone;
		}
	}
}
