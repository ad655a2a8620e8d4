/*
 * Wraps an owner-drawn, variable-height ListBox that lists the entries of an IconImage. Each row
 * shows that entry's icon centred at the top, with its size as an optional caption underneath.
 * Assigning Icon fills the list, and the measure and draw handlers then size and paint each row
 * from the entry at that index. Colour and font setters are forwarded to the inner list, and a
 * change of selection is re-raised as SelectedIconChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DALDELIO.Mathematics;
using DALDELIO.Drawing;
using DALDELIO.Drawing.Imaging;

namespace DALDELIO.Windows.Forms.Widgets
{
	/// <summary>
	/// Описание для IconImageListBox.
	/// </summary>
	[Description("Icon images list (for multi images icon files) control")]
	[ToolboxBitmap(typeof(IconImageListBox), "DALDELIO.Windows.Forms.LRControl.bmp")]
	[ToolboxItem(true)]
    	public class IconImageListBox : BaseControl
	{
		public event EventHandler SelectedIconChanged;

		private System.Windows.Forms.ListBox m_listIcons;
		bool m_showInfo = true;
		IconImage m_icon;

		/// <summary>
		/// A null value is ignored and the previous icon stays. Otherwise, the entries are added in
		/// order so that a list index equals the entry index that the draw handler passes to
		/// m_icon.
		/// </summary>
		public IconImage Icon
		{
			get {return m_icon;}

			set
			{
				if (value == null) return;
				
				m_icon = value;
				
				m_listIcons.Items.Clear();
				foreach (IconImageEntry entry in m_icon.Entries)
				{
					m_listIcons.Items.Add(entry);
				}
			}
		}
		
		/// <summary>
		/// This property and the BackColor and Font overrides below set both the control and the
		/// inner list, keeping the two in step.
		/// </summary>
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			
			set
			{
				base.ForeColor = value;
				m_listIcons.ForeColor = value;
			}
		}
		
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			
			set
			{
				base.BackColor = value;
				m_listIcons.BackColor = value;
			}
		}
		
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			
			set
			{
				base.Font = value;
				m_listIcons.Font = value;
			}
		}
		
		/// <summary>
		/// Returns -1 when nothing is selected, as ListBox.SelectedIndex does. Setting it can raise
		/// SelectedIconChanged through the inner list.
		/// </summary>
		public int SelectedIcon
		{
			get {return m_listIcons.SelectedIndex;}
			set {m_listIcons.SelectedIndex = value;}
		}
		
		#region Конструктор
		public IconImageListBox() : base()
		{
			InitializeComponent();
		}
		
		/// <summary> 
		/// Этот метод не изменяется. Инициализация компонентов в нем
		/// </summary>
		private void InitializeComponent()
		{
			m_listIcons = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// m_listIcons
			// 
			this.m_listIcons.BackColor = Color.White;
			this.m_listIcons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_listIcons.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.m_listIcons.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_listIcons.HorizontalScrollbar = true;
			this.m_listIcons.Location = new System.Drawing.Point(0, 0);
			this.m_listIcons.Name = "m_listIcons";
			this.m_listIcons.Size = new System.Drawing.Size(296, 232);
			this.m_listIcons.TabIndex = 5;
			this.m_listIcons.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.OnMeasureIconItem);
			this.m_listIcons.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawIconItem);
			this.m_listIcons.SelectedIndexChanged += new System.EventHandler(this.m_listIcons_SelectedIndexChanged);
			
			// 
			// IconImageListBox
			// 
			this.BackColor = Color.White;
			this.Controls.Add(this.m_listIcons);
			this.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = Color.Black;
			this.Name = "IconImageListBox";
			this.Size = new System.Drawing.Size(296, 232);
			this.ResumeLayout(false);
		}
		#endregion
		
		#region Иконки списка
		private void OnDrawIconItem(object sender, DrawItemEventArgs e)
		{
			// Guards against the list asking to draw an index outside its items, such as -1 when
			// the list is empty.
			if (e == null || e.Index < 0 || e.Index >= m_listIcons.Items.Count) return;
			
			IconImageEntry ie = m_listIcons.Items[e.Index] as IconImageEntry;
			
			if (ie == null) return;
			
			// This works only because the Icon setter adds the entries in the same order as the
			// icon's own indexing.
			Icon icon = m_icon[(ushort)e.Index];
			
			bool selected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
			string text = ShowCaption ? ie.Size.ToString() : "";
			SizeF szf = e.Graphics.MeasureString(text, m_listIcons.Font);
			
			// The background and caption are drawn into an off-screen bitmap sized to the row and
			// copied in one step. The icon is drawn directly afterwards so that it sits on top.
			Bitmap bmp = new Bitmap(e.Bounds.Width, e.Bounds.Height);
			Graphics bgr = Graphics.FromImage(bmp);
			
			Rectangle rectFull = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
			
			Brush brBackColor = selected ? SystemBrushes.Highlight : SystemBrushes.Window;
			
			bgr.FillRectangle(brBackColor, rectFull);
			
			Brush brForeColor = selected ? SystemBrushes.HighlightText : SystemBrushes.WindowText;
			
			StringFormat strFormatDraw = new StringFormat();
			strFormatDraw.Alignment = StringAlignment.Center;
			strFormatDraw.Trimming = StringTrimming.EllipsisCharacter;
			strFormatDraw.FormatFlags = StringFormatFlags.LineLimit;
			
			// The caption area starts 2 pixels below the icon's height. For example, a 32-pixel
			// icon puts the caption at y = 34 inside the row.
			RectangleF rect = new RectangleF(0, ie.Height+2, rectFull.Width, rectFull.Height - ie.Height - 2);
			
			bgr.DrawString(text, m_listIcons.Font, brForeColor, rect, strFormatDraw);
			
			e.Graphics.DrawImageUnscaled(bmp, e.Bounds.X, e.Bounds.Y);
			
			// Centres the icon horizontally: a 100-pixel-wide row and a 32-pixel icon give x =
			// Left + 34, with 2 pixels of padding above.
			int x = e.Bounds.Left + (rectFull.Width - ie.Width) / 2;
			int y = e.Bounds.Top + 2;
			
			e.Graphics.DrawIcon(icon, x, y);
			
			// Both GDI objects are created on every draw, so they are released here once the row
			// has been painted.
			bgr.Dispose();
			
			bmp.Dispose();
		}
		
		private void OnMeasureIconItem(object sender, MeasureItemEventArgs e)
		{
			if (e == null || e.Index < 0 || e.Index >= m_listIcons.Items.Count) return;
			
			IconImageEntry ie = m_listIcons.Items[e.Index] as IconImageEntry;
			
			if (ie == null) return;
			
			string text = ie.Size.ToString();
			
			SizeF szf = new SizeF(0, 0);
			
			if (ShowCaption)
			{
				szf = e.Graphics.MeasureString(text, m_listIcons.Font);
			}
			
			// Height is the icon height plus the caption height plus 4 (2 above the icon and 2
			// between icon and caption). When ShowCaption is false, szf stays zero, so a 32-pixel
			// icon gives a 36-pixel row.
			e.ItemHeight = ie.Height + (int)szf.Height + 4;
			e.ItemWidth = Math.Max((int)ie.Width, (int)szf.Width);
		}
		
		/// <summary>
		/// Read by both the measure and the draw handler to decide whether the size caption takes
		/// space and is painted.
		/// </summary>
		public bool ShowCaption
		{
			get
			{
				return m_showInfo;
			}
			
			set
			{
				m_showInfo = value;
			}
		}
		#endregion
		
		#region События
		/// <summary>
		/// Re-raised with this control as the sender and the inner list's event arguments. It is
		/// skipped when no handler is attached.
		/// </summary>
		private void m_listIcons_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SelectedIconChanged != null)
			{
				SelectedIconChanged(this, e);
			}
		}
		#endregion
    }
}
