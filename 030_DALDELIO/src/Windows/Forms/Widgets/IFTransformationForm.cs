/*
 * Lets the user pick one of four kinds of image filter from a drop-down, shows only that kind's
 * settings panel, and applies a filter built from those settings. On Load the four panels are
 * docked to fill the options area and the preset lists are filled. The type list then gets four
 * localized entries whose order must match the cases in OnFilterTypeChanged. Each Apply handler
 * builds a filter object, stores it in the inherited m_filter and calls ApplyFilter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using DALDELIO.Drawing.Imaging;
using DALDELIO.Mathematics;
using DALDELIO.Windows.Forms.Specialized;

namespace DALDELIO.Windows.Forms.Widgets
{
	public class IFTransformationForm : IFBaseForm
	{
		/// <summary>
		/// Chains to the image constructor with a null image.
		/// </summary>
		private IFTransformationForm() : this(null) {}

		private System.Windows.Forms.Panel pnlPredefined;
		private System.Windows.Forms.Label lblFilterName;
		private System.Windows.Forms.ComboBox cboKnownFilters;
		private DALDELIO.Windows.Forms.Specialized.ActionButton cmdApply;
		private System.Windows.Forms.Panel pnlConvolution;
		private DALDELIO.Windows.Forms.Specialized.ActionButton cmdApplyConvolution;
		private System.Windows.Forms.ComboBox cboKnownConvolutions;
		private System.Windows.Forms.Panel pnlOptions;
		private ConvolutionPanel ctlUIConv;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Panel pnlPixelation;
		private DALDELIO.Windows.Forms.Specialized.ActionButton cmdApplyPixelation;
		private System.Windows.Forms.Label lblPercent;
		private DALDELIO.Windows.Forms.Int32UpDown m_pixelPercent;
		private System.Windows.Forms.CheckBox chkShowGrid;
		private System.Windows.Forms.Panel pnlSwirl;
		private DALDELIO.Windows.Forms.Specialized.ActionButton cmdApplySwirl;
		private DALDELIO.Windows.Forms.Int32UpDown m_swirlFactor;
		private System.Windows.Forms.Label lblSwirlFactor;
		private System.Windows.Forms.CheckBox chkMoire;
		private System.Windows.Forms.ComboBox cboFilterType;
		
		public IFTransformationForm(System.Drawing.Image img) : base(img) 
		{
			InitializeComponent();
            
            // Runs after InitializeComponent, which sets Name to the short class name. Load uses
            // Name as the prefix of its localizer keys, so moving this line earlier would change
            // those keys.
            this.Name = "DALDELIO.Windows.Forms.IFTransformationForm";
		}

		private void InitializeComponent() 
		{
			this.pnlPredefined = new System.Windows.Forms.Panel();
			this.cmdApply = new ActionButton();
			this.cboKnownFilters = new System.Windows.Forms.ComboBox();
			this.lblFilterName = new System.Windows.Forms.Label();
			this.pnlConvolution = new System.Windows.Forms.Panel();
			this.ctlUIConv = new ConvolutionPanel();
			this.cboKnownConvolutions = new System.Windows.Forms.ComboBox();
			this.cmdApplyConvolution = new ActionButton();
			this.pnlOptions = new System.Windows.Forms.Panel();
			this.pnlPixelation = new System.Windows.Forms.Panel();
			this.chkShowGrid = new System.Windows.Forms.CheckBox();
			this.m_pixelPercent = new Int32UpDown();
			this.lblPercent = new System.Windows.Forms.Label();
			this.cmdApplyPixelation = new ActionButton();
			this.pnlSwirl = new System.Windows.Forms.Panel();
			this.chkMoire = new System.Windows.Forms.CheckBox();
			this.m_swirlFactor = new Int32UpDown();
			this.lblSwirlFactor = new System.Windows.Forms.Label();
			this.cmdApplySwirl = new ActionButton();
			this.lblType = new System.Windows.Forms.Label();
			this.cboFilterType = new System.Windows.Forms.ComboBox();
			this.m_pnlActions.SuspendLayout();
			this.pnlPredefined.SuspendLayout();
			this.pnlConvolution.SuspendLayout();
			this.pnlOptions.SuspendLayout();
			this.pnlPixelation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pixelPercent)).BeginInit();
			this.pnlSwirl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_swirlFactor)).BeginInit();
			this.m_pnlActions.Controls.Add(this.cboFilterType);
			this.m_pnlActions.Controls.Add(this.lblType);
			this.m_pnlActions.Controls.Add(this.pnlOptions);
			this.m_pnlActions.Name = "m_pnlActions";
			this.m_pnlActions.Controls.SetChildIndex(this.pnlOptions, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.lblType, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.cboFilterType, 0);
			// 
			// pnlPredefined
			// 
			this.pnlPredefined.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlPredefined.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlPredefined.Controls.Add(this.cmdApply);
			this.pnlPredefined.Controls.Add(this.cboKnownFilters);
			this.pnlPredefined.Controls.Add(this.lblFilterName);
			this.pnlPredefined.ForeColor = System.Drawing.Color.MidnightBlue;
			this.pnlPredefined.Location = new System.Drawing.Point(8, 8);
			this.pnlPredefined.Name = "pnlPredefined";
			this.pnlPredefined.Size = new System.Drawing.Size(320, 96);
			this.pnlPredefined.TabIndex = 3;
			// 
			// cmdApply
			// 
			this.cmdApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdApply.Location = new System.Drawing.Point(232, 64);
			this.cmdApply.Name = "cmdApply";
			this.cmdApply.Size = new System.Drawing.Size(81, 25);
			this.cmdApply.TabIndex = 3;
			this.cmdApply.Text = "Apply";
			this.cmdApply.Click += new System.EventHandler(this.OnApplyKnownFilter);
			// 
			// cboKnownFilters
			// 
			this.cboKnownFilters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboKnownFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboKnownFilters.Location = new System.Drawing.Point(104, 8);
			this.cboKnownFilters.Name = "cboKnownFilters";
			this.cboKnownFilters.Size = new System.Drawing.Size(206, 21);
			this.cboKnownFilters.TabIndex = 2;
			// 
			// lblFilterName
			// 
			this.lblFilterName.ForeColor = System.Drawing.Color.MidnightBlue;
			this.lblFilterName.Location = new System.Drawing.Point(8, 10);
			this.lblFilterName.Name = "lblFilterName";
			this.lblFilterName.Size = new System.Drawing.Size(96, 16);
			this.lblFilterName.TabIndex = 1;
			this.lblFilterName.Text = "Filter name:";
			// 
			// pnlConvolution
			// 
			this.pnlConvolution.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlConvolution.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlConvolution.Controls.Add(this.ctlUIConv);
			this.pnlConvolution.Controls.Add(this.cboKnownConvolutions);
			this.pnlConvolution.Controls.Add(this.cmdApplyConvolution);
			this.pnlConvolution.ForeColor = System.Drawing.Color.MidnightBlue;
			this.pnlConvolution.Location = new System.Drawing.Point(8, 8);
			this.pnlConvolution.Name = "pnlConvolution";
			this.pnlConvolution.Size = new System.Drawing.Size(432, 104);
			this.pnlConvolution.TabIndex = 4;
			this.pnlConvolution.Visible = false;
			// 
			// ctlUIConv
			// 
			this.ctlUIConv.BackColor = System.Drawing.Color.Transparent;
			this.ctlUIConv.Location = new System.Drawing.Point(8, 8);
			this.ctlUIConv.Name = "ctlUIConv";
			this.ctlUIConv.Size = new System.Drawing.Size(312, 96);
			this.ctlUIConv.TabIndex = 34;
			// 
			// cboKnownConvolutions
			// 
			this.cboKnownConvolutions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboKnownConvolutions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboKnownConvolutions.Location = new System.Drawing.Point(320, 8);
			this.cboKnownConvolutions.Name = "cboKnownConvolutions";
			this.cboKnownConvolutions.Size = new System.Drawing.Size(104, 21);
			this.cboKnownConvolutions.TabIndex = 33;
			this.cboKnownConvolutions.SelectedIndexChanged += new System.EventHandler(this.OnKnowConvolutionsSelected);
			// 
			// cmdApplyConvolution
			// 
			this.cmdApplyConvolution.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdApplyConvolution.Location = new System.Drawing.Point(344, 72);
			this.cmdApplyConvolution.Name = "cmdApplyConvolution";
			this.cmdApplyConvolution.Size = new System.Drawing.Size(81, 25);
			this.cmdApplyConvolution.TabIndex = 4;
			this.cmdApplyConvolution.Text = "Apply";
			this.cmdApplyConvolution.Click += new System.EventHandler(this.OnApplyConvolution);
			// 
			// pnlOptions
			// 
			this.pnlOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlOptions.Controls.Add(this.pnlConvolution);
			this.pnlOptions.Controls.Add(this.pnlPixelation);
			this.pnlOptions.Controls.Add(this.pnlPredefined);
			this.pnlOptions.Controls.Add(this.pnlSwirl);
			this.pnlOptions.Location = new System.Drawing.Point(0, 0);
			this.pnlOptions.Name = "pnlOptions";
			this.pnlOptions.Size = new System.Drawing.Size(456, 120);
			this.pnlOptions.TabIndex = 5;
			// 
			// pnlPixelation
			// 
			this.pnlPixelation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlPixelation.Controls.Add(this.chkShowGrid);
			this.pnlPixelation.Controls.Add(this.m_pixelPercent);
			this.pnlPixelation.Controls.Add(this.lblPercent);
			this.pnlPixelation.Controls.Add(this.cmdApplyPixelation);
			this.pnlPixelation.Location = new System.Drawing.Point(48, 8);
			this.pnlPixelation.Name = "pnlPixelation";
			this.pnlPixelation.Size = new System.Drawing.Size(320, 96);
			this.pnlPixelation.TabIndex = 5;
			// 
			// chkShowGrid
			// 
			this.chkShowGrid.ForeColor = System.Drawing.Color.MidnightBlue;
			this.chkShowGrid.Location = new System.Drawing.Point(152, 8);
			this.chkShowGrid.Name = "chkShowGrid";
			this.chkShowGrid.Size = new System.Drawing.Size(128, 16);
			this.chkShowGrid.TabIndex = 8;
			this.chkShowGrid.Text = "Show grid";
			// 
			// m_pixelPercent
			// 
			this.m_pixelPercent.Location = new System.Drawing.Point(80, 6);
            this.m_pixelPercent.Maximum = 100;
            this.m_pixelPercent.Minimum = 1;
			this.m_pixelPercent.Name = "m_pixelPercent";
			this.m_pixelPercent.Size = new System.Drawing.Size(40, 20);
			this.m_pixelPercent.TabIndex = 7;
			this.m_pixelPercent.Value = 90;
			// 
			// lblPercent
			// 
			this.lblPercent.ForeColor = System.Drawing.Color.MidnightBlue;
			this.lblPercent.Location = new System.Drawing.Point(8, 8);
			this.lblPercent.Name = "lblPercent";
			this.lblPercent.Size = new System.Drawing.Size(72, 24);
			this.lblPercent.TabIndex = 6;
			this.lblPercent.Text = "Percent:";
			// 
			// cmdApplyPixelation
			// 
			this.cmdApplyPixelation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdApplyPixelation.Location = new System.Drawing.Point(230, 62);
			this.cmdApplyPixelation.Name = "cmdApplyPixelation";
			this.cmdApplyPixelation.Size = new System.Drawing.Size(81, 25);
			this.cmdApplyPixelation.TabIndex = 5;
			this.cmdApplyPixelation.Text = "Apply";
			this.cmdApplyPixelation.Click += new System.EventHandler(this.OnApplyPixelation);
			// 
			// pnlSwirl
			// 
			this.pnlSwirl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSwirl.Controls.Add(this.chkMoire);
			this.pnlSwirl.Controls.Add(this.m_swirlFactor);
			this.pnlSwirl.Controls.Add(this.lblSwirlFactor);
			this.pnlSwirl.Controls.Add(this.cmdApplySwirl);
			this.pnlSwirl.Location = new System.Drawing.Point(8, 8);
			this.pnlSwirl.Name = "pnlSwirl";
			this.pnlSwirl.Size = new System.Drawing.Size(440, 96);
			this.pnlSwirl.TabIndex = 6;
			// 
			// chkMoire
			// 
			this.chkMoire.ForeColor = System.Drawing.Color.MidnightBlue;
			this.chkMoire.Location = new System.Drawing.Point(160, 8);
			this.chkMoire.Name = "chkMoire";
			this.chkMoire.Size = new System.Drawing.Size(128, 16);
			this.chkMoire.TabIndex = 9;
			this.chkMoire.Text = "Moire mode";
			// 
			// m_swirlFactor
			// 
			this.m_swirlFactor.Location = new System.Drawing.Point(80, 6);
			this.m_swirlFactor.Maximum = 10000;
			this.m_swirlFactor.Minimum = 1;
			this.m_swirlFactor.Name = "m_swirlFactor";
			this.m_swirlFactor.Size = new System.Drawing.Size(64, 20);
			this.m_swirlFactor.TabIndex = 8;
			this.m_swirlFactor.Value = 90;
			// 
			// lblSwirlFactor
			// 
			this.lblSwirlFactor.ForeColor = System.Drawing.Color.MidnightBlue;
			this.lblSwirlFactor.Location = new System.Drawing.Point(8, 8);
			this.lblSwirlFactor.Name = "lblSwirlFactor";
			this.lblSwirlFactor.Size = new System.Drawing.Size(72, 24);
			this.lblSwirlFactor.TabIndex = 7;
			this.lblSwirlFactor.Text = "Factor:";
			// 
			// cmdApplySwirl
			// 
			this.cmdApplySwirl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdApplySwirl.Location = new System.Drawing.Point(350, 62);
			this.cmdApplySwirl.Name = "cmdApplySwirl";
			this.cmdApplySwirl.Size = new System.Drawing.Size(81, 25);
			this.cmdApplySwirl.TabIndex = 6;
			this.cmdApplySwirl.Text = "Apply";
			this.cmdApplySwirl.Click += new System.EventHandler(this.OnApplySwirl);
			// 
			// lblType
			// 
			this.lblType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblType.ForeColor = System.Drawing.Color.MidnightBlue;
			this.lblType.Location = new System.Drawing.Point(464, 10);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(48, 16);
			this.lblType.TabIndex = 6;
			this.lblType.Text = "Type:";
			this.lblType.UseMnemonic = false;
			// 
			// cboFilterType
			// 
			this.cboFilterType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cboFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFilterType.Location = new System.Drawing.Point(512, 8);
			this.cboFilterType.Name = "cboFilterType";
			this.cboFilterType.Size = new System.Drawing.Size(112, 21);
			this.cboFilterType.TabIndex = 7;
			this.cboFilterType.Click += new System.EventHandler(this.OnFilterTypeChanged);
			this.cboFilterType.SelectedIndexChanged += new System.EventHandler(this.OnFilterTypeChanged);
			// 
			// IFTransformationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
			this.ClientSize = new System.Drawing.Size(634, 391);
			this.Name = "IFTransformationForm";
			this.Load += new System.EventHandler(this.IFTransformationForm_Load);
			this.m_pnlActions.ResumeLayout(false);
			this.pnlPredefined.ResumeLayout(false);
			this.pnlConvolution.ResumeLayout(false);
			this.pnlOptions.ResumeLayout(false);
			this.pnlPixelation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pixelPercent)).EndInit();
			this.pnlSwirl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_swirlFactor)).EndInit();

		}

		private void IFTransformationForm_Load(object sender, System.EventArgs e)
		{
			pnlConvolution.Dock = DockStyle.Fill;
			pnlPredefined.Dock = DockStyle.Fill;
			pnlPixelation.Dock = DockStyle.Fill;
			pnlSwirl.Dock = DockStyle.Fill;
			
			cboKnownFilters.Items.Clear();
			foreach(ImageFilter f in ImageFilter.KnownFilters)
			{
				cboKnownFilters.Items.Add(f);
			}

			cboKnownConvolutions.Items.Clear();
			foreach(IFConvolution f in IFConvolution.KnownConvolutions)
			{
				cboKnownConvolutions.Items.Add(f);
			}
			
			// Entries are added in index order: 0 predefined, 1 convolution, 2 pixelation, 3
			// swirl, matching the switch in OnFilterTypeChanged.
			cboFilterType.Items.Clear();
			cboFilterType.Items.Add(Shared.Localizer.GetString(Name+".rbPredefined"));
			cboFilterType.Items.Add(Shared.Localizer.GetString(Name+".rbConvolution"));
			cboFilterType.Items.Add(Shared.Localizer.GetString(Name+".rbPixelation"));
			cboFilterType.Items.Add(Shared.Localizer.GetString(Name+".rbSwirl"));
			cboFilterType.SelectedIndex = 0;
			// Called directly so that panel visibility matches the selection set on the line
			// above.
			OnFilterTypeChanged(null, null);
		}

		private void OnFilterTypeChanged(object sender, System.EventArgs e)
		{
			// Wired to both Click and SelectedIndexChanged. The default branch covers index 0 and
			// also -1, when nothing is selected, so one panel is always visible.
			switch(cboFilterType.SelectedIndex)
			{
				case 1:
					pnlConvolution.Visible = true;
					pnlPixelation.Visible = false;
					pnlPredefined.Visible = false;
					pnlSwirl.Visible = false;
					break;
				case 2:
					pnlPixelation.Visible = true;
					pnlPredefined.Visible = false;
					pnlConvolution.Visible = false;
					pnlSwirl.Visible = false;
					break;
				case 3:
					pnlSwirl.Visible = true;
					pnlPixelation.Visible = false;
					pnlPredefined.Visible = false;
					pnlConvolution.Visible = false;
					break;
				default:
					pnlPredefined.Visible = true;
					pnlConvolution.Visible = false;
					pnlPixelation.Visible = false;
					pnlSwirl.Visible = false;
					break;
			}
		}
		
		private void OnKnowConvolutionsSelected(object sender, System.EventArgs e)
		{
			IFConvolution c = cboKnownConvolutions.SelectedItem as IFConvolution;
			if(c == null) return;
			// Loads the chosen preset into the editor, which the user may then change before
			// applying. A null or non-convolution selection is ignored.
			ctlUIConv.Convolution = (Convolution)c;
		}
		
		private void OnApplyKnownFilter(object sender, System.EventArgs e)
		{
			ImageFilter f = cboKnownFilters.SelectedItem as ImageFilter;
			if(f == null) return;
			m_filter = f;
			ApplyFilter();
		}
		
		private void OnApplyConvolution(object sender, System.EventArgs e)
		{
			Convolution c = ctlUIConv.Convolution;
			// Uses whatever kernel the editor holds now, so edits made after picking a preset are
			// included.
			m_filter = new IFConvolution(c);
			ApplyFilter();						
		}
		
		private void OnApplyPixelation(object sender, System.EventArgs e)
		{
			// The percent comes from a spinner limited to 1–100 and starts at 90.
			m_filter = new IFPixelate(m_pixelPercent.Value, chkShowGrid.Checked);
			ApplyFilter();				
		}

		private void OnApplySwirl(object sender, System.EventArgs e)
		{
			if(chkMoire.Checked)
			{
				// The spinner value is divided by 100.0, so its 1–10000 range becomes 0.01–100 and
				// the default 90 becomes 0.9.
				m_filter = new IFMoire(m_swirlFactor.Value/100.0);
			}
			else
			{
				m_filter = new IFSwirl(m_swirlFactor.Value/100.0);
			}
			ApplyFilter();
		}
	}
}
