/*
 * Owner-drawn button that paints a gradient-filled shape whose colours follow a small hover state
 * machine driven by mouse events. When an image is set or the shape is Rectangle, it falls back to
 * standard Button painting. The Text and Image setters re-align content whenever either changes. A
 * companion designer hides properties that the custom painting ignores.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Drawing.Imaging;
using System.Drawing.Text;


namespace DALDELIO.Windows.Forms
{
	[Description("Enhanced Button Control"),
	ToolboxItem(true),
	Designer(typeof(EnhButtonDesigner)),
	ToolboxBitmap(typeof(Button))]
	public class EnhButton:Button
	{
		/// <summary>
		/// Normal is set on mouse leave, MouseOver on enter or release, and Clicked on press.
		/// OnPaint picks the gradient colours and border width from this state.
		/// </summary>
		enum ButtonStates{Normal,MouseOver,Clicked};
		ButtonStates _ButtonState;
		ButtonStates ButtonState
		{
			set
			{
				// While the button is disabled, state changes are dropped, so the last state is
				// kept until it is enabled again.
				if (this.Enabled)
				{
					_ButtonState=value;
					this.Invalidate();
				}
			}
			get
			{
				return _ButtonState;
			}
		}
		#region Designer properties
		LinearGradientMode m_Gradient=LinearGradientMode.Vertical;
		[Category("EnhButton"),Description("Gradient style")]
		public LinearGradientMode GradientMode
		{
			get{ return m_Gradient;}
			set
			{ 
				m_Gradient=value;
				this.Invalidate();
			}
		}
		
		ButtonShapes m_ButtonShape=ButtonShapes.Rectangle;
		[Category("EnhButton"),Description("Button shape")]
		public ButtonShapes Shape
		{
			get{return m_ButtonShape;}
			set
			{
				m_ButtonShape=value;
				this.Invalidate();
			}
		}
		
		SmoothingMode m_Quality=SmoothingMode.AntiAlias;
		[Category("EnhButton"),Description("Rendering quality (smoothing)")]
		public SmoothingMode Quality
		{
			get{ return m_Quality;}
			set
			{
				m_Quality=value;
				this.Invalidate();
			}
		}
		
		Color m_NormalBorderColor = Color.Green;
		[Category("EnhButton"),Description("The normal border color")]
		public Color NormalBorderColor
		{
			get{ return m_NormalBorderColor;}
			set
			{
				m_NormalBorderColor=value;
				this.Invalidate();
			}
		}

		
		Color m_NormalColor1 = Color.Green;
		[Category("EnhButton"),Description("Initial gradient color for normal situation")]
		public Color NormalColor1
		{
			get{ return m_NormalColor1;}
			set
			{ 
				m_NormalColor1=value;
				this.Invalidate();
			}
		}

		
		Color m_NormalColor2 = Color.Honeydew;
		[Category("EnhButton"),Description("Final gradient color for normal situation")]
		public Color NormalColor2
		{
			get{ return m_NormalColor2;}
			set
			{
				m_NormalColor2=value;
				this.Invalidate();
			}
		}

		
		Color m_HoverBorderColor = Color.MediumVioletRed;
		[Category("EnhButton"),Description("The hover border color")]
		public Color HoverBorderColor
		{
			get{ return m_HoverBorderColor;}
			set
			{
				m_HoverBorderColor=value;
				this.Invalidate();
			}
		}
		
		Color m_HoverColor1 = Color.MediumVioletRed;
		[Category("EnhButton"),Description("Initial gradient color when selected")]
		public Color HoverColor1
		{
			get{ return m_HoverColor1;}
			set
			{
				m_HoverColor1=value;
				this.Invalidate();
			}
		}
		
		Color m_HoverColor2 = Color.White;
		[Category("EnhButton"),Description("Final gradient color when selected")]
		public Color HoverColor2
		{
			get{ return m_HoverColor2;}
			set
			{
				m_HoverColor2=value;
				this.Invalidate();
			}
		}
		#endregion
		/// <summary>
		/// The transparent back colour relies on SupportsTransparentBackColor, which is set just
		/// above it. Double buffering plus ResizeRedraw repaints the whole shape without flicker on
		/// every resize.
		/// </summary>
		public EnhButton()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.Selectable,true);
			this.SetStyle(ControlStyles.UserMouse,true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			this.BackColor=Color.Transparent;
		}
		/// <summary>
		/// With both an image and text, the image goes to the top and the text to the bottom. An
		/// image alone is centred, and text alone is centred in the middle.
		/// </summary>
		public override string Text
		{
			set
			{
				base.Text=value;
				if (Image!=null)
				{
					if (StdLib.IsNullOrEmpty(this.Text))
						ImageAlign=ContentAlignment.MiddleCenter;
					else
					{
						ImageAlign=ContentAlignment.TopCenter;
						TextAlign=ContentAlignment.BottomCenter;
					}
				}
				else
					TextAlign=ContentAlignment.MiddleCenter;
				this.Invalidate();
			}
			get
			{
				return base.Text;
			}
		}
		
		[ 
		Browsable(true),
		Category("Appearance"),
		Description("Image displayed within the button")
		]
		public new Image Image
		{
			set
			{
				base.Image=value;
				if (Image!=null)
				{
					if (StdLib.IsNullOrEmpty(this.Text))
						ImageAlign=ContentAlignment.MiddleCenter;
					else
					{
						ImageAlign=ContentAlignment.TopCenter;
						TextAlign=ContentAlignment.BottomCenter;
					}
				}
				else
					TextAlign=ContentAlignment.MiddleCenter;
				this.Invalidate();
			}
			get
			{
				return base.Image;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Custom drawing happens only when there is no image and the shape is not Rectangle.
			// Every other case uses the stock Button rendering.
			if (Image!=null ||
				Shape==ButtonShapes.Rectangle)
			{
				base.OnPaint (e);
				return;
			}
			base.OnPaintBackground(e);
			e.Graphics.SmoothingMode=m_Quality;
			Font fonty=this.Font;
			LinearGradientBrush gradBrush;
			SizeF stringSize=e.Graphics.MeasureString(this.Text,fonty);
			// Centres the measured text. For example, a width of 100 and a text width of 40 give
			// 50 minus 20, so X is 30.
			int centerX = this.Size.Width/2 - (int)(stringSize.Width/2);
			int centerY = this.Size.Height/2 - (int)(stringSize.Height/2);
			// Inset by one pixel and shrunk by three, so a 100 by 30 client area gives
			// (1,1,97,27), which keeps the outline inside the control.
			Rectangle rect=new Rectangle(
				this.ClientRectangle.X + 1,
				this.ClientRectangle.Y + 1,
				this.ClientRectangle.Width - 3,
				this.ClientRectangle.Height - 3);
			// Normal state
			if (this.Enabled==true)
			{
				switch (ButtonState)
				{
					// No transition
					case ButtonStates.Normal:
					
						gradBrush=new LinearGradientBrush(rect,
							m_NormalColor1,
							m_NormalColor2,
							GradientMode);
						switch(m_ButtonShape)
						{
							case ButtonShapes.Rectangle:
								e.Graphics.FillRectangle(gradBrush,rect);
								e.Graphics.DrawRectangle(new Pen(m_NormalBorderColor,1),rect);
								break;
							case ButtonShapes.Ellipse:
								e.Graphics.FillEllipse(gradBrush,rect);
								e.Graphics.DrawEllipse(new Pen(m_NormalBorderColor,1),rect);
								break;
						}
						e.Graphics.DrawString(this.Text,Font,new SolidBrush(ForeColor),centerX,centerY);
						break;
					
					// the mouse has just entered					
					case ButtonStates.MouseOver:
						gradBrush=new LinearGradientBrush(rect,
							m_HoverColor1,
							m_HoverColor2,
							GradientMode);
						switch(m_ButtonShape)
						{
							case ButtonShapes.Rectangle:
								e.Graphics.FillRectangle(gradBrush,rect);
								e.Graphics.DrawRectangle(new Pen(m_HoverBorderColor,1),rect);
								break;
							case ButtonShapes.Ellipse:
								e.Graphics.FillEllipse(gradBrush,rect);
								e.Graphics.DrawEllipse(new Pen(m_HoverBorderColor,1),rect);
								break;
						}
						e.Graphics.DrawString(this.Text,Font,new SolidBrush(ForeColor),centerX,centerY);
						break;
					
					
					// the button has just been clicked
					case ButtonStates.Clicked:
						// The pressed look reuses the hover colours but uses a two-pixel border
						// and shifts the text one pixel right and down.
						gradBrush=new LinearGradientBrush(rect,
							m_HoverColor1,
							m_HoverColor2,
							GradientMode);
						switch(m_ButtonShape)
						{
							case ButtonShapes.Rectangle:
								e.Graphics.FillRectangle(gradBrush,rect);
								e.Graphics.DrawRectangle(new Pen(m_HoverBorderColor,2),rect);
								break;
							case ButtonShapes.Ellipse:
								e.Graphics.FillEllipse(gradBrush,rect);
								e.Graphics.DrawEllipse(new Pen(m_HoverBorderColor,2),rect);
								break;
						}
						e.Graphics.DrawString(this.Text,Font,new SolidBrush(ForeColor),centerX+1,centerY+1);
						break;
				}
			}
			// button is disabled.
			else
			{
				// A disabled button draws the normal gradient and writes its text in NormalColor1
				// rather than ForeColor.
				gradBrush=new LinearGradientBrush(rect,
					m_NormalColor1,
					m_NormalColor2,
					GradientMode);
				switch(m_ButtonShape)
				{
					case ButtonShapes.Rectangle:
						e.Graphics.FillRectangle(gradBrush,rect);
						e.Graphics.DrawRectangle(new Pen(m_NormalBorderColor,1),rect);
						break;
					case ButtonShapes.Ellipse:
						e.Graphics.FillEllipse(gradBrush,rect);
						e.Graphics.DrawEllipse(new Pen(m_NormalBorderColor,1),rect);
						break;
				}
				e.Graphics.DrawString(this.Text,Font,new SolidBrush(m_NormalColor1),centerX,centerY);
				
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			ButtonState = ButtonStates.Normal;
			base.OnMouseLeave (e);
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			ButtonState = ButtonStates.MouseOver;
			base.OnMouseEnter (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Releasing the mouse returns to the hover look, since the pointer is still over the
			// button.
			ButtonState = ButtonStates.MouseOver;
			base.OnMouseUp (e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			ButtonState = ButtonStates.Clicked;
			base.OnMouseDown (e);
		}
	}
	public class EnhButtonDesigner:System.Windows.Forms.Design.ControlDesigner
	{
		public EnhButtonDesigner()
		{}
		/// <summary>
		/// Removes these entries from the designer's property grid so they cannot be set at design
		/// time.
		/// </summary>
		protected override void PostFilterProperties(IDictionary Properties)
		{
			Properties.Remove("AllowDrop");
			Properties.Remove("BackColor");
			Properties.Remove("BackgroundImage");
			Properties.Remove("ContextMenu");
			Properties.Remove("FlatStyle");
			Properties.Remove("ImageAlign");
			Properties.Remove("ImageIndex");
			Properties.Remove("ImageList");
			Properties.Remove("TextAlign");
			Properties.Remove("Enabled");
			Properties.Remove("UseVisualStyleBackColor");
		}
	}
}
