/*
 * Lets the user set three signed intensity adjustments, one each for red, green and blue, on
 * horizontal sliders that the designer code limits to -100..100 with a starting value of -100.
 * Red, Green and Blue read and write the slider values directly. When a slider raises
 * ValueChanged, its handler writes the number into the label to the slider's right and then raises
 * that channel's own event with this control and the new value, so subscribers hear only about the
 * channel that moved.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace DALDELIO.Windows.Forms.Widgets
{
	[Description("Color intensity selection control"),
	ToolboxBitmap(typeof(ColorIntensityInput), "DALDELIO.Windows.Forms.LRControl.bmp"),
	ToolboxItem(true)]
	public class ColorIntensityInput : DALDELIO.Windows.Forms.BaseControl
	{
		#region delegate
		/// <summary>
		/// factor is the slider's current value, within the -100..100 bounds set in
		/// InitializeComponent.
		/// </summary>
		public delegate void IntensityChangedEventHandler(ColorIntensityInput sender, int factor);
		#endregion

		#region Data Members
		/// <summary>
		/// The three *Color1 labels show each slider's number; no Text is assigned in
		/// InitializeComponent, so they stay empty until that slider first raises ValueChanged.
		/// </summary>
		private System.Windows.Forms.Label lblBlueColor1;
		private System.Windows.Forms.Label lblGreenColor1;
		private DALDELIO.Windows.Forms.Slider hsBlue;
		private DALDELIO.Windows.Forms.Slider hsGreen;
		private System.Windows.Forms.Label lblRedColor1;
		private DALDELIO.Windows.Forms.Slider hsRed;
		private System.Windows.Forms.Label lblBlue;
		private System.Windows.Forms.Label lblGreen;
		private System.Windows.Forms.Label lblRed;
		#endregion

		#region Events related members

		/// <summary>
		/// Raised only by hsRed_ValueChanged, so setting Red reaches subscribers only if the slider
		/// raises ValueChanged for that change.
		/// </summary>
		public event IntensityChangedEventHandler RedIntensityChanged;

		public event IntensityChangedEventHandler GreenIntensityChanged;

		public event IntensityChangedEventHandler BlueIntensityChanged;
		#endregion

		/// <summary>
		/// Default constructor
		/// </summary>
		public ColorIntensityInput()
		{
			InitializeComponent();

		}

		/// <summary>
		/// No range check here; out-of-range values are passed to the slider as they are, and the
		/// slider decides what to do with them.
		/// </summary>
		public int Red
		{
			get
			{
				return hsRed.Value;
			}
			set
			{
				hsRed.Value = value;
			}
		}

		public int Green
		{
			get
			{
				return hsGreen.Value;
			}
			set
			{
				hsGreen.Value = value;
			}
		}

		public int Blue
		{
			get
			{
				return hsBlue.Value;
			}
			set
			{
				hsBlue.Value = value;
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblBlueColor1 = new System.Windows.Forms.Label();
			this.lblGreenColor1 = new System.Windows.Forms.Label();
			this.hsBlue = new DALDELIO.Windows.Forms.Slider();
			this.hsGreen = new DALDELIO.Windows.Forms.Slider();
			this.lblRedColor1 = new System.Windows.Forms.Label();
			this.hsRed = new DALDELIO.Windows.Forms.Slider();
			this.lblBlue = new System.Windows.Forms.Label();
			this.lblGreen = new System.Windows.Forms.Label();
			this.lblRed = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblBlueColor1
			// 
			this.lblBlueColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblBlueColor1.Location = new System.Drawing.Point(216, 48);
			this.lblBlueColor1.Name = "lblBlueColor1";
			this.lblBlueColor1.Size = new System.Drawing.Size(40, 16);
			this.lblBlueColor1.TabIndex = 58;
			// 
			// lblGreenColor1
			// 
			this.lblGreenColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblGreenColor1.Location = new System.Drawing.Point(216, 24);
			this.lblGreenColor1.Name = "lblGreenColor1";
			this.lblGreenColor1.Size = new System.Drawing.Size(40, 16);
			this.lblGreenColor1.TabIndex = 57;
			// 
			// hsBlue
			// 
			this.hsBlue.BackColor = System.Drawing.Color.Transparent;
			this.hsBlue.IsVertical = false;
			this.hsBlue.Location = new System.Drawing.Point(72, 48);
			this.hsBlue.Marquer = DALDELIO.Windows.Forms.Widgets.SliderMarquerTypes.Square;
			this.hsBlue.MarquerColor = System.Drawing.Color.Blue;
			this.hsBlue.MarquerSize = 3;
			this.hsBlue.Maximum = 100;
			this.hsBlue.Minimum = -100;
			this.hsBlue.Name = "hsBlue";
			this.hsBlue.Size = new System.Drawing.Size(136, 16);
			this.hsBlue.TabIndex = 56;
			this.hsBlue.Value = -100;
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
			this.hsGreen.Maximum = 100;
			this.hsGreen.Minimum = -100;
			this.hsGreen.Name = "hsGreen";
			this.hsGreen.Size = new System.Drawing.Size(136, 16);
			this.hsGreen.TabIndex = 55;
			this.hsGreen.Value = -100;
			this.hsGreen.ValueChanged += new System.EventHandler(this.hsGreen_ValueChanged);
			// 
			// lblRedColor1
			// 
			this.lblRedColor1.BackColor = System.Drawing.Color.Transparent;
			this.lblRedColor1.Location = new System.Drawing.Point(216, 0);
			this.lblRedColor1.Name = "lblRedColor1";
			this.lblRedColor1.Size = new System.Drawing.Size(40, 16);
			this.lblRedColor1.TabIndex = 54;
			// 
			// hsRed
			// 
			this.hsRed.BackColor = System.Drawing.Color.Transparent;
			this.hsRed.IsVertical = false;
			this.hsRed.Location = new System.Drawing.Point(72, 0);
			this.hsRed.Marquer = DALDELIO.Windows.Forms.Widgets.SliderMarquerTypes.Square;
			this.hsRed.MarquerColor = System.Drawing.Color.Red;
			this.hsRed.MarquerSize = 3;
			this.hsRed.Maximum = 100;
			this.hsRed.Minimum = -100;
			this.hsRed.Name = "hsRed";
			this.hsRed.Size = new System.Drawing.Size(136, 16);
			this.hsRed.TabIndex = 53;
			this.hsRed.Value = -100;
			this.hsRed.ValueChanged += new System.EventHandler(this.hsRed_ValueChanged);
			// 
			// lblBlue
			// 
			this.lblBlue.BackColor = System.Drawing.Color.Transparent;
			this.lblBlue.Location = new System.Drawing.Point(0, 48);
			this.lblBlue.Name = "lblBlue";
			this.lblBlue.Size = new System.Drawing.Size(72, 16);
			this.lblBlue.TabIndex = 52;
			this.lblBlue.Text = "Blue";
			// 
			// lblGreen
			// 
			this.lblGreen.BackColor = System.Drawing.Color.Transparent;
			this.lblGreen.Location = new System.Drawing.Point(0, 24);
			this.lblGreen.Name = "lblGreen";
			this.lblGreen.Size = new System.Drawing.Size(72, 16);
			this.lblGreen.TabIndex = 51;
			this.lblGreen.Text = "Green";
			// 
			// lblRed
			// 
			this.lblRed.BackColor = System.Drawing.Color.Transparent;
			this.lblRed.Location = new System.Drawing.Point(0, 0);
			this.lblRed.Name = "lblRed";
			this.lblRed.Size = new System.Drawing.Size(72, 16);
			this.lblRed.TabIndex = 50;
			this.lblRed.Text = "Red";
			// 
			// ColorIntensityInput
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.lblBlueColor1);
			this.Controls.Add(this.lblGreenColor1);
			this.Controls.Add(this.hsBlue);
			this.Controls.Add(this.hsGreen);
			this.Controls.Add(this.lblRedColor1);
			this.Controls.Add(this.hsRed);
			this.Controls.Add(this.lblBlue);
			this.Controls.Add(this.lblGreen);
			this.Controls.Add(this.lblRed);
			this.Name = "ColorIntensityInput";
			this.Size = new System.Drawing.Size(264, 72);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Event treatment for the ValueChanged event of the Red Intensity Slider
		/// </summary>
		/// <param name="sender">Object calling the event</param>
		/// <param name="e">Associated Event Information</param>
		private void hsRed_ValueChanged(object sender, System.EventArgs e)
		{
			// The label is updated before subscribers are called, so a handler that reads it
			// already sees the new value.
			this.lblRedColor1.Text = hsRed.Value.ToString();
			// The null check skips raising the event when nobody is subscribed.
			if (RedIntensityChanged != null)
				RedIntensityChanged(this, hsRed.Value);
		}
		/// <summary>
		/// Event treatment for the ValueChanged event of the Green Intensity Slider
		/// </summary>
		/// <param name="sender">Object calling the event</param>
		/// <param name="e">Associated Event Information</param>
		private void hsGreen_ValueChanged(object sender, System.EventArgs e)
		{
			this.lblGreenColor1.Text = hsGreen.Value.ToString();
			if (GreenIntensityChanged != null)
				GreenIntensityChanged(this, hsGreen.Value);
		}

		/// <summary>
		/// Event treatment for the ValueChanged event of the Blue Intensity Slider
		/// </summary>
		/// <param name="sender">Object calling the event</param>
		/// <param name="e">Associated Event Information</param>
		private void hsBlue_ValueChanged(object sender, System.EventArgs e)
		{
			this.lblBlueColor1.Text = hsBlue.Value.ToString();
			if ( BlueIntensityChanged != null)
				BlueIntensityChanged(this, hsBlue.Value);
		}
	}
}
