/*
 * Provides a scrolling result list in which each entry is a ResultListData shown through an
 * owner-drawn ListBox. The AddLine overloads wrap text or file names into ResultListData, trim the
 * oldest entries against MaxLines and scroll to the end while following is active. For each item,
 * drawing and measuring ask ResultListData.ExtractParams for the text and optional brushes in the
 * current ItemMode. Two hidden labels supply the fallback font and colours for regular and
 * file-name entries. A mouse-down records the point that the context menu, copy and file-info
 * handlers later use to find the item. ConsoleOutput is the same control with a console-like font
 * and colours.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using DALDELIO.Tools.Tracing;
using DALDELIO.IO;
using DALDELIO.Drawing;
using DALDELIO.Windows.Components;
using DALDELIO.Windows.Forms.Images;
using DALDELIO.Windows.Forms.Widgets;

namespace DALDELIO.Windows.Forms
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ResultList), "DALDELIO.Windows.Forms.LRControl.bmp")]
    [Description("Result list (file list) control")]
    public class ResultList : BaseControl
    {
        private ListBox m_listbox;
        private bool m_paused = false;
        /// <summary>
        /// Passed to ResultListData.ExtractParams wherever an item's text or brushes are read.
        /// </summary>
        private ItemModes m_mode;

        /// <summary>
        /// The back colour is passed to the list box and to the regular-entry label, then the
        /// brushes are rebuilt. File-name entries keep the colours of their own label.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                m_listbox.BackColor = value;
                m_lblData1.BackColor = value;
                CreateGraphicObjects();
            }
        }
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                m_listbox.ForeColor = value;
                m_lblData1.ForeColor = value;
                CreateGraphicObjects();
            }
        }

        private Font m_font1;
        private Font m_font2;
        private Brush m_fbrush1;
        private Brush m_bbrush1;
        private Brush m_fbrush2;
        private Brush m_bbrush2;

        /// <summary>
        /// Only the inner list box gets the new font; item text is measured and drawn with the
        /// label fonts captured in CreateGraphicObjects.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                m_listbox.Font = value;
            }
        }

        /// <summary>
        /// Lines contained in Result list
        /// </summary>
        public string[] Lines
        {
            // Collects each item's text as ExtractParams gives it in the current ItemMode, in list
            // order; the brushes are discarded.
            get
            {
                System.Collections.ArrayList a = new ArrayList();

                Brush c;
                Brush d;
                string s;
                foreach (ResultListData data in m_listbox.Items)
                {
                    c = null;
                    d = null;
                    s = null;
                    data.ExtractParams(ItemMode, out s, ref c, ref d);
                    a.Add(s);
                }

                return (string[])a.ToArray(typeof(string));
            }
        }
        /// <summary>
        /// Data contained in Result list
        /// </summary>
        public DALDELIO.Windows.Components.ResultListData[] Data
        {
            get
            {
                ArrayList a = new ArrayList();
                foreach (ResultListData data in m_listbox.Items)
                {
                    a.Add(data);
                }

                return (DALDELIO.Windows.Components.ResultListData[])a.ToArray(typeof(DALDELIO.Windows.Components.ResultListData));
            }
        }
        public string LastFilename
        {
            // Returns an empty string when the list is empty, otherwise the Filename of the newest
            // entry.
            get
            {
                if (m_listbox.Items.Count < 1) return "";
                DALDELIO.Windows.Components.ResultListData lastItem =
                    (DALDELIO.Windows.Components.ResultListData)m_listbox.Items[m_listbox.Items.Count - 1];
                return lastItem.Filename;
            }
        }
        /// <summary>
        /// Auto scroll to last lines when newly added
        /// </summary>
        public bool AutoFollow
        {
            get { return m_autoFollow; }
            set
            {
                m_autoFollow = value;
            }
        }
        /// <summary>
        /// When newly entered entries scroll to last entry ?
        /// </summary>
        public bool Paused
        {
            get { return m_paused; }
            set
            {
                m_paused = value;
            }
        }
        /// <summary>
        /// Do we scroll to last entry?
        /// </summary>
        public bool MustFollow
        {
            get { return AutoFollow && !Paused; }
        }
        /// <summary>
        /// Number of lines to keep in the list
        /// </summary>
        [CLSCompliant(false)]
        public ushort MaxLines
        {
            // A value of 0 turns trimming off in AddLine.
            get { return m_maxlines; }
            set
            {
                m_maxlines = value;
            }
        }

        public ItemModes ItemMode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        private bool m_autoFollow = true;
        private ushort m_maxlines = 999;

        private Point m_mouseLocation = new Point(0, 0);
        private System.Windows.Forms.Label m_lblData2;
        private System.Windows.Forms.Label m_lblData1;
        public bool ShowFilename;
        public bool ShowLineno = true;
        public string BaseDirectory = "";

        public ResultList()
        {
            InitializeComponent();
            CreateGraphicObjects();
        }

        public void Clear()
        {
            m_listbox.Items.Clear();
            m_lastGroup = null;
        }
        public void ShowFirstLine()
        {
            m_listbox.TopIndex = 0;
        }
        public void ShowLastLine()
        {
            m_listbox.TopIndex = m_listbox.Items.Count - 1;
        }

        public void AddLine(DALDELIO.Windows.Components.ResultListData data)
        {
            // Trimming runs before the add. With MaxLines 999 and 999 items nothing is removed and
            // the count becomes 1000; on the next call one item is removed first.
            if (MaxLines > 0)
            {
                // Remove extraneous lines
                int excess = m_listbox.Items.Count - MaxLines;
                while (excess-- > 0)
                {
                    m_listbox.Items.RemoveAt(0);
                }
            }

            m_listbox.Items.Add(data);

            // Scrolling follows only when AutoFollow is on and Paused is off.
            if (MustFollow)
            {
                ShowLastLine();
            }
        }
        public void AddLineFilename(string fname)
        {
            AddLine(new ResultListData(fname));
        }
        public void AddLine(string fname, string format, params object[] args)
        {
            AddLine(new ResultListData(fname, format, args));
        }
        string m_lastGroup = null;
        /// <summary>
        /// A header entry is added only when the group differs from the previous call's group.
        /// Clear resets that memory, so the first group after a clear always gets a header.
        /// </summary>
        public void AddLineFileGroup(string group, string fname)
        {
            if (m_lastGroup == null ||
                !m_lastGroup.Equals(group))
            {
                AddLineFilename(group);
                m_lastGroup = group;
            }
            AddLine(new ResultListData(fname, "{0}", fname));
        }
        public void AddLine(string format, params object[] args)
        {
            AddLine(new ResultListData(null, format, args));
        }
        /// <summary>
        /// Adds to the newest entry's raw text rather than creating a new row. It falls back to a
        /// new line when the list is empty or the last item is not a ResultListData.
        /// </summary>
        public void AppendLastLine(string s)
        {
            if (m_listbox.Items.Count == 0)
            {
                AddLine(s);
                return;
            }

            int last = m_listbox.Items.Count - 1;
            ResultListData data = m_listbox.Items[last] as ResultListData;
            if (data == null)
            {
                AddLine(s);
                return;
            }

            data.RawData += s;
            // Writing the item back makes the list box update the displayed entry for the changed
            // text.
            m_listbox.Items[last] = data;
            if (MustFollow)
            {
                ShowLastLine();
            }
        }
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.m_listbox = new System.Windows.Forms.ListBox();
            this.m_lblData2 = new System.Windows.Forms.Label();
            this.m_lblData1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_listbox
            // 
            this.m_listbox.BackColor = System.Drawing.Color.White;
            this.m_listbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_listbox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_listbox.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_listbox.HorizontalScrollbar = true;
            this.m_listbox.Location = new System.Drawing.Point(0, 0);
            this.m_listbox.Name = "m_listbox";
            this.m_listbox.ScrollAlwaysVisible = true;
            this.m_listbox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_listbox.Size = new System.Drawing.Size(296, 232);
            this.m_listbox.TabIndex = 0;
            this.m_listbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_listbox_MouseDown);
            this.m_listbox.DoubleClick += new System.EventHandler(this.OnFileInfo);
            this.m_listbox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.m_listbox_MeasureItem);
            this.m_listbox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.m_listbox_DrawItem);
            // 
            // m_lblData2
            // 
            this.m_lblData2.BackColor = System.Drawing.Color.White;
            this.m_lblData2.ForeColor = System.Drawing.Color.Red;
            this.m_lblData2.Location = new System.Drawing.Point(192, 56);
            this.m_lblData2.Name = "m_lblData2";
            this.m_lblData2.Size = new System.Drawing.Size(88, 32);
            this.m_lblData2.TabIndex = 2;
            this.m_lblData2.Text = "FILENAME";
            this.m_lblData2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_lblData2.Visible = false;
            // 
            // m_lblData1
            // 
            this.m_lblData1.BackColor = System.Drawing.Color.White;
            this.m_lblData1.ForeColor = System.Drawing.Color.Black;
            this.m_lblData1.Location = new System.Drawing.Point(192, 24);
            this.m_lblData1.Name = "m_lblData1";
            this.m_lblData1.Size = new System.Drawing.Size(88, 32);
            this.m_lblData1.TabIndex = 4;
            this.m_lblData1.Text = "REGULAR";
            this.m_lblData1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_lblData1.Visible = false;
            // 
            // ResultList
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_lblData1);
            this.Controls.Add(this.m_lblData2);
            this.Controls.Add(this.m_listbox);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ResultList";
            this.Size = new System.Drawing.Size(296, 232);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The invisible labels act as style templates: m_lblData1 for regular entries and
        /// m_lblData2 for file-name entries. Their font and colours are copied into the fonts and
        /// brushes used by the draw handler.
        /// </summary>
        private void CreateGraphicObjects()
        {
            m_font1 = m_lblData1.Font;
            m_font2 = m_lblData2.Font;

            m_fbrush1 = new SolidBrush(m_lblData1.ForeColor);
            m_bbrush1 = new SolidBrush(m_lblData1.BackColor);
            m_fbrush2 = new SolidBrush(m_lblData2.ForeColor);
            m_bbrush2 = new SolidBrush(m_lblData2.BackColor);
        }

        private string GetFilename(string fname)
        {
            return FileLib.RelativeName(BaseDirectory, fname);
        }
        /* ================================================== Listbox Events */
        private void m_listbox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= m_listbox.Items.Count) return;
            bool seln = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            DALDELIO.Windows.Components.ResultListData data =
                m_listbox.Items[e.Index] as ResultListData;
            if (data == null) return;

            string s = null;
            Brush fg = null;
            Brush bg = null;
            // The text and brushes for the item come from ExtractParams in the current ItemMode.
            data.ExtractParams(ItemMode, out s, ref bg, ref fg);

            Font f;
            // Brushes from ExtractParams are used only when both are supplied, and then with the
            // regular font. Otherwise the item's file-name flag picks the label-derived style.
            if (fg != null && bg != null)
            {
                f = m_font1;
            }
            else
            {
                if (data.IsFilename)
                {
                    fg = m_fbrush2;
                    bg = m_bbrush2;
                    f = m_font2;
                }
                else
                {
                    fg = m_fbrush1;
                    bg = m_bbrush1;
                    f = m_font1;
                }
            }

            // Selected items are painted with both brushes replaced by DrawingUtil.GetInverted
            // results.
            if (seln)
            {
                fg = DrawingUtil.GetInverted(fg);
                bg = DrawingUtil.GetInverted(bg);
            }

            e.Graphics.FillRectangle(bg, e.Bounds);
            e.Graphics.DrawString(s, f, fg, e.Bounds.Left, e.Bounds.Top);
        }
        private void m_listbox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= m_listbox.Items.Count) return;
            ResultListData data =
                m_listbox.Items[e.Index] as ResultListData;
            if (data == null) return;

            string s = null;
            Brush fg = new SolidBrush(BackColor);
            Brush bg = new SolidBrush(ForeColor);
            data.ExtractParams(ItemMode, out s, ref fg, ref bg);
            // Text that StdLib.IsNullOrEmpty(s, true) reports as empty is measured as "W", so
            // blank entries still get a row height.
            if (StdLib.IsNullOrEmpty(s, true)) s = "W";

            SizeF d = e.Graphics.MeasureString(s, m_font1);

            e.ItemHeight = (int)d.Height;
            e.ItemWidth = (int)d.Width;

            // The horizontal scroll extent is only ever raised here, to the widest item measured
            // so far.
            if (m_listbox.HorizontalExtent < e.ItemWidth)
            {
                m_listbox.HorizontalExtent = e.ItemWidth;
            }
        }
        private void m_listbox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // This point is kept for GetCurrentData, so the context menu and the double-click
            // handler act on the item under the last mouse-down.
            m_mouseLocation = new Point(e.X, e.Y);
            if ((e.Button & System.Windows.Forms.MouseButtons.Right) ==
                System.Windows.Forms.MouseButtons.Right)
            {
                ShowContextMenu();
            }
        }

        /* ============================================== Popup menu handlers */
        private void OnClearLines(object sender, System.EventArgs e)
        {
            Clear();
        }
        private void OnCopyLines(object sender, System.EventArgs e)
        {
            string s = null;
            Brush fg = null;
            Brush bg = null;

            string resultString = "";
            // The selected entries' texts are joined with CRLF in list order before going onto the
            // clipboard.
            foreach (ResultListData data in
                m_listbox.SelectedItems)
            {
                data.ExtractParams(ItemMode, out s, ref fg, ref bg);
                if (!StdLib.IsNullOrEmpty(resultString)) resultString += "\r\n";
                resultString += s;
            }
            Clipboard.SetDataObject(resultString);
        }
        private void OnFileInfo(object sender, System.EventArgs e)
        {
            // The file-info dialog opens only when the item under the last mouse-down names an
            // existing file.
            DALDELIO.Windows.Components.ResultListData data = GetCurrentData();
            if (data == null) return;
            if (!IsFilename(data)) return;
            ShowFileInfo dial = new ShowFileInfo(new FileInfo(data.Filename));
            dial.Show();

        }
        private void OnPausedOn(object sender, EventArgs e)
        {
            Paused = true;
        }
        private void OnPausedOff(object sender, EventArgs e)
        {
            Paused = false;
        }

        /****************************** List Access methods ******************/
        private bool IsFilename(DALDELIO.Windows.Components.ResultListData data)
        {
            if (data == null) return false;
            // Any exception while checking the file counts as "not a file".
            try
            {
                if (!File.Exists(data.Filename))
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        private DALDELIO.Windows.Components.ResultListData GetCurrentData()
        {
            // Returns null when the recorded point is not over an item.
            int index = m_listbox.IndexFromPoint(m_mouseLocation.X,
                m_mouseLocation.Y);
            if (index < 0 || index >= m_listbox.Items.Count) return null;
            DALDELIO.Windows.Components.ResultListData data =
                m_listbox.Items[index] as ResultListData;
            return data;
        }

        private void ShowContextMenu()
        {
            // "Clear" is always offered. Copy needs an item under the mouse, file info also needs
            // that item's file to exist, and the pause toggle appears only when AutoFollow is on.
            DALDELIO.Windows.Components.ResultListData data = GetCurrentData();
            ContextMenu menu = new ContextMenu();
            menu.MenuItems.Add(
                MenuItemWithIcon.Create(CommonIcons.IconId.ICON_CLEAR,
                "DALDELIO.Windows.Forms.ResultList.menuitemOnClearLines", new EventHandler(OnClearLines)));
            if (data != null)
            {
                menu.MenuItems.Add(
                    MenuItemWithIcon.Create(CommonIcons.IconId.ICON_COPY,
                    "DALDELIO.Windows.Forms.ResultList.menuitemOnCopyLines", new EventHandler(OnCopyLines)));
                if (IsFilename(data))
                {
                    menu.MenuItems.Add(
                        MenuItemWithIcon.Create(CommonIcons.IconId.ICON_EDIT,
                        "DALDELIO.Windows.Forms.ResultList.menuitemOnFileInfo", new EventHandler(OnFileInfo)));
                }
            }
            if (AutoFollow)
            {
                if (Paused)
                {
                    menu.MenuItems.Add(
                        MenuItemWithIcon.Create(CommonIcons.IconId.ICON_SCROLL_ON,
                        "DALDELIO.Windows.Forms.ResultList.menuitemOnPausedOff", new EventHandler(OnPausedOff)));
                }
                else
                {
                    menu.MenuItems.Add(
                        MenuItemWithIcon.Create(CommonIcons.IconId.ICON_SCROLL_OFF,
                        "DALDELIO.Windows.Forms.ResultList.menuitemOnPausedOn", new EventHandler(OnPausedOn)));
                }
            }
            if (menu.MenuItems.Count > 0)
            {
                menu.Show(this.m_listbox, this.m_mouseLocation);
            }
        }
    }

    /// <summary>
    /// A ResultList with console-style defaults: Courier New 9 pt, Cornsilk background and Navy
    /// text.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ConsoleOutput), "DALDELIO.Windows.Forms.LRControl.bmp")]
    [Description("Console-like result list")]
    public class ConsoleOutput : ResultList
    {
        public ConsoleOutput()
            : base()
        {
            // This InitializeComponent is ConsoleOutput's own private method and runs after the
            // base constructor has built the inner controls.
            InitializeComponent();
            // base.BackColor and base.ForeColor go through ResultList's overrides, so the inner
            // list box and the regular-entry brushes take these colours too.
            base.BackColor = Color.Cornsilk;
            base.ForeColor = Color.Navy;
        }
        private void InitializeComponent()
        {
            base.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "ConsoleOutput";
        }
    }
}
