/*
 * Shows list items as formatted rows by splitting each item's ToString() text on '|'. Element 0 is
 * drawn at the left in the control font and element 1 right-aligned in bold on the same row. Every
 * further element gets its own indented italic row below. OnMeasureItem and the draw helpers work
 * out row heights from the same fonts, so the measured height matches the painted layout.
 * CreateGraphicObjects rebuilds those fonts, brushes and the pen whenever the font, fore colour,
 * red-line settings or spacing change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DALDELIO.Windows.Components;

namespace DALDELIO.Windows.Forms
{
    [ToolboxItem(true)]
    [Description("Custom listbox")]
    public class CustListBox : ListBox
    {
        /// <summary>
        /// Fonts and brushes per text role: the 1 set is used by DrawLeftText, 2 by DrawRightText
        /// and 3 by DrawInfoText; the _1 member is picked for a selected item and _2 otherwise.
        /// </summary>
        private FontFamily m_fontFamily;
        private Font m_font1_1;
        private Font m_font1_2;
        private Font m_font2_1;
        private Font m_font2_2;
        private Font m_font3_1;
        private Font m_font3_2;
        private Brush m_brush1_1;
        private Brush m_brush1_2;
        private Brush m_brush2_1;
        private Brush m_brush2_2;
        private Brush m_brush3_1;
        private Brush m_brush3_2;

        /// <summary>
        /// Each of these setters rebuilds the graphics objects, so the pen colour and fonts are
        /// current at the next paint.
        /// </summary>
        public Color RedLine
        {
            get { return m_RedLine; }
            set
            {
                m_RedLine = value;
                CreateGraphicObjects();
            }
        }
        public bool ShowRedLine
        {
            get { return m_ShowRedLine; }
            set
            {
                m_ShowRedLine = value;
                CreateGraphicObjects();
            }
        }
        /// <summary>
        /// Extra pixels added to each item's measured height; zero or negative values add nothing.
        /// </summary>
        public int LineSpacing
        {
            get { return m_LineSpacing; }
            set
            {
                m_LineSpacing = value;
                CreateGraphicObjects();
            }
        }

        private Color m_RedLine = Color.IndianRed;
        private Pen m_redPen;
        private bool m_ShowRedLine = false;
        private int m_LineSpacing = 0;

        public CustListBox()
            : base()
        {
            // OwnerDrawVariable makes the ListBox ask OnMeasureItem for each item's height, so
            // items with several info elements can get taller rows.
            DrawMode = DrawMode.OwnerDrawVariable;
            HorizontalScrollbar = false;
            ScrollAlwaysVisible = true;
            MultiColumn = false;
            SelectionMode = SelectionMode.One;
            IntegralHeight = true;

            BackColor = Color.Yellow;
            ForeColor = Color.Navy;

            CreateGraphicObjects();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            CreateGraphicObjects();
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            CreateGraphicObjects();
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // Draw requests can carry an index outside Items, such as -1, and those are ignored.
            if (e.Index < 0 || e.Index >= Items.Count) return;
            bool seln = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            // GetTextElements always yields at least two elements, so text[0] and text[1] can be
            // indexed without a length check.
            string[] text = GetTextElements(Items[e.Index].ToString());

            e.DrawBackground();
            // The separator is drawn on the bottom pixel row of the item; OnMeasureItem adds 5
            // pixels when it is on.
            if (ShowRedLine)
            {
                e.Graphics.DrawLine(m_redPen,
                    e.Bounds.X, e.Bounds.Bottom - 1,
                    e.Bounds.Right, e.Bounds.Bottom - 1);
            }
            if (!StdLib.IsNullOrEmpty(text[0]))
            {
                DrawLeftText(text[0], seln, e.Graphics, e.Bounds);
            }
            if (!StdLib.IsNullOrEmpty(text[1]))
            {
                DrawRightText(text[1], seln, e.Graphics, e.Bounds);
            }
            // The row argument is i - 1, so text[2] goes on row 1 directly under the bold first
            // row, text[3] on row 2, and so on.
            for (int i = 2; i < text.Length; i++)
            {
                DrawInfoText(text[i], i - 1, seln, e.Graphics, e.Bounds);
            }
        }
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            if (e.Index < 0 || e.Index >= Items.Count) return;

            string[] text = GetTextElements(Items[e.Index].ToString());
            // The first row's height comes from the bold font, plus one pixel. For example,
            // "A|B|C|D" gives 1 + bold height + 2 × (1 + italic height), then +5 if the red line
            // is shown, then +LineSpacing if it is positive.
            SizeF s = e.Graphics.MeasureString("Hg", m_font2_1);

            e.ItemHeight = 1 + s.ToSize().Height;
            if (text.Length > 2)
            {
                // Take note of line space for text[2] and above
                s = e.Graphics.MeasureString("Hg", m_font3_1);
                e.ItemHeight += (text.Length - 2) * (1 + s.ToSize().Height);
            }
            if (ShowRedLine)
            {
                e.ItemHeight += 5;
            }
            if (LineSpacing > 0) e.ItemHeight += LineSpacing;
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// The fonts and brushes are rebuilt whenever the font, the fore colour, the red-line
        /// settings or the spacing change. The *_1 and *_2 pairs are the same, so selected and
        /// unselected items look the same.
        /// </summary>
        private void CreateGraphicObjects()
        {
            m_fontFamily = Font.FontFamily;
            m_font1_1 = Font;
            m_font1_2 = m_font1_1;
            m_font2_1 = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
            m_font2_2 = m_font2_1;
            m_font3_1 = new Font(Font.FontFamily, Font.Size, FontStyle.Italic);
            m_font3_2 = m_font3_1;

            m_brush1_1 = new SolidBrush(ForeColor);
            m_brush1_2 = new SolidBrush(ForeColor);
            m_brush2_1 = new SolidBrush(ForeColor);
            m_brush2_2 = new SolidBrush(ForeColor);
            m_brush3_1 = new SolidBrush(ForeColor);
            m_brush3_2 = new SolidBrush(ForeColor);

            m_redPen = new Pen(RedLine);

            // At design time the list is refilled with three sample items, so the designer shows a
            // one-, two- and three-element layout.
            if (DesignMode)
            {
                Items.Clear();
                Items.Add("Line1");
                Items.Add("Line2|12.00");
                Items.Add("Line3|123.45|This is the 3rd line");
            }
        }

        private void DrawLeftText(string text, bool seln, Graphics g, Rectangle r)
        {
            Font f = seln ? m_font1_1 : m_font1_2;
            Brush b = seln ? m_brush1_1 : m_brush1_2;
            g.DrawString(text, f, b, r.Left, r.Top);
        }
        private void DrawRightText(string text, bool seln, Graphics g, Rectangle r)
        {
            Font f = seln ? m_font2_1 : m_font2_2;
            Brush b = seln ? m_brush2_1 : m_brush2_2;
            // Measuring with a trailing space leaves a gap of one space between the right-hand
            // text and the item's right edge.
            SizeF s = g.MeasureString(text + " ", f);
            g.DrawString(text, f, b, r.Right - s.Width, r.Top);
        }
        private void DrawInfoText(string text, int line, bool seln, Graphics g, Rectangle r)
        {
            Font f, f1, f2;
            Brush b;

            f = seln ? m_font3_1 : m_font3_2;
            b = seln ? m_brush3_1 : m_brush3_2;

            // Calculate height through font
            f1 = m_font2_1;   // "tallest" font
            f2 = m_font3_1;   // indent is only based on "2nd" font

            SizeF s1 = g.MeasureString("Hg", f1);
            SizeF s2 = g.MeasureString("Hg", f2);

            // The indent is half the width of "Hg" in the italic font.
            float indent = s2.Width / 2.0f;
            // The row offset starts below the bold first row, then adds one italic row plus one
            // pixel per earlier info row. Row 1 sits at 1 + bold height; row 2 adds 1 + italic
            // height.
            float height = 1 + s1.Height + (line - 1) * (1.0f + s2.Height);

            g.DrawString(text, f, b, r.Left + indent, r.Top + height);
        }
        /// <summary>
        /// "Line1" has no '|' and becomes { "Line1", "" }. "Line3|123.45|This is the 3rd line"
        /// stays as three elements, and the third is drawn as an info row.
        /// </summary>
        private string[] GetTextElements(string data)
        {
            string[] result = data.Split('|');
            if (result == null || result.Length < 2)
            {
                result = new string[] { data, "" };
                return result;
            }

            return result;
        }
    }
}
