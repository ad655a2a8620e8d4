/*
 * TextBoxWithToolTip is a TextBox that carries its own tooltip text. Values starting with "0_" are
 * kept as keys and shown through the shared localizer, and other values are shown as they are. At
 * design time the getter returns the stored raw string, so the designer keeps the key rather than
 * the translated text. Once placed directly on a FormWithToolTip, the control moves its tooltip
 * onto that form's ToolTip component and uses it from then on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
  [ToolboxItem(true)]
  [Description("TextBox with tooltip control")]
  public class TextBoxWithToolTip : TextBox, DALDELIO.Tools.ILocalizable
  {
    /// <summary>
    /// This field is replaced by the parent form's ToolTip in OnParentChanged.
    /// </summary>
    private ToolTip m_tooltip = new ToolTip();
    private string m_rawText = "";

    public TextBoxWithToolTip()
      : base()
    {
      m_tooltip = new ToolTip();
      m_tooltip.AutomaticDelay = 1000;
      m_tooltip.ShowAlways = true;
      this.ToolTip = "0_LR.Windows.Forms.TextBoxWithToolTip.Tooltip";
    }

    #region ILocalizable
    public void Localize()
    {
      // Only "0_" keys are resolved, and calling Localize again re-resolves the current key.
      if (m_rawText != null && m_rawText.StartsWith("0_"))
        m_tooltip.SetToolTip(this, DALDELIO.Shared.Localizer.GetText(m_rawText));
    }
    #endregion

    public string ToolTip
    {
      get
      {
        if (DesignMode)
          return m_rawText;
        else
          return m_tooltip.GetToolTip(this);
      }
      set
      {
        // At design time the raw value is stored even when it is null; at run time a null value is
        // ignored.
        if (DesignMode)
          m_rawText = value;

        if (value == null)
          return;

        if (value.StartsWith("0_"))
        {
          m_rawText = value;
          Localize();
        }
        else
        {
          m_rawText = value;
          m_tooltip.SetToolTip(this, value);
        }
      }
    }

    protected override void OnParentChanged(EventArgs e)
    {
      if (Parent is FormWithToolTip)
      {
        FormWithToolTip fArea = Parent as FormWithToolTip;
        if (m_tooltip != null && m_tooltip != fArea.ToolTip)
        {
          // The runtime getter reads from the old m_tooltip, so the text is copied to the form's
          // component before the old one is cleared and the field is reassigned.
          fArea.ToolTip.SetToolTip(this, ToolTip);
          m_tooltip.SetToolTip(this, null);
        }
        m_tooltip = fArea.ToolTip;
      }

      base.OnParentChanged(e);
    }
  }
}
