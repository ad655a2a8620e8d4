/*
 * Shows a barcode for a code string. Setting Code stores the string, rebuilds the image from a
 * BarcodePrinter obtained for that code, and then raises CodeChanged. The image fills a docked
 * picture box that stretches it to the control's size, and IsValid tells whether the last build
 * got a printer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DALDELIO;
using DALDELIO.Tools.Codes;

namespace DALDELIO.Windows.Forms
{
  [DescriptionAttribute("Barcode control to display EAN-8, EAN-13, UPC-A, ..., barcodes")]
  [DesignerAttribute(typeof(BarcodeControlDesigner))]
  [ToolboxItemAttribute(true)]
  [ToolboxBitmapAttribute(typeof(BarcodeControl), "DALDELIO.Windows.Forms.BarcodeControl.bmp")]


  public class BarcodeControl : BaseControl
  {
    #region events handling

    private EventHandler eh;
    /// <summary>
    /// Add and remove use a compare-and-swap loop: if another thread changed eh between the read
    /// and the exchange, the loop retries with the fresh value, so no subscription is lost.
    /// </summary>
    public event EventHandler CodeChanged
    {
      add
      {
        EventHandler handler;
        do
        {
          handler = eh;
          EventHandler newHander = (EventHandler)System.Delegate.Combine(handler, value);
          if (System.Threading.Interlocked.CompareExchange(ref eh, newHander, handler) == handler)
            break;
        }
        while (true);
      }
      remove
      {
        EventHandler handler;
        do
        {
          handler = eh;
          EventHandler newHander = (EventHandler)System.Delegate.Remove(handler, value);
          if (System.Threading.Interlocked.CompareExchange(ref eh, newHander, handler) == handler)
            break;
        }
        while (true);
      }
    }

    #endregion

    #region properties

    /// <summary>
    /// False after a build with an empty code or when GetPrinter returned null.
    /// </summary>
    public bool IsValid
    {
      get { return (m_printer != null); }
    }

    private string m_code = "1234567890128";
    [Description("Determines the code represented by the control")]
    [Browsable(true)]
    [Category("Misc")]


    public string Code
    {
      get { return m_code; }
      set
      {
        m_code = value;
        OnCodeChanged(value);
      }
    }

    #endregion

    public BarcodeControl()
    {
      InitializeComponent();
    }


    #region ---------- private members -----------
    private System.Windows.Forms.PictureBox m_picBarcode;

    private void InitializeComponent()
    {
      this.m_picBarcode = new System.Windows.Forms.PictureBox();
      this.SuspendLayout();
      // 
      // m_picBarcode
      // 
      this.m_picBarcode.BackColor = System.Drawing.Color.Transparent;
      this.m_picBarcode.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_picBarcode.Location = new System.Drawing.Point(0, 0);
      this.m_picBarcode.Name = "m_picBarcode";
      this.m_picBarcode.Size = new System.Drawing.Size(150, 150);
      this.m_picBarcode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.m_picBarcode.TabIndex = 0;
      this.m_picBarcode.TabStop = false;
      // 
      // BarcodeControl
      // 
      this.Controls.Add(this.m_picBarcode);
      this.Name = "BarcodeControl";
      this.ResumeLayout(false);

    }
    BarcodePrinter m_printer;

    virtual protected void OnCodeChanged(string code)
    {
      BuildBarcode();
      // The local copy keeps a concurrent unsubscribe from nulling the handler between the check
      // and the call.
      EventHandler eh = this.eh;
      if (eh != null)
        eh(this, EventArgs.Empty);
    }

    private void BuildBarcode()
    {
      // Clearing first leaves the picture blank when the code is empty or has no printer.
      m_picBarcode.Image = null;
      if (StdLib.IsNullOrEmpty(m_code))
      {
        m_printer = null;
        return;
      }
      m_printer = BarcodePrinter.GetPrinter(m_code);
      if (m_printer == null)
        return;
      m_printer.Background = BackColor;
      m_printer.Foreground = ForeColor;
      m_printer.MarginHorz = 0.5F;
      m_printer.MarginVert = 0;
      // 118 pixels per cm is about 300 dpi (118 × 2.54 ≈ 300).
      m_printer.PixelsPerCm = 118;
      m_picBarcode.Image = m_printer.GetImage();
    }

    #endregion


  }
}
