using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using DALDELIO;
using DALDELIO.Windows.Components;
using DALDELIO.Win32;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Thumbnail viewer control.
	/// </summary>
	[Description("Thumbnail viewer control")]
	[System.Drawing.ToolboxBitmap(typeof(ThumbnailViewer), "DALDELIO.Windows.Forms.LRControl.bmp")]
	[ToolboxItem(true)]
	public class ThumbnailViewer : System.Windows.Forms.ListView
	{
		/// <summary>
		/// Event handler that is raised when the folder changes.
		/// </summary>
		/// <param name="sender">The thumbnail viewer that raised the event.</param>
		/// <param name="folder">The new folder.</param>
		public delegate void FolderChangedEventHandler(ThumbnailViewer sender, IThumbnailItem folder);

		/// <summary>
		/// Event handler that is raised when an item is selected.
		/// </summary>
		/// <param name="sender">The thumbnail viewer that raised the event.</param>
		/// <param name="item">The selected item, or null if no item is selected.</param>
		public delegate void ItemSelectedEventHandler(ThumbnailViewer sender, IThumbnailItem item);

		#region Events

		/// <summary>
		/// Explicit backing delegate so OnFolderChanged can test for subscribers and invoke it
		/// directly.
		/// </summary>
		private FolderChangedEventHandler event_folderChanged;

		/// <summary>
		/// Raised when the contents has changed to show a different folder.
		/// </summary>
		public event FolderChangedEventHandler FolderChanged
		{
			add { event_folderChanged += value; }
			remove { event_folderChanged -= value; }
		}

		private ItemSelectedEventHandler event_itemSelected;

		/// <summary>
		/// Raised when an item is selected.
		/// </summary>
		public event ItemSelectedEventHandler ItemSelected
		{
			add { event_itemSelected += value; }
			remove { event_itemSelected -= value; }
		}

		#endregion

		#region Properties

		private int _ThumbnailSize = 120;

		/// <summary>
		/// Determine the size of the thumbnail rectangle.
		/// </summary>
		[DefaultValue(120)]
		[Browsable(true)]
		[Description("Determine the size of the thumbnail rectangle")]
		public int ThumbnailSize
		{
			get { return _ThumbnailSize; }
			// Every appearance setter calls CreateObjects, which replaces the LargeImageList and
			// rebuilds all pens and brushes, so changing several properties rebuilds several
			// times.
			set
			{
				_ThumbnailSize = value;
				CreateObjects();
			}
		}

		private Color _FrameColor1 = Color.LightBlue;

		/// <summary>
		/// Gets or sets the frame color of a thumbnail in normal state.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(typeof(System.Drawing.Color), "LightBlue")]
		[Description("Color of the frame drawn around normal thumbnail items")]
		public Color FrameColor1
		{
			get { return _FrameColor1; }
			set
			{
				_FrameColor1 = value;
				CreateObjects();
			}
		}

		private Color _FrameColor2 = Color.Black;

		/// <summary>
		/// Gets or sets the frame color of a thumbnail that has been selected.
		/// Normally this should be an emphasising color.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(typeof(System.Drawing.Color), "Black")]
		[Description("Color of the frame drawn around selected thumbnail items")]
		public Color FrameColor2
		{
			get { return _FrameColor2; }
			set
			{
				_FrameColor2 = value;
				CreateObjects();
			}
		}

		private Color _ForeColor1 = Color.Black;

		/// <summary>
		/// Gets or sets the caption color in normal state.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(typeof(System.Drawing.Color), "Black")]
		[Description("Color of the caption of the thumbnail images")]
		public Color ForeColor1
		{
			get { return _ForeColor1; }
			set
			{
				_ForeColor1 = value;
				CreateObjects();
			}
		}

		private Color _ForeColor2 = Color.White;

		/// <summary>
		/// Gets or sets the caption color of selected items.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(typeof(System.Drawing.Color), "White")]
		[Description("Color of the caption of the selected thumbnail images")]
		public Color ForeColor2
		{
			get { return _ForeColor2; }
			set
			{
				_ForeColor2 = value;
				CreateObjects();
			}
		}

		private Color _BackColor1 = Color.LightBlue;

		/// <summary>
		/// Gets or sets the background color of an item in normal state.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(typeof(System.Drawing.Color), "LightBlue")]
		[Description("Background color of thumbnail images")]
		public Color BackColor1
		{
			get { return _BackColor1; }
			set
			{
				_BackColor1 = value;
				CreateObjects();
			}
		}

		private Color _BackColor2 = Color.Black;

		/// <summary>
		/// Gets or sets the background color of a selected item.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(typeof(System.Drawing.Color), "Black")]
		[Description("Background color of selected thumbnail images")]
		public Color BackColor2
		{
			get { return _BackColor2; }
			set
			{
				_BackColor2 = value;
				CreateObjects();
			}
		}

		/// <summary>
		/// Gets or sets the folder currently being shown.
		/// </summary>
		public IThumbnailItem Folder
		{
			get { return _Folder; }
			set { SetFolder(value); }
		}

		private IThumbnailItem _Folder;

		/// <summary>
		/// Gets or sets the currently selected item.
		/// </summary>
		public IThumbnailItem SelectedItem
		{
			get
			{
				// With MultiSelect off there is at most one selected item; items whose Tag is not
				// an IThumbnailItem yield null.
				SelectedListViewItemCollection sel = this.SelectedItems;
				if (sel == null || sel.Count < 1)
					return null;

				ListViewItem item = sel[0];
				if (item == null)
					return null;

				return item.Tag as IThumbnailItem;
			}
			set
			{
				// Matches by reference on Tag; if no item matches, the current selection is left
				// unchanged.
				foreach (ListViewItem item in this.Items)
					if (item.Tag == value)
					{
						item.Selected = true;
						break;
					}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates a new instance of ThumbnailViewer class.
		/// </summary>
		public ThumbnailViewer()
		{
			// Single selection is assumed by SelectedItem and OnDoubleClick, which only look at
			// the first selected entry.
			this.AllowDrop = false;
			this.MultiSelect = false;
			this.LabelEdit = false;

			CreateObjects();
		}

		/// <summary>
		/// Clears any selected folder and removes all items.
		/// </summary>
		public void Clear()
		{
			ClearThumbnail();
		}

		/// <summary>
		/// Refreshes the thumbnails by re-setting the currently selected folder.
		/// </summary>
		public void RefreshThumbnail()
		{
			SetFolder(this.Folder);
		}

		/// <summary>
		/// Clears any selected folder and removes all items.
		/// </summary>
		public void ClearThumbnail()
		{
			// base.Clear removes items and columns; FolderChanged is then raised with null, so
			// handlers see a null folder on every clear, including the one at the start of
			// SetFolder.
			base.Clear();
			m_backgroundDirty = true;
			_Folder = null;
			OnFolderChanged(null);
		}

		/// <summary>
		/// Sets the new collection to be shown.
		/// </summary>
		/// <param name="folder">The collection of items to be shown.</param>
		public void SetThumbnail(IThumbnailItem folder)
		{
			SetFolder(folder);
		}

		/// <summary>
		/// Sets the new folder to be shown.
		/// </summary>
		/// <param name="folder">The folder to be shown.</param>
		/// <remarks>
		/// The view is cleared first; if the given item is not a folder it stays empty.
		/// </remarks>
		public void SetFolder(IThumbnailItem folder)
		{
			// Clearing first means a null or non-folder argument leaves an empty view and Folder
			// null, with FolderChanged already raised with null.
			this.ClearThumbnail();

			if (folder == null || !folder.IsFolder)
			{
				return;
			}

			foreach (IThumbnailItem child in folder)
			{
				ListViewItem lvi = this.Items.Add(child.Caption);
				lvi.Tag = child;
			}

			// A successful SetFolder raises FolderChanged twice: once with null from the clear,
			// then with the new folder.
			m_backgroundDirty = true;
			_Folder = folder;
			OnFolderChanged(folder);
		}

		/// <summary>
		/// Selects the parent of the current folder and sets it as the current folder.
		/// </summary>
		public void SetParentFolder()
		{
			// At the root (no Parent) nothing happens and the view is not refreshed.
			IThumbnailItem folder = this.Folder;
			if (folder == null || folder.Parent == null)
				return;

			this.SetFolder(folder.Parent);
		}

		/// <summary>
		/// Overriden in derived classes to raise the Folder Changed event.
		/// </summary>
		/// <param name="folder">The new folder.</param>
		protected virtual void OnFolderChanged(IThumbnailItem folder)
		{
			if (event_folderChanged != null)
				event_folderChanged(this, folder);
		}

		/// <summary>
		/// Raises the Item Selected event.
		/// </summary>
		/// <param name="item">The selected item.</param>
		protected virtual void OnItemSelected(IThumbnailItem item)
		{
			if (event_itemSelected != null)
				event_itemSelected(this, item);
		}

		/// <summary>
		/// Overriden to prevent edit of the caption on items that are not stored in the thumbnail,
		/// and to synchronize the caption with the stored item.
		/// Other classes may override this method but should call the base class method before any other code.
		/// </summary>
		/// <param name="e">A LabelDitEventArgs containing the event data.</param>
		protected override void OnAfterLabelEdit(LabelEditEventArgs e)
		{
			// The background is marked dirty even when the edit is cancelled, forcing the next
			// erase to repaint.
			m_backgroundDirty = true;

			IThumbnailItem item = Items[e.Item].Tag as IThumbnailItem;
			// Empty labels are rejected, which keeps the list text and the item Caption in sync.
			if (item == null || StdLib.IsNullOrEmpty(e.Label, true))
			{
				e.CancelEdit = true;
			}
			else
			{
				item.Caption = e.Label;
			}

			base.OnAfterLabelEdit(e);
		}

		/// <summary>
		/// Overriden to navigate into a folder when it is double clicked.
		/// </summary>
		/// <param name="e">An EventArgs containing the event data.</param>
		protected override void OnDoubleClick(EventArgs e)
		{
			SelectedListViewItemCollection sel = this.SelectedItems;
			if (sel == null || sel.Count < 1)
				return;

			ListViewItem item = sel[0];
			if (item == null)
				return;

			IThumbnailItem thumb = item.Tag as IThumbnailItem;
			if (thumb == null)
				return;

			// Double-clicking a non-folder item does nothing here; base.OnDoubleClick is not
			// called, so subscribers to the DoubleClick event are not notified.
			if (thumb.IsFolder)
				SetFolder(thumb);
		}

		/// <summary>
		/// Overriden to raise the appropriate events when a click happens.
		/// </summary>
		/// <param name="e">An EventArgs containing the event data.</param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			// Clicks that leave nothing selected raise no ItemSelected event.
			IThumbnailItem thumb = this.SelectedItem;
			if (thumb != null)
				OnItemSelected(thumb);
		}

		/// <summary>
		/// Message interception for Windows messages.
		/// We override this in order to get background paint events and also perform custom drawing.
		/// </summary>
		/// <param name="msg">The message.</param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			// On non-client repaint, flag our background for redrawing.
			if (msg.Msg == 133 /* WM_NCPAINT */)
				m_backgroundDirty = true;

			// Perform background repaint.
			if (msg.Msg == 20 /* WM_ERASEBKGND */)
				if (!ProcessBackground())
					return;

			// Perform custom draw.
			if (msg.Msg == 8270 /* WM_REFLECT | WM_NOTIFY */)
			{
				// Each NM_CUSTOMDRAW notification re-enables background painting; the -101 code
				// turns it off, and ProcessBackground reads this flag on the next WM_ERASEBKGND.
				NMHDR nmhdr = msg.GetLParam(typeof(NMHDR)) as NMHDR;

				if (nmhdr.code == -101)
				{
					m_paintBackground = false;
				}

				if (nmhdr.hwndFrom.Equals(this.Handle) &&
					nmhdr.code == -12 /* NM_CUSTOMDRAW */)
				{
					m_paintBackground = true;

					if (ProcessListCustomDraw(ref msg))
						return;
				}
			}

			// Exceptions thrown by the default list view processing are swallowed, so errors in
			// base message handling never reach the caller.
			try
			{
			base.WndProc(ref msg);
			}
			catch (Exception) {}
		}

		private void CreateObjects()
		{
			// Set the image sizes.
			ImageList imgList = new ImageList();
			// The image list only reserves item cell size; thumbnails themselves are drawn in
			// DrawItemByIndex, not stored in it.
			imgList.ImageSize = new Size(this.ThumbnailSize, this.ThumbnailSize);
			this.LargeImageList = imgList;

			// GUI stuff.
			CreatePen(ref m_penFrame1, this.FrameColor1, 1);
			CreatePen(ref m_penFrame2, this.FrameColor2, 1);

			CreateBrush(ref m_brushFore1, this.ForeColor1);
			CreateBrush(ref m_brushFore2, this.ForeColor2);
			CreateBrush(ref m_brushBack1, this.BackColor1);
			CreateBrush(ref m_brushBack2, this.BackColor2);

			// Centre alignment with ellipsis trimming keeps a long caption on the thumbnail width,
			// e.g. a 120 px cell shows "Holiday pho…".
			m_format = new StringFormat();
			m_format.Alignment = StringAlignment.Center;
			m_format.Trimming = StringTrimming.EllipsisCharacter;
		}

		/// <summary>
		/// Visible if either the top-left or bottom-right corner lies in the client area; an item
		/// larger than the client area with both corners outside counts as hidden.
		/// </summary>
		private bool IsItemVisible(int index)
		{
			if (this.Items.Count <= index)
				return false;

			Rectangle rItem = this.GetItemRect(index);
			Rectangle rClient = this.DisplayRectangle;

			return rClient.Contains(rItem.Left, rItem.Top) ||
				rClient.Contains(rItem.Right, rItem.Bottom);
		}

		private void DrawItemByIndex(Graphics g, int index)
		{
			if (index < 0 || index >= this.Items.Count)
				return;

			ListViewItem item = this.Items[index];
			if (item == null)
				return;

			IThumbnailItem thumb = item.Tag as IThumbnailItem;
			if (thumb == null)
				return;

			int thumbSize = this.ThumbnailSize;
			int captionHeight = this.Font.Height;

			// The thumbnail box is centred horizontally in the item bounds and starts 2 px below
			// the top; for a 150 px wide item and size 120 it starts 15 px in.
			Rectangle thumbRect = new Rectangle(
				item.Bounds.Left + (item.Bounds.Width - thumbSize) / 2,
				item.Bounds.Top + 2,
				thumbSize,
				thumbSize);
			// The image returned for each paint is disposed right after drawing, so Image must
			// hand out an image this control may dispose.
			Image thumbImage = thumb.Image(this.ThumbnailSize, this.ThumbnailSize);
			try
			{
				if (thumbImage != null)
				{
					// Integer division centres the image inside the box; a 120 box holding an
					// 80x60 image draws at offset (20, 30).
					float imageX = thumbRect.Left + (thumbSize - thumbImage.Width) / 2;
					float imageY = thumbRect.Top + (thumbSize - thumbImage.Height) / 2;
					g.DrawImage(thumbImage, imageX, imageY, thumbImage.Width, thumbImage.Height);
				}
			}
			finally
			{
				if (thumbImage != null)
					thumbImage.Dispose();
			}

			g.DrawRectangle(item.Selected ? m_penFrame2 : m_penFrame1, thumbRect);

			// The caption band sits 4 px under the frame, spans the thumbnail width and is one
			// font height plus 1 px tall.
			RectangleF captionRect = new RectangleF(
				thumbRect.Left - 0,
				thumbRect.Bottom + 4,
				thumbRect.Width + 0,
				captionHeight + 1);
			if (item.Selected)
			{
				g.FillRectangle(m_brushBack2, captionRect);
				g.DrawString(thumb.Caption, this.Font, m_brushFore2, captionRect, m_format);
			}
			else
			{
				g.FillRectangle(m_brushBack1, captionRect);
				g.DrawString(thumb.Caption, this.Font, m_brushFore1, captionRect, m_format);
			}
		}

		private bool ProcessListCustomDraw(ref Message msg)
		{
			bool cutoffResult = false;

			NMCUSTOMDRAW nmCustomDraw = msg.GetLParam(typeof(NMCUSTOMDRAW)) as NMCUSTOMDRAW;
			if (nmCustomDraw == null)
				return cutoffResult;

			switch (nmCustomDraw.dwDrawStage)
			{
				// Asking for item-level notifications at prepaint is what makes the per-item stage
				// below arrive.
				case Win32.CDDS.PREPAINT:
					msg.Result = new System.IntPtr(Win32.CDRF.NOTIFYITEMDRAW);
					break;

				// Default item drawing is always skipped here, so items are drawn only by
				// DrawItemByIndex and invisible items are not drawn at all.
				case Win32.CDDS.ITEM |
					Win32.CDDS.PREPAINT:

					msg.Result = new System.IntPtr(Win32.CDRF.SKIPDEFAULT);

					cutoffResult = true;

					// Is the current item visible.
					if (IsItemVisible(nmCustomDraw.dwItemSpec))
					{
						int index = nmCustomDraw.dwItemSpec;
						Graphics g = Graphics.FromHdc(nmCustomDraw.hdc);
						try
						{
							DrawItemByIndex(g, index);
						}
						finally
						{
							if (g != null)
								g.Dispose();
						}
					}

					break;

				default:
					msg.Result = new System.IntPtr(Win32.CDRF.DODEFAULT);
					break;
			}

			return cutoffResult;
		}

		/// <summary>
		/// Returns false to suppress WM_ERASEBKGND. Repaint happens when the background is dirty or
		/// a custom draw pass requested it; scrolling is detected by the first item's position
		/// moving.
		/// </summary>
		private bool ProcessBackground()
		{
			bool paintBackground = true;

			// Only perform background repaint if necessary. The postpaint notification flags if the background was drawn.
			if (!m_backgroundDirty && !m_paintBackground && this.Items.Count > 0)
			{
				// This is for images that stretch the entire viewable area.
				if (!m_topItemPos.Equals(this.GetItemRect(0).Location))
				{
					m_topItemPos = this.GetItemRect(0).Location;
					m_paintBackground = true; // Restore background
				}
			}

			if (!m_paintBackground && !m_backgroundDirty)
				paintBackground = false;

			// The dirty flag is consumed by this erase whatever the result.
			m_backgroundDirty = false;
			return paintBackground;
		}

		/// <summary>
		/// Disposes the previous pen before replacing it, so the repeated CreateObjects calls from
		/// property setters do not leak GDI objects.
		/// </summary>
		private void CreatePen(ref Pen pen, Color color, int width)
		{
			if (pen != null)
				pen.Dispose();

			pen = new Pen(color, width);
		}

		private void CreateBrush(ref Brush brush, Color color)
		{
			if (brush != null)
				brush.Dispose();

			brush = new SolidBrush(color);
		}

		#endregion

		#region Drawing variables

		private bool m_backgroundDirty;
		private bool m_paintBackground = true;
		private Point m_topItemPos = new Point(0, 0);

		private Pen m_penFrame1;
		private Pen m_penFrame2;
		private Brush m_brushFore1;
		private Brush m_brushFore2;
		private Brush m_brushBack1;
		private Brush m_brushBack2;

		private StringFormat m_format;

		#endregion
	}
}
