/*
 * BigIntegerBox is a text box that edits an arbitrary-precision integer. Its text is the number
 * written in InputBase with space-separated digit groups, and Value parses that text back after
 * removing the spaces. Changing MinValue, MaxValue or MaxBits pushes the current value through
 * FitInRange, and changing InputBase rewrites the same value in the new base. Writing Value
 * formats it but does not clamp it. Keystrokes are limited to control keys, characters valid for
 * the base and, on empty or "0" text, a minus sign.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DALDELIO.Mathematics;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;

namespace DALDELIO.Windows.Forms
{
  [Description("Edit big integer values")]
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(BigIntegerBox), "DALDELIO.Windows.Forms.BigIntegerBox.bmp")]
  [Designer(typeof(BigIntegerBoxDesigner))]
  public class BigIntegerBox : TextBoxWithToolTip
  {
    /// <summary>
    /// Both bounds default to 0, which leaves range clamping off until MaxValue is greater than
    /// MinValue.
    /// </summary>
    private BigInteger _MinValue = 0;
    private BigInteger _MaxValue = 0;
    private ushort _InputBase = 10;
    private ushort _MaxBits = 0;
    private ushort _Group = 10;

    public BigIntegerBox()
      : base()
    {
      // A tooltip value starting with "0_" is treated as a key and resolved through the localizer
      // by the base class.
      this.ToolTip = "0_LR.Windows.Forms.BigIntegerBox.Tooltip";
      // Assigning through Value makes the initial text the formatted zero in the current base,
      // group and bit settings.
      this.Value = 0;
    }

    // Validates the number by limiting it in the range.
    protected BigInteger FitInRange(BigInteger n)
    {
      // Clamping applies only when MaxValue is strictly greater than MinValue, so an equal or
      // inverted range skips it. Example: with Min 0 and Max 255, an input of 300 becomes 255.
      // Truncation to MaxBits is applied in every case.
      if (this.MaxValue > this.MinValue)
      {
        // Truncate it to be within [MinValue, MaxValue]
        if (n > this.MaxValue)
          n = this.MaxValue;
        else if (n < this.MinValue)
          n = this.MinValue;
      }

      // This may be redundant as the min/max range may be be within the number range.
      n = BigInteger.Truncate(n, MaxBits);

      return n;
    }

    // Adjusts value to be within the new range.
    protected virtual void OnRangeChanged()
    {
      // The current value is read, where unparsable text reads as 0, then clamped and written back
      // as reformatted text.
      this.Value = this.FitInRange(this.Value);
    }

    [Category("Format")]
    [Description("Determine the minimum value (in base 10) that the user can enter")]
    [DefaultValue(0)]
    [CLSCompliant(false)]
    [Browsable(true)]
    public virtual BigInteger MinValue
    {
      get { return this._MinValue; }
      set
      {
        // Assigning the same value does nothing. A new bound re-clamps the current value, but only
        // if the resulting range is non-empty.
        if (this._MinValue != value)
        {
          this._MinValue = value;

          this.OnRangeChanged();
        }
      }
    }

    [Category("Format")]
    [Description("Determine the maximum value (in base 10) that the user can enter")]
    [DefaultValue(0)]
    [CLSCompliant(false)]
    [Browsable(true)]
    public virtual BigInteger MaxValue
    {
      get { return this._MaxValue; }
      set
      {
        if (this._MaxValue != value)
        {
          this._MaxValue = value;

          this.OnRangeChanged();
        }
      }
    }

    [Category("Format")]
    [Description("Determine the input base (in base 10) of the input box. It must range 2-36.")]
    [DefaultValue(10)]
    [CLSCompliant(false)]
    [Browsable(true)]
    public virtual ushort InputBase
    {
      get { return this._InputBase; }
      set
      {
        // If CheckValidRadix throws for an out-of-range base, the empty catch keeps the old base
        // and text.
        if (this._InputBase != value)
        {
          try
          {
            Radix.CheckValidRadix(value);

            // The value must be read before the base changes, because Value parses the text in the
            // current InputBase. Example: "ff" in base 16 reads as 255, which is rewritten as
            // "255" in base 10.
            BigInteger v = this.Value;
            this._InputBase = value;
            this.Value = v;
          }
          catch
          {
          }
        }
      }
    }

    [Category("Format")]
    [Description("Determine the maximum number of bits to use for the representation (use 0 for infinity)")]
    [DefaultValue(0)]
    [CLSCompliant(false)]
    [Browsable(true)]
    public virtual ushort MaxBits
    {
      get { return this._MaxBits; }
      set
      {
        if (this._MaxBits != value)
        {
          try
          {
            // The field is set before OnRangeChanged, so an exception there leaves the new MaxBits
            // in place with the old text.
            this._MaxBits = value;

            OnRangeChanged();
          }
          catch
          {
          }
        }
      }
    }

    [Category("Group")]
    [Description("Determine the digit-group size of the input box.")]
    [DefaultValue(0)]
    [CLSCompliant(false)]
    [Browsable(true)]
    public virtual ushort Group
    {
      get { return this._Group; }
      set
      {
        if (this._Group != value)
        {
          try
          {
            // Only the setting is stored. The existing text keeps its old grouping until Value is
            // next written.
            this._Group = value;
          }
          catch
          {
          }
        }
      }
    }

    [Browsable(false)]
    [DefaultValue("0")]
    public override string Text
    {
      get { return base.Text; }
      // Assigned text is never copied directly. It is parsed and reformatted, and text that does
      // not parse is dropped.
      set { this.SetValidatedValue(value); }
    }

    [Category("Appearence")]
    [Description("Current value (in base 10) of the user input")]
    [DefaultValue(0)]
    [CLSCompliant(false)]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual BigInteger Value
    {
      get
      {
        try
        {
          // Parses the text in InputBase without its group spaces. Any text that does not parse
          // reads as 0.
          return new BigInteger(base.Text.Replace(" ", ""), (int)this.InputBase);
        }
        catch
        {
          return 0;
        }
      }
      set
      {
        BigInteger n = value;

        // The formatted text goes straight into base.Text, bypassing the Text override and its
        // reparsing.
        base.Text = n.ToString(this.InputBase, this.MaxBits, this.Group, true);
      }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      // Control characters such as backspace always pass through, so editing keys keep working.
      base.OnKeyPress(e);
      if (char.IsControl(e.KeyChar))
      {
        return;
      }

      if (e.KeyChar == '-')
      {
        // A minus sign is allowed outright only when the text is empty or exactly "0". Otherwise
        // it goes to the same radix check as any other character.
        if (StdLib.IsNullOrEmpty(Text) || Text == "0")
        {
          return;
        }
      }

      char c = e.KeyChar;
      // Characters rejected by the radix check are suppressed by marking the key as handled.
      if (Radix.IsValidForRadix((int)this.InputBase, c) == false)
        e.Handled = true;
    }

    /// <summary>
    /// Re-validates the current text by sending it through the same parse-and-reformat path.
    /// </summary>
    private void SetValidatedValue()
    {
      this.SetValidatedValue(this.Text);
    }

    private void SetValidatedValue(string text)
    {
      try
      {
        // The group spaces are removed so that formatted text parses again.
        text = text.Replace(" ", "");

        this.Value = new BigInteger(text, (int)this.InputBase);
      }
      catch
      {
        // A failed parse leaves base.Text unchanged. The one exception is "0-", which is rewritten
        // as "-0".
        if (text == "0-")
        {
          base.Text = "-0";
        }
      }
    }
  }

  #region Designer
  /// <summary>
  /// Defines how the control appears at design time.
  /// </summary>
  public class BigIntegerBoxDesigner : ControlDesigner
  {
    /// <summary>
    /// These properties are hidden from the property grid, including MaxLength and PasswordChar.
    /// </summary>
    protected override void PostFilterProperties(IDictionary Properties)
    {
      Properties.Remove("BackgroundImage");
      Properties.Remove("Image");
      Properties.Remove("ImageAlign");
      Properties.Remove("ImageIndex");
      Properties.Remove("ImageList");
      Properties.Remove("MaxLength");
      Properties.Remove("PasswordChar");
    }
  }
  #endregion
}
