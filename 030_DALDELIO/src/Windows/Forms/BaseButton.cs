/*
 * BaseButton is a button-like control that draws itself entirely in OnPaint. Mouse events move a
 * private three-value state, and each change triggers a repaint; OnPaint then picks colors and
 * border width from that state and from Enabled. An optional Image is drawn at the left margin.
 * When no Image is set, an Icon resized to a standard size that fits the height is used to reserve
 * the text indent. The text is centered in the area left to its right, which GetTextBounds
 * computes. Through IButtonControl the button can be invoked by its form, and a DialogResult other
 * than None sets the result of a modal parent form instead of raising Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
  /// <summary>
  /// Summary description for BaseButton.
  /// </summary>
  [Description("Base button for all image/text button controls")]
  [DefaultEvent("Click")]
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof (BaseButton), "DALDELIO.Windows.Forms.BaseButton.bmp")]
  [Designer(typeof (BaseButtonDesigner))]
  public class BaseButton : BaseControl, IButtonControl
  {
    #region Private Constant Variables

    /// <summary>
    /// Fixed horizontal pixel offset where the image and icon are drawn. It is also the gap added
    /// after the picture width when the text area is shrunk.
    /// </summary>
    private const int IMG_MARGIN_X = 3;

    #endregion

    #region Private Member Variables

    /// <summary>
    /// Both color sets default to system colors: the inactive set for normal and the active set for
    /// hover. NormalBackColor is never used as a fill; it only feeds the disabled text and border
    /// color.
    /// </summary>
    private Color _NormalBorderColor = SystemColors.InactiveBorder;
    private Color _HoverBorderColor = SystemColors.ActiveBorder;
    private Color _NormalForeColor = SystemColors.InactiveCaptionText;
    private Color _HoverForeColor = SystemColors.ActiveCaptionText;
    private Color _NormalBackColor = SystemColors.InactiveCaption;
    private Color _HoverBackColor = SystemColors.ActiveCaption;
    /// <summary>
    /// Starts as Normal, the zero member of ButtonStates.
    /// </summary>
    private ButtonStates _ButtonState;
    private Image _Image;
    private Icon _Icon;
    private DialogResult _DialogResult;

    #endregion

    #region Private Properties

    private ButtonStates ButtonState
    {
      get { return _ButtonState; }
      set
      {
        // State changes are ignored while disabled, and the disabled paint path does not read the
        // state. When the control is re-enabled, OnEnabledChanged runs with Enabled already true,
        // so the state is reset to Normal.
        if (Enabled)
        {
          _ButtonState = value;
          Invalidate();
        }
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Image of the button (if any)
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("Determine the image of the button")]
    public Image Image
    {
      get { return _Image; }
      set
      {
        // The image is stored as given and is not disposed by this control. Invalidate is needed
        // because the picture is drawn only by OnPaint.
        _Image = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Icon image of the button (if any)
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("Determine the icon image of the button")]
    public Icon Icon
    {
      get { return _Icon; }
      set
      {
        // The icon is stored as given. Painting draws a resized copy from GetActualIcon, and that
        // copy is disposed at the end of each paint.
        _Icon = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Text of the button
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("Determine the text of the button")]
    [Bindable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override string Text
    {
      get { return base.Text; }
      set
      {
        // The text is painted by OnPaint rather than by the base class, so a change needs an
        // explicit repaint.
        base.Text = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Border color of the button when not hovering over it
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("The normal border color")]
    public Color NormalBorderColor
    {
      get { return _NormalBorderColor; }
      set
      {
        _NormalBorderColor = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Border color of the button when hovering over it
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("The hover border color")]
    public Color HoverBorderColor
    {
      get { return _HoverBorderColor; }
      set
      {
        _HoverBorderColor = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Foreground color of the button when not hovering over it
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("The normal text color")]
    public Color NormalForeColor
    {
      get { return _NormalForeColor; }
      set
      {
        _NormalForeColor = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Foreground color of the button when hovering over it
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("The hover text color")]
    public Color HoverForeColor
    {
      get { return _HoverForeColor; }
      set
      {
        _HoverForeColor = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Background color of the button when not hovering over it
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("The normal background color")]
    public Color NormalBackColor
    {
      get { return _NormalBackColor; }
      set
      {
        _NormalBackColor = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Background color of the button when hovering over it
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("The hover background color")]
    public Color HoverBackColor
    {
      get { return _HoverBackColor; }
      set
      {
        _HoverBackColor = value;
        Invalidate();
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public BaseButton()
    {
      InitializeComponent();

      // Double buffering with all painting in WM_PAINT avoids flicker, because OnPaint draws the
      // background itself. ResizeRedraw is needed because the layout depends on the client size.
      // UserMouse and Selectable let the control handle the mouse and take focus itself.
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.Selectable, true);
      SetStyle(ControlStyles.UserMouse, true);
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      // These defaults are applied after InitializeComponent, so they replace anything it sets.
      Font = new Font("Tahoma", 9, FontStyle.Bold, GraphicsUnit.Point, 0);
      Size = new Size(80, 32);
      Cursor = Cursors.Hand;
    }

    #endregion

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // BaseButton
      // 
      this.Name = "BaseButton";
      this.ResumeLayout(false);
    }

    protected override void OnClick(EventArgs e)
    {
      // When the parent form is shown modally and a DialogResult is set, only the form's result is
      // set and the Click event is not raised. In every other case Click fires through the base
      // class.
      if (DialogResult != DialogResult.None && ParentForm != null && ParentForm.Modal)
      {
        ParentForm.DialogResult = DialogResult;
      }
      else
      {
        base.OnClick(e);
      }
    }

    #region Override OnPaint

    protected override void OnPaint(PaintEventArgs e)
    {
      // The background is painted first so that the hover fill, picture, text and border all lie
      // on top of it.
      OnPaintBackground(e);

      e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

      Rectangle clientBounds = ClientRectangle;
      // Shrinking by one pixel per side keeps the border inside the control. For an 80x32 control
      // the result is (1,1,78,30), and DrawRectangle's extra right and bottom pixel then lands on
      // column 79 and row 31.
      clientBounds.Inflate(-1, -1);

      Image img = Image;
      // GetActualIcon returns a new Icon on every paint, which is disposed at the end of OnPaint.
      Icon ico = GetActualIcon(clientBounds, Icon);
      Rectangle bounds = GetTextBounds(e.Graphics, clientBounds, img, ico);

      if (Enabled == true)
      {
        switch (ButtonState)
        {
          // Normal state draws no fill, only the picture, the text and a one-pixel border in the
          // normal colors.
          case ButtonStates.Normal:
            DrawImage(e.Graphics, clientBounds, img);
            DrawIcon(e.Graphics, clientBounds, ico);
            DrawText(e.Graphics, bounds, NormalForeColor);
            using (Pen borderPen = new Pen(NormalBorderColor))
            {
              e.Graphics.DrawRectangle(borderPen, clientBounds);
            }
            break;

          case ButtonStates.MouseOver:
          // Clicked is drawn exactly like hover: a HoverBackColor fill, the hover text color and a
          // two-pixel border.
          case ButtonStates.Clicked:
            using (Brush Brush1 = new SolidBrush(HoverBackColor))
            {
              e.Graphics.FillRectangle(Brush1, clientBounds);
            }
            DrawImage(e.Graphics, clientBounds, img);
            DrawIcon(e.Graphics, clientBounds, ico);
            DrawText(e.Graphics, bounds, HoverForeColor);
            using (Pen borderPen = new Pen(HoverBorderColor, 2))
            {
              e.Graphics.DrawRectangle(borderPen, clientBounds);
            }
            break;
        }
      }
      else
      {
        // When disabled, the text and border use a darkened NormalBackColor, and DrawImage and
        // DrawIcon render their pictures grayed.
        Color disabledForeColor = ControlPaint.Dark(NormalBackColor);
        DrawImage(e.Graphics, clientBounds, img);
        DrawIcon(e.Graphics, clientBounds, ico);
        DrawText(e.Graphics, bounds, disabledForeColor);
        using (Pen borderPen = new Pen(disabledForeColor))
        {
          e.Graphics.DrawRectangle(borderPen, clientBounds);
        }
      }

      // Only the resized copy is disposed here; the Icon property value is left intact.
      if (ico != null) ico.Dispose();
    }

    #endregion

    #region Overriddent UserControl Events

    protected override void OnEnabledChanged(EventArgs e)
    {
      // The state is set before the base call, so Normal is in place before EnabledChanged
      // handlers run. When the control becomes disabled, the ButtonState setter ignores this
      // assignment.
      ButtonState = ButtonStates.Normal;

      base.OnEnabledChanged(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      ButtonState = ButtonStates.Normal;

      base.OnMouseLeave(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      ButtonState = ButtonStates.MouseOver;

      base.OnMouseEnter(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      // The button returns to Normal on release even while the pointer is still over it, until the
      // next MouseEnter.
      ButtonState = ButtonStates.Normal;

      base.OnMouseUp(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      ButtonState = ButtonStates.Clicked;

      base.OnMouseDown(e);
    }

    /// <summary>
    /// Dialog result
    /// </summary>
    public DialogResult DialogResult
    {
      // The default, None, makes clicks raise the Click event normally.
      get { return _DialogResult; }
      set { _DialogResult = value; }
    }

    /// <summary>
    /// Performs the default action
    /// </summary>
    void IButtonControl.PerformClick()
    {
      // A disabled button does nothing. Otherwise the call goes through OnClick, so the modal
      // DialogResult rule applies here too.
      if (this.Enabled == true)
      {
        OnClick(EventArgs.Empty);
      }
    }

    /// <summary>
    /// NotifyDefault
    /// </summary>
    void IButtonControl.NotifyDefault(bool value)
    {
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// The text rectangle keeps its right and bottom edges and moves its left edge past the picture
    /// and its top edge down 2 pixels. The Image width wins if both pictures are set, and the icon
    /// passed here is the resized copy. Example: bounds (1,1,78,30) with a 16-pixel image gives
    /// imgWidth 19 and the result (20,3,59,28). With no picture the left inset is 2 pixels.
    /// </summary>
    private Rectangle GetTextBounds(Graphics g, Rectangle bounds, Image img, Icon icon)
    {
      int imgWidth = 2;
      const int imgHeight = 2;
      bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);

      if (img != null)
      {
        imgWidth = img.Width + IMG_MARGIN_X;
      }
      else if (icon != null)
      {
        imgWidth = icon.Width + IMG_MARGIN_X;
      }

      bounds.Y += imgHeight;
      bounds.Height -= imgHeight;

      bounds.X += imgWidth;
      bounds.Width -= imgWidth;

      return bounds;
    }

    private void DrawText(Graphics g, Rectangle bounds, Color color)
    {
      // The text is centered both horizontally and vertically within the given bounds.
      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;

      if (RightToLeft == RightToLeft.Yes)
      {
        format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
      }

      // This decides whether an ampersand mnemonic in Text is drawn underlined or hidden.
      if (ShowKeyboardCues == true)
      {
        format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
      }
      else
      {
        format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
      }

      using (Brush textBrush = new SolidBrush(color))
      {
        g.DrawString(Text, Font, textBrush, bounds, format);
      }
    }

    private void DrawImage(Graphics g, Rectangle bounds, Image img)
    {
      if (img == null) return;

      // Coordinates are measured from the control's origin, not from bounds.X and bounds.Y. Only
      // the vertical position depends on bounds: a height of 30 with a 16-pixel image gives y = 7.
      int x = IMG_MARGIN_X;
      int y = (bounds.Height - img.Height)/2;

      if (Enabled == true)
      {
          g.DrawImage(img, x, y);
      }
      else
      {
          // The disabled image is rendered grayed against BackColor.
          ControlPaint.DrawImageDisabled(g, img, x, y, BackColor);
      }
    }

    private void DrawIcon(Graphics g, Rectangle bounds, Icon icon)
    {
      if (icon == null) return;

      int x = IMG_MARGIN_X;
      int y = (bounds.Height - icon.Height)/2;

      if (Enabled == true)
      {
        g.DrawIcon(icon, x, y);
      }
      else
      {
        // DrawImageDisabled takes an Image, so the icon is converted to a temporary bitmap, which
        // is disposed right after drawing.
        using (Bitmap bmp = icon.ToBitmap())
        {
          ControlPaint.DrawImageDisabled(g,
              bmp,
              x,
              y,
              BackColor
              );
        }
      }
    }

    /// <summary>
    /// The target size is the bounds height minus 2, snapped down to a standard size: below 24
    /// gives 16, below 32 gives 24, below 48 gives 32, below 64 gives 48, and 64 or more is used as
    /// is. Example: an 80x32 button has bounds height 30, which gives 28 and then 24. A new Icon is
    /// returned each time, and the caller owns and disposes it.
    /// </summary>
    private Icon GetActualIcon(Rectangle bounds, Icon icon)
    {
      if (icon == null) return (null);

      // Try to find the best icon fit
      int bestFit = bounds.Height - 2;

      if (bestFit < 24)
      {
        bestFit = 16;
      }
      else if (bestFit < 32)
      {
        bestFit = 24;
      }
      else if (bestFit < 48)
      {
        bestFit = 32;
      }
      else if (bestFit < 64)
      {
        bestFit = 48;
      }

      // Return icon
      return (new Icon(icon, bestFit, bestFit));
    }

    #endregion

    #region ButtonState

    /// <summary>
    /// Enumeration defining the possible states of the button
    /// </summary>
    private enum ButtonStates
    {
      /// <summary>
      /// Clicked is drawn like MouseOver; MouseUp and MouseLeave both return the state to Normal.
      /// </summary>
      Normal,
      MouseOver,
      Clicked
    }

    #endregion
  }
}
