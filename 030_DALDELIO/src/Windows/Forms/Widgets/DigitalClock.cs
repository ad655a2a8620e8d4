/*
 * Draws a segment-style clock on the control: hours, minutes, seconds, a tenths digit and an A/P
 * marker, or in chrono mode an elapsed-time chronometer. PreparePanels divides the client area
 * into ten DigitalDisplayCell slots, indexed by the constants below. DisplayTime turns either the
 * current time or the accumulated chronometer span into one digit per cell. After OnLoad has built
 * a window Graphics and the cells, a 100 ms timer redraws the digits through that Graphics and a 1
 * s timer blinks the two colons, while OnPaint draws the same digits on the paint Graphics. The
 * chronometer methods only set the start time, running flag and mode; DisplayTime adds the elapsed
 * time on each draw.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms.Widgets
{
    /// <summary>
    /// Summary description for DigitalClock.
    /// </summary>
    [DescriptionAttribute("Digital clock control"), ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Widgets.DigitalClock), @"DigitalClock.bmp"), ToolboxItem(true)]
    public class DigitalClock : BaseControl
    {
        /*===============================
         * PRIVATE CONSTANTS
         * =============================*/
        private const int HH0 = 0;
        private const int HH1 = 1;
        private const int MM0 = 2;
        private const int MM1 = 3;
        private const int SS0 = 4;
        private const int SS1 = 5;
        private const int MS0 = 6;
        private const int CT0 = 7;
        private const int CT1 = 8;
        private const int AM0 = 9;
        /// <summary>
        /// Also the size of m_cells, so every index constant above must stay below it; DisplayTime
        /// and PreparePanels reuse the same value 10 as a divisor.
        /// </summary>
        private const int NB_LEDS = 10;
        /*===============================
         * PRIVATE VARIABLES
         * =============================*/
        /// <summary>
        /// array of DigitalDisplayCell
        /// </summary>
        private DigitalDisplayCell[] m_cells;

        /// <summary>
        /// drawing object
        /// </summary>
        private Graphics m_graphics;

        /// <summary>
        /// flag to alternate the colon's visibility
        /// </summary>
        private bool m_bColonVisible = false;

        /// <summary>
        /// Elapsed chronometer time; DisplayTime grows it on each draw while the chronometer runs.
        /// </summary>
        private TimeSpan ChronoLastDiff = new TimeSpan();
        /// <summary>
        /// Moment up to which ChronoLastDiff has been counted; DisplayTime moves it forward each
        /// time it adds to the span.
        /// </summary>
        private DateTime ChronoStartTime;

        private ClockFormats _ClockFormat = ClockFormats.TwelveHour;
        private ColonTypes _ColonType = ColonTypes.Rectangular;
        private bool _ChronoMode = false;
        private bool _ChronoShowHours = false;

        private System.Windows.Forms.Timer TimerClock;
        private System.Windows.Forms.Timer TimerColon;
        /*===============================
        * PUBLIC
        * =============================*/
        public DigitalClock()
            : base()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        /// <summary>
        /// If chrono mode was off, the ChronoMode setter calls ResetChronometer first, so the span
        /// starts at zero; if chrono mode was already on, the old span is kept and counting
        /// continues from it.
        /// </summary>
        public void StartChronometer()
        {
            ChronoMode = true;
            ChronoStartTime = DateTime.Now;
            ChronoIsRunning = true;
        }

        public void StopChronometer()
        {
            if (ChronoIsRunning)
                ChronoIsRunning = false;
        }

        /// <summary>
        /// Resumes only a stopped chronometer in chrono mode; resetting the start time to now keeps
        /// the paused interval out of the span.
        /// </summary>
        public void RestartChronometer()
        {
            if (ChronoMode && !ChronoIsRunning)
            {
                ChronoStartTime = DateTime.Now;
                ChronoIsRunning = true;
            }
        }

        /// <summary>
        /// Setting ChronoMode last re-enters ResetChronometer only when the mode was off, and that
        /// inner call finds the mode already on, so the recursion ends after one level.
        /// </summary>
        public void ResetChronometer()
        {
            ChronoLastDiff = new TimeSpan();
            ChronoIsRunning = false;
            ChronoMode = true;
        }

        public bool ChronoIsRunning
        {
            get;
            private set;
        }

        [Category("Appearance"), Description("Display format")]
        public ClockFormats ClockFormat
        {
            get { return _ClockFormat; }
            set { _ClockFormat = value; }
        }
        [Category("Appearance"), Description("Colon format")]
        public ColonTypes ColonType
        {
            get { return _ColonType; }
            set { _ColonType = value; }
        }
        [Category("Appearance"), Description("Chrono mode")]
        public bool ChronoMode
        {
            get { return _ChronoMode; }
            set
            {
                // Acts only on a real change, so assigning true while already in chrono mode does
                // not clear the span.
                if (_ChronoMode != value)
                {
                    _ChronoMode = value;
                    if (value)
                        this.ResetChronometer();
                }
            }
        }
        [Category("Appearance"), Description("Determines whether the chronometer displays the hours")]
        public bool ChronoShowHours
        {
            get { return _ChronoShowHours; }
            set { _ChronoShowHours = value; }
        }

        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                // InitializeComponent sets BackColor before PreparePanels has created the cells,
                // so the array can still be null here.
                if (m_cells == null)
                    return;
                foreach (DigitalDisplayCell cell in m_cells)
                    cell.ForeColor = value;
                this.Invalidate();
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
                if (m_cells == null)
                    return;
                foreach (DigitalDisplayCell cell in m_cells)
                    cell.BackColor = value;
                this.Invalidate();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TimerClock = new System.Windows.Forms.Timer(this.components);
            this.TimerColon = new System.Windows.Forms.Timer(this.components);
            this.TimerClock.Tick += new System.EventHandler(this.OnTimerClock);
            this.TimerColon.Tick += new System.EventHandler(this.OnTimerColon);
            // 
            // DigitalClockCtrl
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "DigitalClockCtrl";
            this.Size = new System.Drawing.Size(354, 70);

        }
        /// <summary>
        /// clean ressources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Both timers are stopped after the base call, and any exception from stopping or
            // disposing them is swallowed.
            base.Dispose(disposing);
            try
            {
                this.TimerClock.Stop();
                this.TimerColon.Stop();
                if (disposing)
                {
                    // Release the managed resources you added in
                    // this derived class here.                
                    this.TimerClock.Dispose();
                    this.TimerColon.Dispose();
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// control load
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Kept for the timer handlers, which draw outside of a paint event.
            m_graphics = Graphics.FromHwnd(this.Handle);
            // attach the panels
            PreparePanels();
            // prepare the timers
            TimerClock.Interval = 100;
            // The 100 ms interval lets the tenths digit change about every tick.
            TimerClock.Start();
            TimerColon.Interval = 1000;
            TimerColon.Start();
        }
        /// <summary>
        /// paint event : time display
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            lock (this)
            {
                // display the current time
                DisplayTime(e.Graphics);
            }
        }
        /// <summary>
        /// resize control
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            // Before OnLoad there is no Graphics and no cells, so a resize does nothing until
            // then.
            if (m_graphics != null)
            {
                lock (this)
                {
                    // release the current display panels
                    // then set the new display panels
                    m_graphics.Dispose();
                    // The old Graphics was made for the previous window size, so a new one is
                    // taken before the cells are rebuilt for the new size.
                    m_graphics = Graphics.FromHwnd(this.Handle);
                    PreparePanels();
                    m_graphics.Clear(this.BackColor);
                }
            }
        }
        /// <summary>
        /// Clock timer
        /// </summary>
        private void OnTimerClock(object sender, EventArgs e)
        {
            DisplayTime(m_graphics);
        }
        /// <summary>
        /// Colon timer
        /// </summary>
        private void OnTimerColon(object sender, EventArgs e)
        {
            // inverse colon display
            m_cells[CT0].DrawColon(m_graphics, _ColonType, m_bColonVisible);
            // The current flag is drawn first and then flipped, so the colons switch between shown
            // and hidden once per second.
            m_cells[CT1].DrawColon(m_graphics, _ColonType, m_bColonVisible);
            m_bColonVisible = !m_bColonVisible;
        }
        /// <summary>
        /// time display : the date itself has no meaning here
        /// </summary>
        private void DisplayTime(Graphics g)
        {
            DateTime dt = DateTime.Now;
            int h = dt.Hour;
            int m = dt.Minute;
            int s = dt.Second;
            int ms = dt.Millisecond;

            if (ChronoMode)
            {
                if (ChronoIsRunning)
                {
                    // Adds only the time since the previous draw and then moves the start to now,
                    // so a long run adds many short slices.
                    ChronoLastDiff += (dt - ChronoStartTime);
                    ChronoStartTime = dt;
                }

                if (ChronoShowHours)
                {
                    h = ChronoLastDiff.Hours;
                    m = ChronoLastDiff.Minutes;
                    s = ChronoLastDiff.Seconds;
                    ms = ChronoLastDiff.Milliseconds;
                }
                else
                {
                    // Without hours the digits shift left: minutes, seconds, hundredths,
                    // thousandths. For example, 1 min 23.456 s shows 01 23 45 and 6.
                    h = ChronoLastDiff.Minutes;
                    m = ChronoLastDiff.Seconds;
                    s = ChronoLastDiff.Milliseconds / NB_LEDS;
                    ms = ChronoLastDiff.Milliseconds % NB_LEDS;
                }
            }

            // Inside this block only clock mode changes the hour, because both conditions also
            // require ChronoMode to be off.
            if (!ChronoMode || ChronoShowHours)
            {
                if (!ChronoMode && ClockFormat == ClockFormats.TwelveHour)
                    h = dt.Hour % 12;

                // Hour % 12 gives 0 at midnight and at noon, and both are shown as 12; 13:05
                // becomes 1 with 'P'.
                if (h == 0 && !ChronoMode && ClockFormat == ClockFormats.TwelveHour)
                    h = 12;
            }

            char ampm = ' ';
            if (!ChronoMode && ClockFormat == ClockFormats.TwelveHour)
            {
                // Hours 12 to 23 give 1 from the integer division and show 'P'; hours 0 to 11 show
                // 'A'.
                if ((dt.Hour / 12) > 0)
                    ampm = 'P';
                else
                    ampm = 'A';
            }

            m_cells[HH0].DrawDigit(g, h / 10);
            m_cells[HH1].DrawDigit(g, h % 10);
            m_cells[MM0].DrawDigit(g, m / 10);
            m_cells[MM1].DrawDigit(g, m % 10);
            m_cells[SS0].DrawDigit(g, s / 10);
            m_cells[SS1].DrawDigit(g, s % 10);
            // With hours shown, ms / 100 gives the tenths (456 ms shows 4); without hours, ms
            // already holds a single digit from the % NB_LEDS split.
            if (!ChronoMode || ChronoShowHours)
                m_cells[MS0].DrawDigit(g, ms / 100);
            else
                m_cells[MS0].DrawDigit(g, ms);

            // Chrono mode and 24-hour format leave ampm as a space, so the marker cell is cleared
            // instead.
            if (ampm == ' ')
                m_cells[AM0].Clear(g);
            else
                m_cells[AM0].DrawLetter(g, ampm);
        }
        /// <summary>
        /// create the DigitalDisplayCell objects
        /// </summary>
        private void PreparePanels()
        {
            // we will try to paint 6 cells of ncw_j x nch_h each with ln_sep_h as horizontal separator and ln_sep_v for vertical
            // total width: nTotalWidth = 6 x ncw_j + 5 x ln_sep_h + 7 x ln_as_sep_h + 4 x ln_sep_v + 2 x ln_col_sep
            // total height: nTotalHeight = nch_h + 2 x ln_sep_v

            // so we have : nTotalWidth <= rc.right AND nTotalHeight <= rc.bottom
            Rectangle rc = new Rectangle(0, 0, this.Width, this.Height);

            // The layout spans 8.8 cell widths across and 2.4 cell heights down; nDim takes the
            // smaller of the two fits. For the default 354x70 this gives 40 and 29, so nDim is 29.
            int ncw_j = (int)(rc.Width/8.8f); // we will use this value as the panel width
            int nch_h = (int)(rc.Height /2.4f); // as the panel height
            int nDim = Math.Min(ncw_j, nch_h); // the smallest size, so cells will always be squares
            int nDistV = 2 * nDim; // distance between LED0 and LED6
            int ln_col_sep = nDim / 2;
            // With nDim 29 this is 2; the Max keeps at least one pixel of gap on very small
            // controls.
            int ln_sep_h = Math.Max(1, nDim / NB_LEDS); // on calculates the biggest possible horizontal separator

            // Centres the 8.8 x nDim band; with the default size the margins are 49.4 px and (70 -
            // 58) / 2 = 6 px.
            float nMarginX = (rc.Width - 8.8f*nDim) / 2;
            int nMarginY = (rc.Height - nDistV) / 2;
            // now we have a square and the space we have (nMarginX, nMarginY)
            Rectangle rr = new Rectangle(0, 0, nDim, nDistV);
            Rectangle rTmp;
            int x, y;

            // The array is made once and kept, but every slot gets a new cell on each call.
            if (m_cells == null) m_cells = new DigitalDisplayCell[NB_LEDS];

            y = nMarginY;
            for (int i = 0; i <= 5; i++)
            {
                rTmp = rr;
                // The term i / 2 groups the digits in pairs, adding one colon width and one extra
                // gap per finished pair. At the default size the digits start at x 53, 84, 131,
                // 162, 209 and 240.
                x = (int)(nMarginX + ln_sep_h * (i+2+ i/2) + i * nDim + (i / 2) * ln_col_sep);
                rTmp.Offset(x, y);
                m_cells[i] = new DigitalDisplayCell(rTmp, ForeColor, BackColor); // digit
            }
            // colon
            rTmp = rr;
            rTmp.Width = ln_col_sep;
            // At the default size this gives 113, where the second hour digit ends (84 + 29), so
            // the colon fills the space before the minutes at 131.
            x = (int)(nMarginX + 3*ln_sep_h+ 2 * nDim);
            rTmp.Offset(x, y);
            m_cells[CT0] = new DigitalDisplayCell(rTmp, ForeColor, BackColor); // colon

            rTmp = rr;
            rTmp.Width = ln_col_sep;
            // This steps over two digits and the first colon to reach 191, the end of the second
            // minute digit.
            x = x + 3 * ln_sep_h + 2 * nDim + ln_col_sep;
            rTmp.Offset(x, y);
            m_cells[CT1] = new DigitalDisplayCell(rTmp, ForeColor, BackColor); // colon

            // AM PM
            rTmp = rr;
            rTmp.Width = ln_col_sep;
            rTmp.Height = rTmp.Height / 2;
            // At the default size this gives 271, just past the last seconds digit, which ends at
            // 269.
            x = (int)(NB_LEDS * ln_sep_h + 6 * nDim + 2 * ln_col_sep + nMarginX);
            // The A/P letter uses the lower half of a half-height cell, starting one pixel below
            // the middle of the digit height.
            rTmp.Offset(x, (int)(y + nDistV / 2d + 1));
            m_cells[AM0] = new DigitalDisplayCell(rTmp, ForeColor, BackColor);//ampm

            // The tenths cell shares the A/P cell's x and size but sits in the upper half,
            // starting one pixel above the digit top.
            rTmp.Y = y - 1;
            m_cells[MS0] = new DigitalDisplayCell(rTmp, ForeColor, BackColor);
        }
    }
}
