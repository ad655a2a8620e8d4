/*
 * Base window that ties a form to the shared localizer, the layout manager and an optional
 * configuration. The constructor subscribes to culture changes. On Load the form reads a saved
 * culture from its config, then applies localized texts, tab order and layout. When it closes
 * without being cancelled it writes the culture back and drops the subscription. Background
 * painting goes to the layout manager first, and the system menu's close item can be greyed, with
 * a flag that makes each resize apply that state again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using DALDELIO.App;
using DALDELIO.Tools;
using DALDELIO.Win32;
using DALDELIO.Windows.Components;

namespace DALDELIO.Windows.Forms
{
 	//============================================================
	// Class BaseForm
	//============================================================
	public class BaseForm: System.Windows.Forms.Form
	{
		/// <summary>
		/// Win32 system command id of the Close item, matched in EnableSysMenuItem.
		/// </summary>
		private const int SC_CLOSE = 0xF060;
		/// <summary>
		/// Kept so OnClosing can remove exactly the delegate that was added; while subscribed, the
		/// shared localizer holds a reference to this form.
		/// </summary>
		private DALDELIO.Tools.Localizer.CultureChangedEventHandler m_ehCultureChanged;
		/// <summary>
		/// Set by EnableSysMenuItem for the close item and read by OnResize.
		/// </summary>
		private bool SysMenuCloseDisabled = false;
        private bool _OverrideDefaultLayout = false;
		/// <summary>
		/// Optional; when null no culture is loaded on Load or saved on closing.
		/// </summary>
		protected AppConfig m_config;
		protected CmdLineApp m_app;

        //-------------------------------------------------------------
        // OverrideDefaultLayout
        //
        /// <summary>Gets or sets to override standard layout.</summary>
        /// <value>When this property is true, the standard layout of the DALDELIO.NET based
        /// forms not applied to the form.</value>
        //-------------------------------------------------------------
        [Browsable(true),
        Description("When this property is true, the standard layout of the DALDELIO.NET based forms is not applied to the form."),
        DefaultValue(false),
        Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool OverrideDefaultLayout
        {
            get {return _OverrideDefaultLayout;}
            set { _OverrideDefaultLayout = value; }
        }
        
        public BaseForm(): this(null, null)
        {
        }
        
        public BaseForm(AppConfig config): this(config, null)
        {
        }
        
        /// <summary>
        /// Read once in OnFormLoaded, so a derived form must change it before the form loads.
        /// </summary>
        protected Components.TabOrderManager.TabScheme TabScheme = Components.TabOrderManager.TabScheme.AcrossFirst;
        public BaseForm(AppConfig config, CmdLineApp app)
        {
            // Designer settings come first; config and app are only stored here and used later,
            // from Load onward.
            InitializeComponent();
           m_config = config;
           m_app = app;
           m_ehCultureChanged = new Tools.Localizer.CultureChangedEventHandler(CultureChanged);
           Shared.Localizer.CultureChanged += m_ehCultureChanged;
           Load += new EventHandler(OnFormLoaded);
        }

        //-------------------------------------------------------------
        // About
        //
        /// <summary>Show the about window of the application.</summary>
        //-------------------------------------------------------------
        public virtual void About()
        {
			// This form is the parent, so the dialog takes its definitions and version from this
			// form's runtime type and its assembly, and is shown modally over it.
			About dlg = new About(this, m_app);
			dlg.ShowDialog(this);
        }
        
		//-------------------------------------------------------------
		// SetCulture
		//
		/// <summary>SetCulture</summary>
		//-------------------------------------------------------------
		public virtual void SetCulture(string name)
		{
			// Changes the shared culture and records it in the shared config, where SaveConfig
			// later copies it into this form's own config.
			Shared.Localizer.SetCulture(name);
			Shared.AppConfig.Set("culture", name);
		}
		
		//-------------------------------------------------------------
		// OnClosing
		//
		/// <summary>OnClosing</summary>
		//-------------------------------------------------------------
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Base handlers run first so they can cancel; a cancelled close saves nothing and
			// stays subscribed to culture changes.
			base.OnClosing (e);
			if (e.Cancel) {
				return;
			}
			if (m_config != null) {
				SaveConfig();
			}
			Shared.Localizer.CultureChanged -= m_ehCultureChanged;
			m_ehCultureChanged = null;
		}
        
		//-------------------------------------------------------------
		// LoadConfig
		//
		/// <summary>LoadConfig</summary>
		//-------------------------------------------------------------
		protected virtual void LoadConfig()
		{
			// Called only when m_config is set; an empty or missing culture keeps the current one.
			string culture = m_config.Get("culture", "");
			if (!StdLib.IsNullOrEmpty(culture)) {
				SetCulture(culture);
			}
		}
		
		//-------------------------------------------------------------
		// SaveConfig
		//
		/// <summary>SaveConfig</summary>
		//-------------------------------------------------------------
		protected virtual void SaveConfig()
		{
			if (m_config == null) {
				return;
			}
			// The value comes from the shared config, which SetCulture updates, not from this
			// form's own config.
			m_config.Set("culture", Shared.AppConfig.Get("culture", ""));
			m_config.Save();
		}
		
		//-------------------------------------------------------------
		// CultureChanged
		//
		/// <summary>CultureChanged</summary>
		//-------------------------------------------------------------
		protected virtual void CultureChanged(CultureInfo culture)
		{
			// Runs on each culture change while the form is subscribed, re-applying localized text
			// to the form.
			Shared.Localizer.SetText(this);
		}
		
		//-------------------------------------------------------------
		// OnPaintBackground
		//-------------------------------------------------------------
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{ 
			// The layout manager draws first; only when it reports false does standard background
			// painting run.
			if (!Shared.LayoutManager.DrawBackground(this, pevent.Graphics))
  			{ 
    			base.OnPaintBackground(pevent);
  			}		
  		}

 		//-------------------------------------------------------------
		// OnResize
		//-------------------------------------------------------------
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// While the close item is marked disabled it is greyed again after each resize.
			if (SysMenuCloseDisabled) {
				DisableSysMenuClose();
			}
		}

		//-------------------------------------------------------------
		// DisableSysMenuClose
		//
		/// <summary>Disable and grayed the close button of the form.</summary>
		//-------------------------------------------------------------
		protected bool DisableSysMenuClose()
		{
			return EnableSysMenuItem(SC_CLOSE, false);
		}
		
		//-------------------------------------------------------------
		// EnableSysMenuClose
		//
		/// <summary>Enable the close button of the form.</summary>
		//-------------------------------------------------------------
		protected bool EnableSysMenuClose()
		{
			return EnableSysMenuItem(SC_CLOSE, true);
		}

		//-------------------------------------------------------------
		// EnableSysMenuClose
		//
		/// <summary>Enable or disable the close button of the form.</summary>
		//-------------------------------------------------------------
		protected bool EnableSysMenuClose(bool enable)
		{
			return EnableSysMenuItem(SC_CLOSE, enable);
		}

		//-------------------------------------------------------------
		// EnableSysMenuItem
		//-------------------------------------------------------------
		protected bool EnableSysMenuItem(int itemId, bool enable)
		{
			// false asks for the current system menu for changing rather than resetting it;
			// reading Handle creates the window handle if it does not exist yet.
			IntPtr hSysMenu = DALDELIO.Win32.Win32API.GetSystemMenu(this.Handle, false);
			// MF_BYCOMMAND makes itemId a command id such as SC_CLOSE, not a menu position.
			Win32MenuFlags uFlags = Win32MenuFlags.MF_BYCOMMAND;
			if (enable) {
				uFlags |= Win32MenuFlags.MF_ENABLED;
			}
			else {
				uFlags |= Win32MenuFlags.MF_GRAYED | Win32MenuFlags.MF_DISABLED;
			}
			uFlags = DALDELIO.Win32.Win32API.EnableMenuItem(hSysMenu, itemId, uFlags);
			// Only the close command is tracked, so OnResize reapplies just that item.
			switch (itemId) {
				case SC_CLOSE:
					SysMenuCloseDisabled = !enable;
					break;
				default:
					break;
			}
			// Returns true in every case.
			return true;
		}
   		
		//-----------Methods for custom event handlers----------------

		//-------------------------------------------------------------
		// OnFormLoaded
		//
		/// <summary>OnFormLoaded</summary>
		//-------------------------------------------------------------
		private void OnFormLoaded(object sender, EventArgs e)
		{
			// Config comes first so a saved culture is active before texts are set; tab order
			// follows, and layout is applied last.
			if (m_config != null) {
				LoadConfig();
			}
			Shared.Localizer.SetText(this);
			TabOrderManager tom = new TabOrderManager(this);
			tom.SetTabOrder(TabScheme);
			Shared.LayoutManager.SetLayout(this);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer defaults; the form opens centred on screen.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "BaseForm";
			this.StartPosition = FormStartPosition.CenterScreen;
		}
		#endregion
	}
}
