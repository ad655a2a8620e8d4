/*
 * Edits a 3x3 convolution kernel plus a divider and a bias through eleven integer spinners, each
 * limited to -999..999, laid over a picture. Convolution builds a new object from the spinners on
 * every read and copies an object's values back into them on write. The spinner m_convR_C maps to
 * kernel index [R-1, C-1]. The designer defaults form an identity kernel: centre 1, divider 1,
 * bias 0, all other cells 0.
 */
using System.Drawing;
using System.ComponentModel;

namespace DALDELIO.Windows.Forms.Widgets
{
	/// <summary>
	/// Convolution entry control
	/// </summary>
	[Description("Convolution input control"),
	ToolboxBitmap(typeof(ConvolutionPanel), "DALDELIO.Windows.Forms.LRControl.bmp"),
	ToolboxItem(true)]
	public class ConvolutionPanel : DALDELIO.Windows.Forms.BaseControl
	{
		#region Data Members
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// The bias spinner sits to the right of the "+" label; the divider spinner sits at the
		/// left, under label1 and the underline in label2.
		/// </summary>
		private DALDELIO.Windows.Forms.Int32UpDown m_convBiais;
		private DALDELIO.Windows.Forms.Int32UpDown m_convDivider;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv3_3;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv3_2;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv3_1;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv2_3;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv2_2;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv2_1;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv1_3;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv1_2;
		private DALDELIO.Windows.Forms.Int32UpDown m_conv1_1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label3;
		#endregion

		#region Properties

		/// <summary>
		/// Convolution as defined by the current control setting
		/// </summary>
		public DALDELIO.Mathematics.Convolution Convolution
		{
			get
			{
				// Each read returns a new object, so editing the result does not change the
				// spinners; assign it back through the setter to update them.
				DALDELIO.Mathematics.Convolution my = new DALDELIO.Mathematics.Convolution();
				my.Divider = m_convDivider.Value;
				my.Biais = m_convBiais.Value;
				// For example, m_conv1_3 (row 1, column 3) is written to my[0,2].
				my[0,0] = m_conv1_1.Value;
				my[0,1] = m_conv1_2.Value;
				my[0,2] = m_conv1_3.Value;
				my[1,0] = m_conv2_1.Value;
				my[1,1] = m_conv2_2.Value;
				my[1,2] = m_conv2_3.Value;
				my[2,0] = m_conv3_1.Value;
				my[2,1] = m_conv3_2.Value;
				my[2,2] = m_conv3_3.Value;
				return my;
			}

			set
			{
				// value is dereferenced at once, so it must not be null; values outside -999..999
				// are handled by the spinner, not here.
				m_convDivider.Value = value.Divider;
				m_convBiais.Value = value.Biais;
				m_conv1_1.Value =value[0,0];
				m_conv1_2.Value =value[0,1];
				m_conv1_3.Value =value[0,2];
				m_conv2_1.Value =value[1,0];
				m_conv2_2.Value =value[1,1];
				m_conv2_3.Value =value[1,2];
				m_conv3_1.Value =value[2,0];
				m_conv3_2.Value =value[2,1];
				m_conv3_3.Value =value[2,2];
			}
		}
		#endregion

