/*
 * Adjusts the red, green and blue channels with three sliders and two check boxes, rebuilding the
 * filter from scratch on every change and previewing it through ApplyFilter. In intensity mode the
 * sliders run from -100 to 100 and the whole effect is a single IFMatrix that includes
 * IFIntensify. Otherwise the sliders run from 0 to 255 and the filter is an IFCombine of that
 * matrix with an IFColor. The grayscale option is folded into the matrix in either mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DALDELIO.Mathematics.Algebra;
using DALDELIO.Drawing.Imaging;

namespace DALDELIO.Windows.Forms.Widgets
{
	/// <summary>
	/// Description of IFColorForm.
	/// </summary>
	public class IFColorForm : IFBaseForm
	{
		#region Компоненты
		
		private System.Windows.Forms.Label lblBlueColor1;
		private System.Windows.Forms.Label lblGreenColor1;
		private Slider hsBlue;
		private Slider hsGreen;
		private System.Windows.Forms.Label lblRedColor1;
		private Slider hsRed;
		private System.Windows.Forms.Label lblBlue;
		private System.Windows.Forms.Label lblGreen;
		private System.Windows.Forms.Label lblRed;
		private System.Windows.Forms.CheckBox chkGrayscale;
		private System.Windows.Forms.CheckBox chkIntensityMode;
		
		#endregion
		
		#region Конструкторы
		public IFColorForm(Image img) : base(img)
		{
			InitializeComponent();
			this.Name = "DALDELIO.Windows.Forms.IFColorForm";
		}
		
		void InitializeComponent()
		{
			this.lblBlueColor1 = new System.Windows.Forms.Label();
			this.lblGreenColor1 = new System.Windows.Forms.Label();
			this.hsBlue = new Slider();
			this.hsGreen = new Slider();
			this.lblRedColor1 = new System.Windows.Forms.Label();
			this.hsRed = new Slider();
			this.lblBlue = new System.Windows.Forms.Label();
			this.lblGreen = new System.Windows.Forms.Label();
			this.lblRed = new System.Windows.Forms.Label();
			this.chkIntensityMode = new System.Windows.Forms.CheckBox();
			this.chkGrayscale = new System.Windows.Forms.CheckBox();
			this.m_pnlActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlActions
			// 
			this.m_pnlActions.Controls.Add(this.chkGrayscale);
			this.m_pnlActions.Controls.Add(this.chkIntensityMode);
			this.m_pnlActions.Controls.Add(this.lblBlueColor1);
			this.m_pnlActions.Controls.Add(this.lblGreenColor1);
			this.m_pnlActions.Controls.Add(this.hsBlue);
			this.m_pnlActions.Controls.Add(this.hsGreen);
			this.m_pnlActions.Controls.Add(this.lblRedColor1);
			this.m_pnlActions.Controls.Add(this.hsRed);
			this.m_pnlActions.Controls.Add(this.lblBlue);
			this.m_pnlActions.Controls.Add(this.lblGreen);
			this.m_pnlActions.Controls.Add(this.lblRed);
			this.m_pnlActions.TabIndex = 2;
			this.m_pnlActions.Controls.SetChildIndex(this.lblRed, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.lblGreen, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.lblBlue, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.hsRed, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.lblRedColor1, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.hsGreen, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.hsBlue, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.lblGreenColor1, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.lblBlueColor1, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.chkIntensityMode, 0);
			this.m_pnlActions.Controls.SetChildIndex(this.chkGrayscale, 0);
			// 
			// lblBlueColor1
			// 
			this.lblBlueColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblBlueColor1.Location = new System.Drawing.Point(224, 96);
			this.lblBlueColor1.Name = "lblBlueColor1";
			this.lblBlueColor1.Size = new System.Drawing.Size(40, 16);
			this.lblBlueColor1.TabIndex = 61;
			// 
			// lblGreenColor1
			// 
			this.lblGreenColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblGreenColor1.Location = new System.Drawing.Point(224, 72);
			this.lblGreenColor1.Name = "lblGreenColor1";
			this.lblGreenColor1.Size = new System.Drawing.Size(40, 16);
			this.lblGreenColor1.TabIndex = 60;
			// 
			// hsBlue
			// 
			this.hsBlue.BackColor = System.Drawing.Color.Transparent;
			this.hsBlue.IsVertical = false;
			this.hsBlue.Location = new System.Drawing.Point(80, 96);
			this.hsBlue.Marquer = SliderMarquerTypes.Square;
			this.hsBlue.MarquerColor = System.Drawing.Color.Blue;
			this.hsBlue.MarquerSize = 3;
			this.hsBlue.Maximum = 255;
			this.hsBlue.Minimum = 0;
			this.hsBlue.Name = "hsBlue";
			this.hsBlue.Size = new System.Drawing.Size(136, 16);
			this.hsBlue.TabIndex = 59;
			this.hsBlue.Value = 0;
			this.hsBlue.ValueChanged += new System.EventHandler(this.hsBlue_ValueChanged);
			// 
			// hsGreen
			// 
			this.hsGreen.BackColor = System.Drawing.Color.Transparent;
			this.hsGreen.IsVertical = false;
			this.hsGreen.Location = new System.Drawing.Point(80, 72);
			this.hsGreen.Marquer = SliderMarquerTypes.Square;
			this.hsGreen.MarquerColor = System.Drawing.Color.Green;
			this.hsGreen.MarquerSize = 3;
			this.hsGreen.Maximum = 255;
			this.hsGreen.Minimum = 0;
			this.hsGreen.Name = "hsGreen";
			this.hsGreen.Size = new System.Drawing.Size(136, 16);
			this.hsGreen.TabIndex = 58;
			this.hsGreen.Value = 0;
			this.hsGreen.ValueChanged += new System.EventHandler(this.hsGreen_ValueChanged);
			// 
			// lblRedColor1
			// 
			this.lblRedColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblRedColor1.Location = new System.Drawing.Point(224, 48);
			this.lblRedColor1.Name = "lblRedColor1";
			this.lblRedColor1.Size = new System.Drawing.Size(40, 16);
			this.lblRedColor1.TabIndex = 57;
			// 
			// hsRed
			// 
			this.hsRed.BackColor = System.Drawing.Color.Transparent;
			this.hsRed.IsVertical = false;
			this.hsRed.Location = new System.Drawing.Point(80, 48);
			this.hsRed.Marquer = SliderMarquerTypes.Square;
			this.hsRed.MarquerColor = System.Drawing.Color.Red;
			this.hsRed.MarquerSize = 3;
			this.hsRed.Maximum = 255;
			this.hsRed.Minimum = 0;
			this.hsRed.Name = "hsRed";
			this.hsRed.Size = new System.Drawing.Size(136, 16);
			this.hsRed.TabIndex = 55;
			this.hsRed.Value = 0;
			this.hsRed.ValueChanged += new System.EventHandler(this.hsRed_ValueChanged);
			// 
			// lblBlue
			// 
			this.lblBlue.BackColor = System.Drawing.Color.Transparent;
			this.lblBlue.Location = new System.Drawing.Point(8, 96);
			this.lblBlue.Name = "lblBlue";
			this.lblBlue.Size = new System.Drawing.Size(72, 16);
			this.lblBlue.TabIndex = 54;
			this.lblBlue.Text = "Blue";
			// 
			// lblGreen
			// 
			this.lblGreen.BackColor = System.Drawing.Color.Transparent;
			this.lblGreen.Location = new System.Drawing.Point(8, 72);
			this.lblGreen.Name = "lblGreen";
			this.lblGreen.Size = new System.Drawing.Size(72, 16);
			this.lblGreen.TabIndex = 53;
			this.lblGreen.Text = "Green";
			// 
			// lblRed
			// 
			this.lblRed.BackColor = System.Drawing.Color.Transparent;
			this.lblRed.Location = new System.Drawing.Point(8, 48);
			this.lblRed.Name = "lblRed";
			this.lblRed.Size = new System.Drawing.Size(72, 16);
			this.lblRed.TabIndex = 52;
			this.lblRed.Text = "Red";
			// 
			// chkIntensityMode
			// 
			this.chkIntensityMode.Location = new System.Drawing.Point(8, 8);
			this.chkIntensityMode.Name = "chkIntensityMode";
			this.chkIntensityMode.Size = new System.Drawing.Size(160, 24);
			this.chkIntensityMode.TabIndex = 64;
			this.chkIntensityMode.Text = "Intensity mode";
			this.chkIntensityMode.CheckStateChanged += new System.EventHandler(this.chkIntensityMode_CheckStateChanged);
			// 
			// chkGrayscale
			// 
			this.chkGrayscale.Location = new System.Drawing.Point(240, 8);
			this.chkGrayscale.Name = "chkGrayscale";
			this.chkGrayscale.Size = new System.Drawing.Size(160, 24);
			this.chkGrayscale.TabIndex = 65;
			this.chkGrayscale.Text = "Gray scale";
			this.chkGrayscale.CheckedChanged += new System.EventHandler(this.chkGrayscale_CheckedChanged);
			// 
			// IFColorForm
			// 
			this.ClientSize = new System.Drawing.Size(634, 391);
			this.Name = "IFColorForm";
			this.m_pnlActions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		
		private IFColorForm() : this(null)
		{
			
		}
		#endregion
		
		#region События
		/// <summary>
		/// Both branches reset every slider to 0 along with its range, so a value from the old mode
		/// never falls outside the new range. For example, 200 from the 0..255 mode would not fit
		/// -100..100.
		/// </summary>
		void chkIntensityMode_CheckStateChanged(object sender, EventArgs e)
		{
			if (chkIntensityMode.Checked)
			{
				hsRed.Minimum = -100;
				hsRed.Maximum = 100;
				hsRed.Value = 0;
				
				hsGreen.Minimum = -100;
				hsGreen.Maximum = 100;
				hsGreen.Value = 0;
				
				hsBlue.Minimum = -100;
				hsBlue.Maximum = 100;
				hsBlue.Value = 0;
			}
			else
			{
				hsRed.Minimum = 0;
				hsRed.Maximum = 255;
				hsRed.Value = 0;
				
				hsGreen.Minimum = 0;
				hsGreen.Maximum = 255;
				hsGreen.Value = 0;
				
				hsBlue.Minimum = 0;
				hsBlue.Maximum = 255;
				hsBlue.Value = 0;
			}
			
			// The labels are refreshed here explicitly rather than left to the slider handlers, so
			// they match the reset values.
			lblRedColor1.Text = hsRed.Value.ToString();
			lblGreenColor1.Text = hsGreen.Value.ToString();
			lblBlueColor1.Text = hsBlue.Value.ToString();
			BuildFilter();
		}

		private void chkGrayscale_CheckedChanged(object sender, System.EventArgs e)
		{
			BuildFilter();
		}
		
		private void hsRed_ValueChanged(object sender, System.EventArgs e)
		{
			lblRedColor1.Text = hsRed.Value.ToString();
			BuildFilter();
		}

		private void hsGreen_ValueChanged(object sender, System.EventArgs e)
		{
			lblGreenColor1.Text = hsGreen.Value.ToString();
			BuildFilter();
		}

		private void hsBlue_ValueChanged(object sender, System.EventArgs e)
		{
			lblBlueColor1.Text = hsBlue.Value.ToString();
			BuildFilter();
		}
		#endregion
		
		#region Методы
		private void BuildFilter()
		{
			// A fresh matrix is built on every call; no earlier filter state is reused.
			IFMatrix fltr = new IFMatrix();
			
			// Grayscale is multiplied in before the colour step, so it applies in both modes.
			if (chkGrayscale.Checked)
			{
				IFMatrix gr = new IFGrayscale();
				fltr.Matrix = fltr.Matrix * gr.Matrix;
			}
			
			int R = hsRed.Value, G = hsGreen.Value, B = hsBlue.Value;
			
			if (chkIntensityMode.Checked)
			{
				// In intensity mode the channel values become another matrix factor, so the result
				// stays a single IFMatrix.
				IFMatrix intensity = new IFIntensify(R, G, B);
				
				fltr.Matrix = fltr.Matrix * intensity.Matrix;
				m_filter = fltr;
			}
			else
			{
				// In the other mode, absolute channel values go to IFColor, which is listed after
				// the (possibly grayscale) matrix inside IFCombine.
				m_filter = new IFCombine(new ImageFilter[] {fltr, new IFColor(R, G, B)});
			}
			
			ApplyFilter();
		}
		#endregion
	}
}
