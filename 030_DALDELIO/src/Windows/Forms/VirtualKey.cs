using System;
using System.ComponentModel;  // for properties
using System.Drawing;  // for Color
using System.Windows.Forms;

using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Components;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Virtual key control.
	/// </summary>
	[Description("Virtual key control")]
	[System.Drawing.ToolboxBitmap(typeof(VirtualKey), "DALDELIO.Windows.Forms.LRControl.bmp")]
	[ToolboxItem(true)]
	public class VirtualKey : DALDELIO.Windows.Forms.EnhButton
	{
		private DALDELIO.Windows.Components.VKey m_vkey;

		/// <summary>
		/// Gets or sets the VKey object representing the virtual key.
		/// </summary>
		public DALDELIO.Windows.Components.VKey VKey
		{
			// Unsubscribes from the previous VKey before switching so the old key no longer
			// updates this control. A null value throws in SetProperties.
			set
			{
				if (m_vkey != null)
					m_vkey.PropertyChanged -= m_eventHandler;

				m_vkey = value;
				SetProperties();

				m_vkey.PropertyChanged += m_eventHandler;
			}
			get { return m_vkey; }
		}

		/// <summary>
		/// Construct a new virtual key.
		/// </summary>
		public VirtualKey()
		{
			// The handler is kept in a field so the same delegate instance can later be removed
			// from PropertyChanged.
			m_eventHandler = new System.ComponentModel.PropertyChangedEventHandler(OnVKeyChanged);
		}

		private System.ComponentModel.PropertyChangedEventHandler m_eventHandler;

		internal DALDELIO.Tools.Localizer Localizer;

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		public override string Text
		{
			set
			{
				// Assigned text passes through the Localizer when one is set, so Text may return a
				// translated string that differs from the value assigned.
				base.Text = (this.Localizer != null) ? this.Localizer.GetText(value) : value;
			}
			get { return base.Text; }
		}

		private System.Drawing.Point m_position = new Point(0, 0);

		/// <summary>
		/// Gets or sets the relative position (col, row) of the virtual key.
		/// </summary>
		public System.Drawing.Point Position
		{
			set { m_position = value; }
			get { return m_position; }
		}

		private void OnVKeyChanged(Object source, PropertyChangedEventArgs e)
		{
			SetProperties();
		}

		/// <summary>
		/// Copies every appearance property from m_vkey; it is called on assignment and whenever
		/// any VKey property changes, whichever one changed.
		/// </summary>
		private void SetProperties()
		{
				// Update properties.
				this.Text = m_vkey.Caption;
				this.Image = m_vkey.Image;
				this.ForeColor = m_vkey.ForeColor;
				this.BackColor = m_vkey.BackColor;
				this.Visible = m_vkey.Visible;
				this.Enabled = m_vkey.Enabled;

				this.Shape = m_vkey.Shape;
				this.NormalBorderColor = m_vkey.NormalColorBorder;
				this.HoverBorderColor = m_vkey.HoverColorBorder;
				this.NormalColor1 = m_vkey.NormalColor1;
				this.NormalColor2 = m_vkey.NormalColor2;
				this.HoverColor1 = m_vkey.HoverColor1;
				this.HoverColor2 = m_vkey.HoverColor2;
		}
	}
}
