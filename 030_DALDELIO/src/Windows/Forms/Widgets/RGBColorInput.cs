/*
 * A composite control that edits a color as three sliders, one each for red, green and blue, each
 * set to 0–255. Each slider has a numeric label and a swatch that shows that channel alone. A
 * slider change updates its label and swatch, recolors the slider marker, and then raises
 * ColorChanged with the combined color read back from all three sliders.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms.Widgets
{
	[ToolboxBitmap(typeof(RGBColorInput), "DALDELIO.Windows.Forms.LRControl.bmp")]
	[System.ComponentModel.ToolboxItem(true)]
	[System.ComponentModel.Description("RGB color input control")]
	public class RGBColorInput : BaseControl
	{
		private System.Windows.Forms.Label lblBlueColor2;
		private System.Windows.Forms.Label lblGreenColor2;
		private System.Windows.Forms.Label lblBlueColor1;
		private System.Windows.Forms.Label lblGreenColor1;
		private DALDELIO.Windows.Forms.Slider hsBlue;
		private DALDELIO.Windows.Forms.Slider hsGreen;
		private System.Windows.Forms.Label lblRedColor1;
		private System.Windows.Forms.Label lblRedColor2;
		private DALDELIO.Windows.Forms.Slider hsRed;
		private System.Windows.Forms.Label lblBlue;
		private System.Windows.Forms.Label lblGreen;
		private System.Windows.Forms.Label lblRed;

		#region Delegates

		public delegate void ColorChangedEventHandler( RGBColorInput sender, Color co );

		#endregion

		public event ColorChangedEventHandler ColorChanged;

		public RGBColorInput()
		{
			InitializeComponent();
		}

		#region Accessiors

		public Color Color
		{
			// The result is always opaque, because FromArgb is given no alpha here.
			get { return Color.FromArgb(Red, Green, Blue); }
			// Channels are written one at a time, so listeners can see mixed colors along the way.
			// Going from black to white gives (255,0,0), then (255,255,0), then (255,255,255). The
			// alpha of the value passed in is dropped.
			set { Red = value.R; Green = value.G; Blue = value.B;  }
		}
		public int Red 
		{
			get { return hsRed.Value; }
			set { hsRed.Value = value; }
		}
		public int Green
		{
			get { return hsGreen.Value; }
			set { hsGreen.Value = value; }
		}
		public int Blue
		{
			get { return hsBlue.Value; }
			set { hsBlue.Value = value; }
		}

		#endregion

		#region Component Designer generated code		
		private void InitializeComponent()
		{ 
			this.lblBlueColor2 = new System.Windows.Forms.Label();
			this.lblGreenColor2 = new System.Windows.Forms.Label();
			this.lblBlueColor1 = new System.Windows.Forms.Label();
			this.lblGreenColor1 = new System.Windows.Forms.Label();
			this.hsBlue = new DALDELIO.Windows.Forms.Slider();
			this.hsGreen = new DALDELIO.Windows.Forms.Slider();
			this.lblRedColor1 = new System.Windows.Forms.Label();
			this.lblRedColor2 = new System.Windows.Forms.Label();
			this.hsRed = new DALDELIO.Windows.Forms.Slider();
			this.lblBlue = new System.Windows.Forms.Label();
			this.lblGreen = new System.Windows.Forms.Label();
			this.lblRed = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblBlueColor2
			// 
			this.lblBlueColor2.BackColor = System.Drawing.Color.Blue;
			this.lblBlueColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblBlueColor2.Location = new System.Drawing.Point(264, 48);
			this.lblBlueColor2.Name = "lblBlueColor2";
			this.lblBlueColor2.Size = new System.Drawing.Size(72, 16);
			this.lblBlueColor2.TabIndex = 51;
			// 
			// lblGreenColor2
			// 
			this.lblGreenColor2.BackColor = System.Drawing.Color.Green;
			this.lblGreenColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblGreenColor2.Location = new System.Drawing.Point(264, 24);
			this.lblGreenColor2.Name = "lblGreenColor2";
			this.lblGreenColor2.Size = new System.Drawing.Size(72, 16);
			this.lblGreenColor2.TabIndex = 50;
			// 
			// lblBlueColor1
			// 
			this.lblBlueColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblBlueColor1.Location = new System.Drawing.Point(216, 48);
			this.lblBlueColor1.Name = "lblBlueColor1";
			this.lblBlueColor1.Size = new System.Drawing.Size(40, 16);
			this.lblBlueColor1.TabIndex = 49;
			// 
			// lblGreenColor1
			// 
			this.lblGreenColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblGreenColor1.Location = new System.Drawing.Point(216, 24);
			this.lblGreenColor1.Name = "lblGreenColor1";
			this.lblGreenColor1.Size = new System.Drawing.Size(40, 16);
			this.lblGreenColor1.TabIndex = 48;
			// 
			// hsBlue
			// 
			this.hsBlue.BackColor = System.Drawing.Color.Transparent;
			this.hsBlue.IsVertical = false;
			this.hsBlue.Location = new System.Drawing.Point(72, 48);
			this.hsBlue.Marquer = DALDELIO.Windows.Forms.Widgets.SliderMarquerTypes.Square;
			this.hsBlue.MarquerColor = System.Drawing.Color.Green;
			this.hsBlue.MarquerSize = 3;
			this.hsBlue.Maximum = 255;
			this.hsBlue.Minimum = 0;
			this.hsBlue.Name = "hsBlue";
			this.hsBlue.Size = new System.Drawing.Size(136, 16);
			this.hsBlue.TabIndex = 47;
			this.hsBlue.Value = 0;
			this.hsBlue.ValueChanged += new System.EventHandler(this.hsBlue_ValueChanged);
			// 
			// hsGreen
			// 
			this.hsGreen.BackColor = System.Drawing.Color.Transparent;
			this.hsGreen.IsVertical = false;
			this.hsGreen.Location = new System.Drawing.Point(72, 24);
			this.hsGreen.Marquer = DALDELIO.Windows.Forms.Widgets.SliderMarquerTypes.Square;
			this.hsGreen.MarquerColor = System.Drawing.Color.Green;
			this.hsGreen.MarquerSize = 3;
			this.hsGreen.Maximum = 255;
			this.hsGreen.Minimum = 0;
			this.hsGreen.Name = "hsGreen";
			this.hsGreen.Size = new System.Drawing.Size(136, 16);
			this.hsGreen.TabIndex = 46;
			this.hsGreen.Value = 0;
			this.hsGreen.ValueChanged += new System.EventHandler(this.hsGreen_ValueChanged);
			// 
			// lblRedColor1
			// 
			this.lblRedColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblRedColor1.Location = new System.Drawing.Point(216, 0);
			this.lblRedColor1.Name = "lblRedColor1";
			this.lblRedColor1.Size = new System.Drawing.Size(40, 16);
			this.lblRedColor1.TabIndex = 45;
			// 
			// lblRedColor2
			// 
			this.lblRedColor2.BackColor = System.Drawing.Color.Red;
			this.lblRedColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblRedColor2.Location = new System.Drawing.Point(264, 0);
			this.lblRedColor2.Name = "lblRedColor2";
			this.lblRedColor2.Size = new System.Drawing.Size(72, 16);
			this.lblRedColor2.TabIndex = 44;
			// 
			// hsRed
			// 
			this.hsRed.BackColor = System.Drawing.Color.Transparent;
			this.hsRed.IsVertical = false;
			this.hsRed.Location = new System.Drawing.Point(72, 0);
			this.hsRed.Marquer = DALDELIO.Windows.Forms.Widgets.SliderMarquerTypes.Square;
			this.hsRed.MarquerColor = System.Drawing.Color.Green;
			this.hsRed.MarquerSize = 3;
			this.hsRed.Maximum = 255;
			this.hsRed.Minimum = 0;
			this.hsRed.Name = "hsRed";
			this.hsRed.Size = new System.Drawing.Size(136, 16);
			this.hsRed.TabIndex = 43;
			this.hsRed.Value = 0;
			this.hsRed.ValueChanged += new System.EventHandler(this.hsRed_ValueChanged);
			// 
			// lblBlue
			// 
			this.lblBlue.BackColor = System.Drawing.Color.Transparent;
			this.lblBlue.Location = new System.Drawing.Point(0, 48);
			this.lblBlue.Name = "lblBlue";
			this.lblBlue.Size = new System.Drawing.Size(72, 16);
			this.lblBlue.TabIndex = 42;
			this.lblBlue.Text = "Blue";
			// 
			// lblGreen
			// 
			this.lblGreen.BackColor = System.Drawing.Color.Transparent;
			this.lblGreen.Location = new System.Drawing.Point(0, 24);
			this.lblGreen.Name = "lblGreen";
			this.lblGreen.Size = new System.Drawing.Size(72, 16);
			this.lblGreen.TabIndex = 41;
			this.lblGreen.Text = "Green";
			// 
			// lblRed
			// 
			this.lblRed.BackColor = System.Drawing.Color.Transparent;
			this.lblRed.Location = new System.Drawing.Point(0, 0);
			this.lblRed.Name = "lblRed";
			this.lblRed.Size = new System.Drawing.Size(72, 16);
			this.lblRed.TabIndex = 40;
			this.lblRed.Text = "Red";
			// 
			// RGBColorInput
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.lblBlueColor2);
			this.Controls.Add(this.lblGreenColor2);
			this.Controls.Add(this.lblBlueColor1);
			this.Controls.Add(this.lblGreenColor1);
			this.Controls.Add(this.hsBlue);
			this.Controls.Add(this.hsGreen);
			this.Controls.Add(this.lblRedColor1);
			this.Controls.Add(this.lblRedColor2);
			this.Controls.Add(this.hsRed);
			this.Controls.Add(this.lblBlue);
			this.Controls.Add(this.lblGreen);
			this.Controls.Add(this.lblRed);
			this.Name = "RGBColorInput";
			this.Size = new System.Drawing.Size(336, 64);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handling

		private void hsRed_ValueChanged(object sender, System.EventArgs e)
		{             
			lblRedColor1.Text = hsRed.Value.ToString();
			lblRedColor2.BackColor = Color.FromArgb(hsRed.Value, 0, 0);
			// The marker takes the swatch's single-channel color, so a value of 128 gives
			// (128,0,0).
			hsRed.MarquerColor = lblRedColor2.BackColor;
			FireUpdateColors();
		}

		private void hsGreen_ValueChanged(object sender, System.EventArgs e)
		{
			lblGreenColor1.Text = hsGreen.Value.ToString();
			lblGreenColor2.BackColor = Color.FromArgb(0, hsGreen.Value, 0);
			hsGreen.MarquerColor = lblGreenColor2.BackColor;
			FireUpdateColors();
		}

		private void hsBlue_ValueChanged(object sender, System.EventArgs e)
		{
			lblBlueColor1.Text = hsBlue.Value.ToString();
			lblBlueColor2.BackColor = Color.FromArgb(0, 0, hsBlue.Value);
			hsBlue.MarquerColor = lblBlueColor2.BackColor;
			FireUpdateColors();
		}

		/// <summary>
		/// When no handler is attached, nothing is raised.
		/// </summary>
		private void FireUpdateColors()
		{
			if( ColorChanged != null )
				ColorChanged( this, Color );
		}

		#endregion
	}
}
