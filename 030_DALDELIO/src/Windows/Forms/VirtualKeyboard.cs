using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DALDELIO.Windows.Components;
using DALDELIO.Tools;

namespace DALDELIO.Windows.Forms
{
    /// <summary>
    /// Virtual keyboard control.
    /// </summary>
    [ToolboxItem(true)]
    [Description("Virtual keyboard control")]
    [ToolboxBitmap(typeof(VirtualKeyboard), "DALDELIO.Windows.Forms.LRControl.bmp")]
    public class VirtualKeyboard : Panel
    {
        int NROWS = DEFAULT_ROWS;
        int NCOLS = DEFAULT_COLS;
        const int DEFAULT_ROWS = 8;
        const int DEFAULT_COLS = 6;
        VirtualKey[,] vkeys;
        private Localizer m_localizer;
        private int m_keyMarginX;
        private int m_keyMarginY;

        FlatStyle m_keyFlat = FlatStyle.Standard;

        #region Properties...

        /// <summary>
        /// Gets or sets the number of rows.
        /// </summary>
        /// <value>The rows.</value>
        public int Rows
        {
            get { return NROWS; }
            set
            {
                NROWS = value;
                this.ReCreateVirtualKeys();
            }
        }

        /// <summary>
        /// Gets or sets the key margin x.
        /// </summary>
        /// <value>The key margin x.</value>
        public int KeyMarginX
        {
            get { return m_keyMarginX; }
            set { m_keyMarginX = value; this.ReCreateVirtualKeys(); }
        }

        /// <summary>
        /// Gets or sets the key margin y.
        /// </summary>
        /// <value>The key margin y.</value>
        public int KeyMarginY
        {
            get { return m_keyMarginY; }
            set { m_keyMarginY = value; this.ReCreateVirtualKeys(); }
        }

