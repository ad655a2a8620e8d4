/*
 * Builds a 5x5 colour matrix filter from brightness, contrast and saturation settings, plus a
 * separate gamma factor, and previews it on the image passed to the base form. Each BalColorInput
 * event stores one value, then UpdateFilter rebuilds the whole product and calls ApplyFilter.
 */
using System.Drawing;
using System.Windows.Forms;
using DALDELIO.Mathematics.Algebra;
using DALDELIO.Drawing.Imaging;

namespace DALDELIO.Windows.Forms.Widgets
{
	/// <summary>
	/// Description of IFBalanceForm.
	/// </summary>
	public class IFBalanceForm : IFBaseForm
	{
		#region Свойства
		IFBrightness m_brightness = new IFBrightness(0);
		IFContrast m_contrast = new IFContrast(0);
		IFSaturation m_saturation = new IFSaturation(0);
		#endregion
		
		#region Компоненты
		private BalColorInput m_pnlBI;
		#endregion
		
		#region Конструкторы
		public IFBalanceForm(Image img) : base(img)
		{
			InitializeComponent();
			this.Name = "DALDELIO.Windows.Forms.IFBalanceForm";
			// The handlers below cast m_filter to IFMatrix, so it has to remain an IFMatrix for
			// the life of the form.
			m_filter = new IFMatrix("Balance");
		}
	
		void InitializeComponent()
		{
			this.m_pnlBI = new BalColorInput();
			this.m_pnlActions.SuspendLayout();
			this.m_pnlActions.Controls.Add(this.m_pnlBI);
			// 
			// m_pnlActions
			// 
			this.m_pnlActions.Location = new Point(0, 248);
			this.m_pnlActions.Name = "m_pnlActions";
			this.m_pnlActions.Size = new Size(634, 136);
			this.m_pnlActions.Controls.SetChildIndex(this.m_pnlBI, 0);
			// 
			// m_pnlBI
			// 
			this.m_pnlBI.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right; 
			this.m_pnlBI.AutoScroll = true;
			this.m_pnlBI.BackColor = Color.Transparent;
			this.m_pnlBI.Brightness = -100;
			this.m_pnlBI.Contrast = -100;
			this.m_pnlBI.Location = new Point(8, 8);
			this.m_pnlBI.Name = "m_pnlBI";
			this.m_pnlBI.Size = new Size(456, 136);
			this.m_pnlBI.TabIndex = 2;
			
			this.m_pnlBI.ContrastChanged += new BalColorInput.ContrastChangedEventHandler(this.UpdateContrast);
			this.m_pnlBI.BrightnessChanged += new BalColorInput.BrightnessChangedEventHandler(this.UpdateBrightness);
			this.m_pnlBI.SaturationChanged += new BalColorInput.SaturationChangedEventHandler(this.UpdateSaturation);
			this.m_pnlBI.GammaChanged += new BalColorInput.GammaChangedEventHandler(this.UpdateGamma);
			// 
			// IFBalanceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
			this.ClientSize = new Size(634, 391);
			this.Name = "IFBalanceForm";
			this.m_pnlActions.ResumeLayout(false);
		}
		
		private IFBalanceForm() : this(null)
		{
			
		}
		#endregion
		
		#region Методы управления
		void UpdateBrightness(BalColorInput sender, int factor)
		{
			m_brightness.Brightness = factor;
			UpdateFilter();
		}

		void UpdateContrast(BalColorInput sender, int factor)
		{
			m_contrast.Contrast = factor;
			UpdateFilter();
		}

		void UpdateSaturation(BalColorInput sender, int factor)
		{
			m_saturation.Saturation = factor;
			UpdateFilter();
		}

		/// <summary>
		/// Gamma is set directly on the filter and is not part of the matrix product. It survives
		/// later rebuilds because UpdateFilter replaces only Matrix.
		/// </summary>
		void UpdateGamma(BalColorInput sender, int factor)
		{
			((IFMatrix)m_filter).GammaFactor = factor;
			UpdateFilter();
		}
		#endregion
		
		#region Методы форм
		private void UpdateFilter()
		{
			IFMatrix res = m_filter as IFMatrix;
			
			// Restarting from the identity keeps earlier products from compounding. The three
			// component matrices are then multiplied in a fixed order: brightness, contrast,
			// saturation.
			res.Matrix = SquareMatrix.I(5);
			res.Matrix = res.Matrix * m_brightness.Matrix;
			res.Matrix = res.Matrix * m_contrast.Matrix;
			res.Matrix = res.Matrix * m_saturation.Matrix;
			
			ApplyFilter();
		}
		#endregion
	}
}
