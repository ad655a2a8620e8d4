using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Form header whose background runs from Color1 at the left to Color2 at the right.
	/// </summary>
	[ToolboxItem(true)]
	[Description("Wizard-like forms header with gradient background")]
	[ToolboxBitmap(typeof(GradientFormHeader), "DALDELIO.Windows.Forms.LRControl.bmp")]
	[Designer(typeof(GradientFormHeaderDesigner))]
	public class GradientFormHeader : FormHeader
	{
		private Color m_color1 = Color.White;
		private Color m_color2 = Color.SteelBlue;

		[Category("Appearance"), Description("Initial color of the gradient")]
		public Color Color1
		{
			get { return m_color1; }
			set { m_color1 = value; Invalidate(); }
		}

		[Category("Appearance"), Description("Final color of the gradient")]
		public Color Color2
		{
			get { return m_color2; }
			set { m_color2 = value; Invalidate(); }
		}

		protected override void DrawBackground(Graphics g)
		{
			// A gradient brush cannot be made on an empty rectangle.
			if (Width < 1 || Height < 1)
				return;
			using (Brush brush = new LinearGradientBrush(ClientRectangle, m_color1, m_color2, LinearGradientMode.Horizontal))
			{
				g.FillRectangle(brush, ClientRectangle);
			}
		}
	}
}
