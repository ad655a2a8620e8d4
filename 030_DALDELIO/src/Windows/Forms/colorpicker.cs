/*
 * A composite colour-entry control made of a swatch panel, a read-only text box that shows the
 * colour's name, and a small browse button. Clicking the button calls SelectColor. If a Color
 * UITypeEditor and a DropDownEditorService were both obtained in the constructor, it uses them;
 * otherwise it shows a ColorDialog. Every path stores its result through SelectedColor, which
 * updates the swatch and text and raises SelectedColorChanged. OnLayout keeps the control at
 * PreferredHeight and lays out the three children from the client size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace DALDELIO.Windows.Forms 
{
	/// <summary>
	/// Summary description for ColorPicker.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(DALDELIO.Windows.Forms.ColorPicker), "ColorPicker.bmp"), Description("Color picket edit box")]
	public class ColorPicker : BaseControl 
	{
		#region Inner support class

		private const int INNER_MARGIN_X = 2;
		private const int INNER_MARGIN_Y = 2;

		private UITypeEditor m_editor;
		private DropDownEditorService m_edserv;
		private System.Windows.Forms.TextBox m_txtColorName;
		private System.Windows.Forms.Panel m_pnlColor;
		private System.Windows.Forms.Button m_btnSelect;

		// color picker control events
		public delegate void SelectedColorChangedEventHandler(ColorPicker sender, Color color);
		/// <summary>
		/// Backing delegate for SelectedColorChanged. The custom accessors swap it without a lock.
		/// </summary>
		private event SelectedColorChangedEventHandler SelectedColorChangedEvent;
		public event SelectedColorChangedEventHandler SelectedColorChanged
		{
			add 
			{
				// Read, combine, then compare-exchange. If another thread replaced the delegate in
				// between, cc differs from comparand and the combine is redone against the newer
				// value.
				SelectedColorChangedEventHandler cc = SelectedColorChangedEvent;
                SelectedColorChangedEventHandler comparand;
				do 
				{
					comparand = cc;
					SelectedColorChangedEventHandler newValue = (SelectedColorChangedEventHandler)Delegate.Combine(comparand, value);
					cc = System.Threading.Interlocked.CompareExchange<SelectedColorChangedEventHandler>(ref SelectedColorChangedEvent, newValue, comparand);
				} while (cc != comparand);               
            }

			remove 
			{
                SelectedColorChangedEventHandler cc = SelectedColorChangedEvent;
                SelectedColorChangedEventHandler comparand;
                do
                {
                    comparand = cc;
                    SelectedColorChangedEventHandler newValue = (SelectedColorChangedEventHandler)Delegate.Remove(comparand, value);
                    cc = System.Threading.Interlocked.CompareExchange<SelectedColorChangedEventHandler>(ref SelectedColorChangedEvent, newValue, comparand);
                } while (cc != comparand);  
            }
		}
		#endregion

		#region Construction and de-construction
		/// <summary>
		/// Base constructor
		/// </summary>
		public ColorPicker() 
		{
			InitializeComponent();
            try
            {
                // If either lookup throws, the fields stay null and SelectColor falls back to
                // ColorDialog.
                m_editor = TypeDescriptor.GetEditor(typeof(Color), typeof(UITypeEditor)) as UITypeEditor;
                m_edserv = new DropDownEditorService(this);
            }
            catch (Exception)
            {
            }
            // FixedHeight works together with OnLayout, which forces Height back to
            // PreferredHeight.
            SetStyle(ControlStyles.FixedHeight, true);
			SetStyle(ControlStyles.Selectable, true);
			Tooltip = "0_LR.Windows.Forms.ColorPicker.Tooltip";
			ForeColor = SystemColors.WindowText;
			BackColor = SystemColors.Window;
		}
		#endregion
			
		#region Properties
		[Browsable(true), DefaultValue(typeof(SystemColors), "WindowText")]
		public override System.Drawing.Color ForeColor {
			get {
				return base.ForeColor;
			}
			set {
				base.ForeColor = value;
				m_txtColorName.ForeColor = value;
			}
		}

		[Browsable(true), DefaultValue(typeof(SystemColors), "Window")]
		public override System.Drawing.Color BackColor {
			get {
				return base.BackColor;
			}
			set {
				base.BackColor = value;
				m_txtColorName.BackColor = value;
			}
		}

		// overload base font property
		[Browsable(true)]
		public override System.Drawing.Font Font {
			get {
				return base.Font;
			}
			set {
				base.Font = value;
				m_txtColorName.Font = value;
			}
		}

		// control properties
		[Browsable(true)]
		public System.Drawing.Color SelectedColor {
			get { 
				// The swatch's background is the only place the selection is stored.
				return m_pnlColor.BackColor;
			}
			set { 
				m_pnlColor.BackColor = value;

				// The text uses the Color converter's string form when a converter exists, and
				// Color.Name otherwise.
				TypeConverter tcc = TypeDescriptor.GetConverter(typeof(System.Drawing.Color));
				if (tcc != null) {
					m_txtColorName.Text = (string)tcc.ConvertTo(value, typeof(string));
				}
				else {
					m_txtColorName.Text = value.Name;
				}
				// Raised on every assignment, with no check against the previous colour.
				if (SelectedColorChangedEvent != null) SelectedColorChangedEvent(this, value);
			}
		}
		

		// Properties
		[Browsable(true)]
		public string Tooltip {
			get {
				return "";
			}
			set {
			}
		}

		[Browsable(false)]
		public int PreferredHeight {
			get {
				// Example: a text height of 13 with a 3D border height of 2 gives 13 + 2*(2+2) =
				// 21.
				return m_txtColorName.PreferredHeight + 2 * (INNER_MARGIN_Y + SystemInformation.Border3DSize.Height);
			}
		}
		#endregion

		#region Event handling
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			ControlPaint.DrawBorder3D(e.Graphics,ClientRectangle,Border3DStyle.Sunken);
		}


		protected override void OnLayout(LayoutEventArgs e) 
		{
			base.OnLayout (e);
			// Resizing here can start another layout pass, which then finds the heights equal.
			if (Height != PreferredHeight) Height = PreferredHeight;

			int xBorderWidth = SystemInformation.Border3DSize.Width + INNER_MARGIN_X;
			int yBorderWidth = SystemInformation.Border3DSize.Height + INNER_MARGIN_Y;

			// take region within borders
			Rectangle rc = ClientRectangle;

			// The button is square, with its side equal to the client height minus the top and
			// bottom borders. The swatch is twice that wide. Example: with a height of 21 and a
			// border of 2, the button is 17 and the swatch 34.
			int nButtonWidth = rc.Height - 2 * SystemInformation.Border3DSize.Height;
			int colorWidth = 2 * nButtonWidth;
			
			// get left bounds
			int lb = rc.Left + xBorderWidth;
			int xTop = rc.Top + yBorderWidth;
			// Example: with a client width of 200, xBorderWidth is 4 and xWidth is 200-17-4=179.
			// The text box then starts at 4+34+2=40 and is 179-34-2=143 wide.
			int xWidth  = rc.Width - nButtonWidth - xBorderWidth;
			int xHeight = rc.Height - 2 * yBorderWidth;
			
			m_pnlColor.SetBounds(lb, xTop, colorWidth, xHeight);
			m_txtColorName.SetBounds(lb + colorWidth + INNER_MARGIN_X, xTop, xWidth - colorWidth - INNER_MARGIN_X, xHeight);
			// The button sits against the right border, and its top uses only the border height,
			// not INNER_MARGIN_Y.
			m_btnSelect.SetBounds(rc.Right - SystemInformation.Border3DSize.Width - nButtonWidth, SystemInformation.Border3DSize.Height, nButtonWidth, nButtonWidth);
			
			Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e) 
		{
			base.OnEnabledChanged (e);
			// Keeps the browse button in step, so a disabled picker cannot open a chooser.
			m_btnSelect.Enabled = Enabled;
		}
		#endregion

		#region frequently used logics

		protected virtual void SelectColor() {
			if (m_edserv != null && m_editor != null) {
				SysColorSelect();
				return;
			}
			ColorDialog dlc = new ColorDialog();
			dlc.AnyColor = true;
			dlc.Color = SelectedColor;
			dlc.FullOpen = false;
			dlc.SolidColorOnly = false;
			// On cancel the selection is unchanged and no event is raised.
			if (dlc.ShowDialog() != DialogResult.OK) return;
			SelectedColor = dlc.Color;
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.m_txtColorName = new System.Windows.Forms.TextBox();
			this.m_btnSelect = new System.Windows.Forms.Button();
			this.m_pnlColor = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// m_txtColorName
			// 
			this.m_txtColorName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_txtColorName.Location = new System.Drawing.Point(112, 0);
			this.m_txtColorName.Name = "m_txtColorName";
			this.m_txtColorName.ReadOnly = true;
			this.m_txtColorName.Size = new System.Drawing.Size(296, 13);
			this.m_txtColorName.TabIndex = 8;
			this.m_txtColorName.Text = "";
			// 
			// m_btnSelect
			// 
			this.m_btnSelect.BackColor = System.Drawing.SystemColors.Control;
			this.m_btnSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_btnSelect.Location = new System.Drawing.Point(416, 0);
			this.m_btnSelect.Name = "m_btnSelect";
			this.m_btnSelect.Size = new System.Drawing.Size(15, 15);
			this.m_btnSelect.TabIndex = 9;
			this.m_btnSelect.TabStop = false;
			this.m_btnSelect.Click += new System.EventHandler(this.m_btnSelect_Click);
			this.m_btnSelect.Paint += new System.Windows.Forms.PaintEventHandler(this.m_btnSelect_Paint);
			// 
			// m_pnlColor
			// 
			this.m_pnlColor.BackColor = System.Drawing.Color.RosyBrown;
			this.m_pnlColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_pnlColor.Location = new System.Drawing.Point(16, 0);
			this.m_pnlColor.Name = "m_pnlColor";
			this.m_pnlColor.Size = new System.Drawing.Size(32, 8);
			this.m_pnlColor.TabIndex = 10;
			// 
			// ColorPicker
			// 
			this.Controls.Add(this.m_pnlColor);
			this.Controls.Add(this.m_btnSelect);
			this.Controls.Add(this.m_txtColorName);
			this.Name = "ColorPicker";
			this.Size = new System.Drawing.Size(440, 16);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event handling
		private void m_btnSelect_Click(object sender, System.EventArgs e)
		{
			SelectColor();
		}

		private void m_btnSelect_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws three 2x2 dots 4 px apart as an ellipsis, 5 px above the bottom edge. Example:
			// a width of 17 gives x = 8-5 = 3, so the dots sit at 3, 7 and 11.
			int x = m_btnSelect.Width/2 - 5;
			int y = m_btnSelect.Height - 5;
			Brush caption = SystemBrushes.ControlText;
			e.Graphics.FillRectangle(caption, x, y, 2, 2);
			e.Graphics.FillRectangle(caption, x+4, y, 2, 2);
			e.Graphics.FillRectangle(caption, x+8, y, 2, 2);
		}
		#endregion

		#region own implementaion
		private void SysColorSelect() {
			Color c = SelectedColor;

			Color ret = (Color)m_editor.EditValue(m_edserv, c);
			// When the service reports Aborted, or the editor returns Color.Empty, the current
			// colour stays and no event fires.
			if (m_edserv.Aborted || ret == Color.Empty) return;
			SelectedColor = ret;

		}
        #endregion
	}
}
