namespace DALDELIO.Windows.Forms
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;

  /// <summary>
  /// Hidden from the toolbox; used as base for the library's own controls.
  /// </summary>
  [ToolboxItem(false)]
  public class BaseControl : UserControl, DALDELIO.Tools.ILocalizable
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		protected System.ComponentModel.Container components = null;

    public BaseControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // Added to prevent placing the control over a label just to hide it
      // Also needed to be able to place the control over another control this one is contained in...
      // Were we get white background if this is missing
      SetStyle(ControlStyles.SupportsTransparentBackColor,true);
      // Setting Transparent can throw on some parents, so the failure is ignored and the default
      // colour stays.
      try
      { BackColor=Color.Transparent; 
      } 
      catch (Exception){}
    }
    /// <summary>
    /// No-op by default; derived controls override to apply localised texts.
    /// </summary>
    virtual public void Localize() {}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      components=new System.ComponentModel.Container();
		}
		#endregion
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
      // Exceptions during disposal are swallowed so closing a form never fails because of this
      // control.
      try
      {
        if (disposing)
        {
          if (components != null)
          { components.Dispose();
          }
        }
        base.Dispose(disposing);
      } catch (Exception){}
		}
	}
}