        /// <summary>
        /// Gets or sets the key flat style.
        /// </summary>
        /// <value>The key flat style.</value>
        public FlatStyle KeyFlatStyle
        {
            get { return m_keyFlat; }
            set
            {
                m_keyFlat = value;

                // The style is kept for keys built later. The existing keys are updated in place
                // without a rebuild.
                if (vkeys == null) return;
                foreach (VirtualKey r in vkeys)
                    if (r != null)
                        r.FlatStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the cols.
        /// </summary>
        /// <value>The cols.</value>
        public int Columns
        {
            get { return NCOLS; }
            set
            {
                NCOLS = value;
                this.ReCreateVirtualKeys();
            }
        }

        #endregion

        #region VirtualKey indexers...

        /// <summary>
        /// Indexer of VKey object. Used only when this control use one row or one
        /// columns and the devide is at a specified index. Used index as index
        /// parameter. In other cases returns null.
        /// </summary>
        /// <param name="index">Index.</param>
        public VKey this[int index]
        {
            get
            {
                try
                {
                    // A single-row keyboard is indexed by column, and anything else by row. A bad
                    // index or an absent grid shows up as an exception and becomes null.
                    if (this.Rows == 1)
                        return vkeys[0, index].VKey;
                    return vkeys[index, 0].VKey;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Indexer of VKey object at the specified row and column. If the position
        /// is not valid returns null.
        /// </summary>
        /// <param name="row">Rows.</param>
        /// <param name="col">Cols.</param>
        public VKey this[int row, int col]
        {
            get
            {
                try
                {
                    return vkeys[row, col].VKey;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Indexer of VKey object. Search the first correspond name.
        /// </summary>
        /// <param name="name">Name.</param>
        public VKey this[string name]
        {
            get
            {
                // The first match is found in row-major order. This assumes the grid exists,
                // because iterating a null array throws instead of returning null.
                foreach (VirtualKey r in vkeys)
                    if (r != null && r.VKey != null && r.VKey.Name == name)
                        return r.VKey;
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new VirtualKeyboard with default number of rows and cols.
        /// </summary>
        public VirtualKeyboard() : this(DEFAULT_ROWS, DEFAULT_COLS) { }

        /// <summary>
        /// Creates a new VirtuaklKeyboard with specified rows and cols.
        /// </summary>
        /// <param name="rows">Rows count.</param>
        /// <param name="cols">Columns count.</param>
        public VirtualKeyboard(int rows, int cols)
        {
            NROWS = rows;
            NCOLS = cols;
        }

        /// <summary>
        /// Sets the localizer.
        /// </summary>
        /// <param name="localizer">The localizer.</param>
        public void SetLocalizer(Localizer localizer)
        {
            m_localizer = localizer;

            // The localizer is stored first so that keys built later pick it up too.
            if (vkeys == null) return;
            foreach (VirtualKey r in vkeys)
                if (r != null)
                    r.Localizer = localizer;
        }

        /// <summary>
        /// Sets specified keys.
        /// </summary>
        /// <param name="keys">A table of VKey objects.</param>
        public void SetKeys(VKTable keys)
        {
            this.SuspendLayout();

            VirtualKey k;
            // All keys are hidden first, so only cells named in the table are shown afterwards.
            // This requires the grid to be created already.
            foreach (VirtualKey k3 in vkeys)
                k3.Visible = false;

            foreach (VKey r in keys)
                try
                {
                    // Entries whose row or column fall outside the grid are ignored one by one and
                    // do not stop the remaining entries.
                    k = vkeys[r.Row, r.Col]; k.VKey = r;
                    k.Visible = r.Visible;
                }
                catch (Exception) { }

            this.ResumeLayout();
        }

        /// <summary>
        /// Checks the key.
        /// </summary>
        /// <param name="key">Key to be checked.</param>
        /// <returns><code>true</code> if key is checked. Otherwise <code>false</code>.</returns>
        public bool CheckFKey(Keys key)
        {
            // F1 to F24 map in order to indexes 0 to 23 through CheckKey. Every other key returns
            // false.
            switch (key)
            {
                case Keys.F1: return this.CheckKey(0);
                case Keys.F2: return this.CheckKey(1);
                case Keys.F3: return this.CheckKey(2);
                case Keys.F4: return this.CheckKey(3);
                case Keys.F5: return this.CheckKey(4);
                case Keys.F6: return this.CheckKey(5);
                case Keys.F7: return this.CheckKey(6);
                case Keys.F8: return this.CheckKey(7);
                case Keys.F9: return this.CheckKey(8);
                case Keys.F10: return this.CheckKey(9);
                case Keys.F11: return this.CheckKey(10);
                case Keys.F12: return this.CheckKey(11);
                case Keys.F13: return this.CheckKey(12);
                case Keys.F14: return this.CheckKey(13);
                case Keys.F15: return this.CheckKey(14);
                case Keys.F16: return this.CheckKey(15);
                case Keys.F17: return this.CheckKey(16);
                case Keys.F18: return this.CheckKey(17);
                case Keys.F19: return this.CheckKey(18);
                case Keys.F20: return this.CheckKey(19);
                case Keys.F21: return this.CheckKey(20);
                case Keys.F22: return this.CheckKey(21);
                case Keys.F23: return this.CheckKey(22);
                case Keys.F24: return this.CheckKey(23);
                default: return false;
            }
        }

        /// <summary>
        /// Checks the key at specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns><code>true</code> if key is checked. Otherwise <code>false</code>.</returns>
        public bool CheckKey(int index)
        {
            // A single-column keyboard is indexed by row. Any other layout is indexed along the
            // first row only, so an index beyond the first row's columns returns false.
            int c = index; int r = 0;
            if (NCOLS == 1) { r = index; c = 0; }

            if (r < 0 || c < 0) return false;
            if (c >= NCOLS || r >= NROWS) return false;

            VirtualKey k = vkeys[r, c];
            if (k == null) return false;
            // Hidden or disabled keys never raise a click, which matches what a mouse press on
            // them could do.
            if (!k.Visible || !k.Enabled) return false;

            // The panel's own Click event is raised with the VKey as sender. Handlers get the same
            // sender for a mouse press and for a function key.
            this.OnClick(k.VKey);
            return true;
        }

        #region Overrides...

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.SetSizeKeys();
        }

        #endregion

        #region Private...

        private void SetSizeKeys()
        {
            this.SuspendLayout();

            // The grid is built lazily on the first resize or on a change of rows, columns or
            // margin. The constructor never creates keys.
            if (vkeys == null)
                this.CreateVirtualKeys();

            // Each cell gets an equal integer share of the panel, with the remainder left unused
            // on the right and bottom. For example, a width of 100 over 6 columns gives cells 16
            // pixels wide and 4 pixels spare.
            int dw = this.Width / NCOLS;
            int dh = this.Height / NROWS;
            for (int row = 0, y = 0; row < NROWS; row++, y += dh)
                for (int col = 0, x = 0; col < NCOLS; col++, x += dw)
                {
                    // The margin is taken out of the key size rather than the offset, so the gap
                    // sits to the right of and below each key. A margin at least as large as the
                    // cell share gives a zero or negative size.
                    vkeys[row, col].Size = new Size(dw - m_keyMarginX, dh - m_keyMarginY);
                    vkeys[row, col].Location = new Point(x, y);
                }

            this.ResumeLayout();
        }

        private void CreateVirtualKeys()
        {
            // Calling this again is harmless while a grid exists. ReCreateVirtualKeys clears the
            // grid first so that a new size takes effect.
            if (vkeys != null) return;

            EventHandler vkeyclicked = new EventHandler(this.VKey_Clicked);
            vkeys = new VirtualKey[NROWS, NCOLS];
            for (int i = 0; i < NROWS; i++)
                for (int j = 0; j < NCOLS; j++)
                {
                    VirtualKey r = new VirtualKey();
                    r.Name = "vkey" + i + "x" + j;
                    r.Text = "vkey" + i + "x" + j;
                    // Position is stored as (column, row), which is the reverse of the [row,
                    // column] order of the array.
                    r.Position = new Point(j, i);
                    r.BackColor = Color.Transparent;
                    r.ForeColor = Color.Black;
                    r.Visible = true;
                    r.Localizer = m_localizer;
                    r.FlatStyle = KeyFlatStyle;
                    r.Click += vkeyclicked;

                    vkeys[i, j] = r;
                    Controls.Add(r);
                }
        }

        private void ReCreateVirtualKeys()
        {
            // Old keys are taken out of Controls before the array is dropped, so a rebuild never
            // leaves stale buttons on the panel. New keys then get the default names, texts and
            // visibility, so keys set earlier through SetKeys have to be set again.
            if (vkeys != null)
            {
                foreach (VirtualKey r in vkeys)
                    this.Controls.Remove(r);
                vkeys = null;
            }

            this.SetSizeKeys();
        }

        private void VKey_Clicked(object sender, EventArgs e)
        {
            // Only VirtualKey senders are handled. The click is forwarded with the key's VKey,
            // which may be null before SetKeys.
            if (!(sender is VirtualKey)) return;
            VirtualKey r = (VirtualKey)sender;
            this.OnClick(r.VKey);
        }

        #endregion
    }
}
