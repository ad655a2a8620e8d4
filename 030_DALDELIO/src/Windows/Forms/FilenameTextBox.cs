/*
 * Composite control pairing a borderless filename text box with a small browse button inside a
 * sunken 3D border. A file comes either from the dialog opened by the overridable SelectFile,
 * passed through GetText, or from typing. FileSelected is raised after each Text assignment and
 * after typed edits once focus leaves. The control's height is forced to PreferredHeight, and
 * layout sizes the button to fit inside it.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
namespace DALDELIO.Windows.Forms
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(FilenameTextBox),"FilenameTextBox.bmp")]
	[Description("File selection textbox")]
	[DefaultEvent("FileSelected")]
	public class FilenameTextBox:BaseControl
	{
		public event FileSelectedEventHandler FileSelected;

		private const int INNER_MARGIN_X=2;
		private const int INNER_MARGIN_Y=2;
		private FilenameDropTextBox m_txtFilename;
		private Button btnSelectFile;
		private int _FilterIndex=1;
		private string _Filter="All files (*.*)|*.*";
		/// <summary>
		/// InitializeComponent must run first because the Tooltip, ForeColor and BackColor setters
		/// write through to m_txtFilename.
		/// </summary>
		public FilenameTextBox()
		{
            InitializeComponent();
            SetStyle(ControlStyles.FixedHeight,true);
            this.SetStyle(ControlStyles.Selectable,true);
			Tooltip="0_LR.Windows.Forms.FilenameTextBox.Tooltip";
			ForeColor=SystemColors.WindowText;
			BackColor=SystemColors.Window;
		}
		public override void Localize()
		{
			m_txtFilename.Localize();
			base.Localize ();
		}
		[
		Browsable(true),
		DefaultValue(typeof(SystemColors),"WindowText")
		]
		public override Color ForeColor
		{
			get{return base.ForeColor;}
			set
			{
				base.ForeColor=value;
				m_txtFilename.ForeColor=value;
			}
		}
		[
		Browsable(true),
		DefaultValue(typeof(SystemColors),"Window")
		]
		public override Color BackColor
		{
			get{return base.BackColor;}
			set
			{
				base.BackColor=value;
				m_txtFilename.BackColor=value;
			}
		}
		[Browsable(true)]
		public override Font Font
		{
			get{return base.Font;}
			set
			{
				base.Font=value;
				m_txtFilename.Font=value;
			}
		}
		[Browsable(true)]
		public override string Text
		{
			get{return m_txtFilename.Text;}
			set
			{
				// Assigning Text triggers the inner TextChanged, which sets m_changed.
				// OnFileSelected then clears it, so a later Leave does not raise the event a
				// second time.
				m_txtFilename.Text=value;
				OnFileSelected(Text);
			}
		}
		[Browsable(true)]
		public string Tooltip
		{
			get
			{
				return m_txtFilename.ToolTip;
			}
			set
			{
				m_txtFilename.ToolTip=value;
			}
		}
		private bool m_saveMode;
		[Browsable(true)]
		public bool SaveFileMode
		{
			get{return m_saveMode;}
			set{m_saveMode=value;}
		}
		[Browsable(false)]
		public int PreferredHeight
		{
			get
			{
				// Adds the 3D border and a 2-pixel margin on each side. For example, an inner
				// height of 13 with a border of 2 gives 13 plus 8, which is 21.
				return m_txtFilename.PreferredHeight + 2*(SystemInformation.Border3DSize.Height+INNER_MARGIN_Y);
			}
		}
		[Browsable(false)]
		public bool FileExists
		{
			get
			{
				try
				{
					return File.Exists(Text);
				}
				catch (Exception)
				{
					return false;
				}
			}
		}
		[
		Browsable(true),
		Description("Index of the filter currently selected in the file dialog box"),
		DefaultValue(1),
		]
		public int FilterIndex
		{
			get{return _FilterIndex;}
			set{_FilterIndex=value;}
		}
		[
		Browsable(true),
		Description("Index of the filter currently selected in the file dialog box"),
		DefaultValue("All files (*.*)|*.*"),
		]
		public string Filter
		{
			get{return _Filter;}
			set{_Filter=value;}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground (e);
			ControlPaint.DrawBorder3D(e.Graphics,ClientRectangle,Border3DStyle.Sunken);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout (e);
			if (Height != PreferredHeight)
				Height = PreferredHeight;
			int paddingX=SystemInformation.Border3DSize.Width+INNER_MARGIN_X,
				paddingY=SystemInformation.Border3DSize.Height+INNER_MARGIN_Y;
			Rectangle rectClient=ClientRectangle;
			// The browse button is a square whose side is the client height minus both borders. At
			// height 21 with a border of 2, that is a 17 by 17 button placed at the right edge,
			// and the text box width shrinks by that amount.
			int borderDimension=rectClient.Height - 2 * SystemInformation.Border3DSize.Height;
			int x=rectClient.Left+paddingX,
				y=rectClient.Top+paddingY,
				width=rectClient.Width - borderDimension - paddingX,
				height=rectClient.Height - 2*paddingY;
			m_txtFilename.SetBounds(x,y,width,height);
			btnSelectFile.SetBounds(rectClient.Right-SystemInformation.Border3DSize.Width-borderDimension,
				SystemInformation.Border3DSize.Height,borderDimension,borderDimension);
			Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			m_txtFilename.Enabled=Enabled;
			btnSelectFile.Enabled=Enabled;
		}

		/// <summary>
		/// Set by any edit in the inner text box and cleared when FileSelected is raised, so
		/// leaving the control reports typed changes only once.
		/// </summary>
		bool m_changed=false;
		protected override void OnLeave(EventArgs e)
		{
			if (m_changed)
				OnFileSelected(Text);
			base.OnLeave (e);
		}
		protected virtual void OnFileSelected(string filename)
		{
			m_changed=false;
			if (FileSelected!=null)
				FileSelected(this,filename);
		}

		private void InitializeComponent()
		{
			m_txtFilename=new FilenameDropTextBox();
			btnSelectFile=new Button();
			SuspendLayout();
			m_txtFilename.AllowDrop=true;
			m_txtFilename.BorderStyle=BorderStyle.None;
			m_txtFilename.Location=new Point(0,0);
			m_txtFilename.MaxLength=255;
			m_txtFilename.Name="m_txtFilename";
			m_txtFilename.Size=new Size(416,13);
			m_txtFilename.TabIndex=8;
			m_txtFilename.Text="";
			m_txtFilename.ToolTip="0_LR.Windows.Forms.FilenameDropTextBox.Tooltip";
			m_txtFilename.WordWrap=false;
			m_txtFilename.TextChanged+=new EventHandler(m_txtFilename_TextChanged);
			btnSelectFile.BackColor=SystemColors.Control;
			btnSelectFile.Font=new Font("Microsoft Sans Serif",8.25F,FontStyle.Regular,GraphicsUnit.Point,((byte)(0)));
			btnSelectFile.Location=new Point(416,0);
			btnSelectFile.Name="btnSelectFile";
			btnSelectFile.Size=new Size(15,15);
			btnSelectFile.TabIndex=9;
			btnSelectFile.TabStop=false;
			btnSelectFile.Click+=new EventHandler(btnSelectFile_Click);
			btnSelectFile.Paint+=new PaintEventHandler(btnSelectFile_Paint);
			Controls.Add(btnSelectFile);
			Controls.Add(m_txtFilename);
			Name="FilenameTextBox";
			Size=new Size(440,16);
			ResumeLayout(false);
		}

		/// <summary>
		/// A null result from SelectFile means the dialog was cancelled, and Text is left
		/// unchanged.
		/// </summary>
		private void btnSelectFile_Click(object sender, System.EventArgs e)
		{
			string filename=SelectFile();
			if (filename!=null)
				Text = GetText(filename);
		}
		/// <summary>
		/// Subclasses override this to turn the dialog's path into the value shown, for example to
		/// keep only its directory.
		/// </summary>
		protected virtual string GetText(string text)
		{
			return text;
		}

		private void btnSelectFile_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws three 2 by 2 dots spaced 4 pixels apart near the bottom. For a 15-wide button
			// they sit at X 2, 6 and 10.
			int x=btnSelectFile.Width/2-5;
			int y=btnSelectFile.Height-5;
			Brush brWhite=SystemBrushes.ControlText;
			e.Graphics.FillRectangle(brWhite,x,y,2,2);
			e.Graphics.FillRectangle(brWhite,x+4,y,2,2);
			e.Graphics.FillRectangle(brWhite,x+8,y,2,2);
		}
		private void m_txtFilename_TextChanged(object sender, System.EventArgs e)
		{
			m_changed=true;
		}

		/// <summary>
		/// SaveFileMode chooses between a save dialog and an open dialog. The Filter and
		/// FilterIndex values are passed on unchanged.
		/// </summary>
		protected virtual string SelectFile()
		{
			FileDialog dialog;
			if (m_saveMode)
				dialog = new SaveFileDialog();
			else
				dialog = new OpenFileDialog();
			dialog.Filter=Filter;
			dialog.FilterIndex=FilterIndex;
			if (dialog.ShowDialog()!=DialogResult.OK)
				return null;
			return dialog.FileName;
		}

	}
}