        /// <summary>
        /// Default constructor
        /// </summary>
		public ConvolutionPanel()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DALDELIO.Windows.Forms.Widgets.ConvolutionPanel));
			this.label1 = new System.Windows.Forms.Label();
			this.m_convBiais = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_convDivider = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv3_3 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv3_2 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv3_1 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv2_3 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv2_2 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv2_1 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv1_3 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv1_2 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.m_conv1_1 = new DALDELIO.Windows.Forms.Int32UpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_convBiais)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_convDivider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv3_3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv3_2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv3_1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv2_3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv2_2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv2_1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv1_3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv1_2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv1_1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 45;
			this.label1.Text = "1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// m_convBiais
			// 
			this.m_convBiais.Location = new System.Drawing.Point(256, 32);
			this.m_convBiais.Maximum = 999;
			this.m_convBiais.Minimum = -999;
			this.m_convBiais.Name = "m_convBiais";
			this.m_convBiais.Size = new System.Drawing.Size(48, 20);
			this.m_convBiais.TabIndex = 44;
			this.m_convBiais.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_convBiais.Value = 0;
			// 
			// m_convDivider
			// 
			this.m_convDivider.Location = new System.Drawing.Point(8, 40);
			this.m_convDivider.Maximum = 999;
			this.m_convDivider.Minimum = -999;
			this.m_convDivider.Name = "m_convDivider";
			this.m_convDivider.Size = new System.Drawing.Size(48, 20);
			this.m_convDivider.TabIndex = 43;
			this.m_convDivider.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_convDivider.Value = 1;
			// 
			// m_conv3_3
			// 
			this.m_conv3_3.Location = new System.Drawing.Point(168, 56);
			this.m_conv3_3.Maximum = 999;
			this.m_conv3_3.Minimum = -999;
			this.m_conv3_3.Name = "m_conv3_3";
			this.m_conv3_3.Size = new System.Drawing.Size(48, 20);
			this.m_conv3_3.TabIndex = 42;
			this.m_conv3_3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv3_3.Value = 0;
			// 
			// m_conv3_2
			// 
			this.m_conv3_2.Location = new System.Drawing.Point(120, 56);
			this.m_conv3_2.Maximum = 999;
			this.m_conv3_2.Minimum = -999;
			this.m_conv3_2.Name = "m_conv3_2";
			this.m_conv3_2.Size = new System.Drawing.Size(48, 20);
			this.m_conv3_2.TabIndex = 41;
			this.m_conv3_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv3_2.Value = 0;
			// 
			// m_conv3_1
			// 
			this.m_conv3_1.Location = new System.Drawing.Point(72, 56);
			this.m_conv3_1.Maximum = 999;
			this.m_conv3_1.Minimum = -999;
			this.m_conv3_1.Name = "m_conv3_1";
			this.m_conv3_1.Size = new System.Drawing.Size(48, 20);
			this.m_conv3_1.TabIndex = 40;
			this.m_conv3_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv3_1.Value = 0;
			// 
			// m_conv2_3
			// 
			this.m_conv2_3.Location = new System.Drawing.Point(168, 32);
			this.m_conv2_3.Maximum = 999;
			this.m_conv2_3.Minimum = -999;
			this.m_conv2_3.Name = "m_conv2_3";
			this.m_conv2_3.Size = new System.Drawing.Size(48, 20);
			this.m_conv2_3.TabIndex = 39;
			this.m_conv2_3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv2_3.Value = 0;
			// 
			// m_conv2_2
			// 
			this.m_conv2_2.Location = new System.Drawing.Point(120, 32);
			this.m_conv2_2.Maximum = 999;
			this.m_conv2_2.Minimum = -999;
			this.m_conv2_2.Name = "m_conv2_2";
			this.m_conv2_2.Size = new System.Drawing.Size(48, 20);
			this.m_conv2_2.TabIndex = 38;
			this.m_conv2_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv2_2.Value = 1;
			// 
			// m_conv2_1
			// 
			this.m_conv2_1.Location = new System.Drawing.Point(72, 32);
			this.m_conv2_1.Maximum = 999;
			this.m_conv2_1.Minimum = -999;
			this.m_conv2_1.Name = "m_conv2_1";
			this.m_conv2_1.Size = new System.Drawing.Size(48, 20);
			this.m_conv2_1.TabIndex = 37;
			this.m_conv2_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv2_1.Value = 0;
			// 
			// m_conv1_3
			// 
			this.m_conv1_3.Location = new System.Drawing.Point(168, 8);
			this.m_conv1_3.Maximum = 999;
			this.m_conv1_3.Minimum = -999;
			this.m_conv1_3.Name = "m_conv1_3";
			this.m_conv1_3.Size = new System.Drawing.Size(48, 20);
			this.m_conv1_3.TabIndex = 36;
			this.m_conv1_3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv1_3.Value = 0;
			// 
			// m_conv1_2
			// 
			this.m_conv1_2.Location = new System.Drawing.Point(120, 8);
			this.m_conv1_2.Maximum = 999;
			this.m_conv1_2.Minimum = -999;
			this.m_conv1_2.Name = "m_conv1_2";
			this.m_conv1_2.Size = new System.Drawing.Size(48, 20);
			this.m_conv1_2.TabIndex = 35;
			this.m_conv1_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv1_2.Value = 0;
			// 
			// m_conv1_1
			// 
			this.m_conv1_1.Location = new System.Drawing.Point(72, 8);
			this.m_conv1_1.Maximum = 999;
			this.m_conv1_1.Minimum = -999;
			this.m_conv1_1.Name = "m_conv1_1";
			this.m_conv1_1.Size = new System.Drawing.Size(48, 20);
			this.m_conv1_1.TabIndex = 34;
			this.m_conv1_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_conv1_1.Value = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 8);
			this.label2.TabIndex = 46;
			this.label2.Text = "_______";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.label2.UseMnemonic = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(64, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(168, 88);
			this.pictureBox1.TabIndex = 33;
			this.pictureBox1.TabStop = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(224, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 20);
			this.label3.TabIndex = 47;
			this.label3.Text = "+";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ConvolutionPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_convBiais);
			this.Controls.Add(this.m_convDivider);
			this.Controls.Add(this.m_conv3_3);
			this.Controls.Add(this.m_conv3_2);
			this.Controls.Add(this.m_conv3_1);
			this.Controls.Add(this.m_conv2_3);
			this.Controls.Add(this.m_conv2_2);
			this.Controls.Add(this.m_conv2_1);
			this.Controls.Add(this.m_conv1_3);
			this.Controls.Add(this.m_conv1_2);
			this.Controls.Add(this.m_conv1_1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label3);
			this.Name = "ConvolutionPanel";
			this.Size = new System.Drawing.Size(312, 96);
			((System.ComponentModel.ISupportInitialize)(this.m_convBiais)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_convDivider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv3_3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv3_2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv3_1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv2_3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv2_2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv2_1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv1_3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv1_2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_conv1_1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
