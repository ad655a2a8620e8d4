using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using DALDELIO.Windows.Forms.Widgets;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Slider class
	/// </summary>
	[DefaultEvent("ValueChanged"),System.ComponentModel.Description("Slider control"),ToolboxItem(true),ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Slider), "DALDELIO.Windows.Forms.Slider.bmp"),Designer(typeof(DALDELIO.Windows.Forms.SliderDesigner))]
	public class Slider:BaseControl
	{
		#region Events

		/// <summary>
		/// Windows event
		/// </summary>
		public event EventHandler ValueChanged;

		#endregion

		#region Member Variables

		/// <summary>
		/// Half size of the the marquer
		/// </summary>
		private int _MarquerSize = 3;
		
		/// <summary>
		/// Internal x- coordinate of the marquer
		/// </summary>
		private int m_posx;
		
		/// <summary>
		/// Internal y- coordinate of the marquer
		/// </summary>
		private int m_posy;
		
		/// <summary>
		/// Set to true upon a mouse down event
		/// </summary>
		private bool m_bMouseDown;

		/// <summary>
		/// Indicates whether the slider is horizontal or vertical
		/// </summary>
		private bool _IsVertical;

		/// <summary>
		/// The shape of the marquer of the slider
		/// </summary>
		private SliderMarquerTypes _Marquer;
		
		/// <summary>
		/// The color of the marquer of the slider
		/// </summary>
		private Color _MarquerColor = Color.Green;
		
		/// <summary>
		/// The maximum value of the slider
		/// </summary>
		private int _Maximum = 100;

		/// <summary>
		/// The minimum value of the slider
		/// </summary>
		private int _Minimum = 0;
		
		/// <summary>
		/// The value of the slider
		/// </summary>
		private int _Value = 0;

		#endregion
	
		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public Slider() 
		{
			// Sets the initial size to 136 by 72.
			InitializeComponent();
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// Selectable lets the slider take focus.
			SetStyle(ControlStyles.Selectable, true);
		}

		private void InitializeComponent()
		{
			// 
			// Slider
			// 
			this.Name = "Slider";
			this.Size = new System.Drawing.Size(136, 72);

		}

		#endregion

		#region Properties		
	
		/// <summary>
		/// Determines whether the slider is vertical or horizontal
		/// </summary>
		[Browsable(true), Category("Appearance"), Description("Determines whether the slider is vertical or horizontal")]
		public bool IsVertical
		{
			set 
			{
				_IsVertical = value;
				// The marker's pixel position is recomputed from Value and the control is
				// repainted.
				AdjPositions(true);
			}
			get 
			{
				return _IsVertical;
			}
		}	

		/// <summary>
		/// Determines the shape of the marquer of the slider
		/// </summary>
		[Browsable(true), Category("Appearance"), Description("Determines the shape of the marquer")]
		public SliderMarquerTypes Marquer
		{
			set 
			{
				_Marquer = value;
				AdjPositions(true);
			}
			get 
			{
				return _Marquer;
			}
		}
		
		/// <summary>
		/// Determines the marquer's half-size in pixels
		/// </summary>
		[Browsable(true), Category("Appearance"), Description("Determines the half-size in pixels of the marquer")]
		public int MarquerSize
		{
			set 
			{
				_MarquerSize = value;
				AdjPositions(true);
			}
			get 
			{
				return _MarquerSize;
			}
		}

		/// <summary>
		/// Determines the color of the marquer of the slider
		/// </summary>
		[Browsable(true), Category("Appearance"), Description("Determines the color of the marquer")]
		public Color MarquerColor
		{
			set 
			{
				_MarquerColor = value;
				Invalidate();
			}
			get 
			{
				return _MarquerColor;
			}
		}
		
		/// <summary>
		/// Determines the color of the sliding slider line
		/// </summary>
		[Browsable(true),Category("Appearance"), Description("Determines the color of the sliding line of the slider")]
		public override Color ForeColor
		{
			set 
			{
				base.ForeColor = value;
				Invalidate();
			}
			get 
			{
				return base.ForeColor;
			}
		}
		
		/// <summary>
		/// Determines the minimum value of the slider
		/// </summary>
		[Browsable(true), Category("Miscellaneous"), Description("Determines the minimum value of the slider"), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Minimum
		{
			set 
			{
				// Minimum never exceeds Maximum. Value is pulled up to the new Minimum without
				// raising ValueChanged.
				if ((_Minimum = value) > Maximum)  
				{
					_Minimum = Maximum;
				}

				if (_Value < _Minimum)  
				{
					_Value = _Minimum;
				}
				AdjPositions(true);
			}
			get 
			{
				return _Minimum;
			}
		}
		
		/// <summary>
		/// Determines the maximum value of the slider
		/// </summary>
		[Browsable(true), Category("Miscellaneous"), Description("Determines the maximum value of the slider"), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Maximum
		{
			set 
			{
				// Maximum never drops below Minimum. Value is pulled down to the new Maximum
				// without raising ValueChanged.
				if ((_Maximum = value) < Minimum)  
				{
					_Maximum = Minimum;
				}
				if (_Value > _Maximum)  
				{
					_Value = _Maximum;
				}
				AdjPositions(true);
			}
			get 
			{
				return _Maximum;
			}
		}

		/// <summary>
		/// Gets/sets the current position of the marquer of the slider
		/// </summary>
		[Browsable(true), Category("Miscellaneous"), Description("Gets/sets the current position of the marquer of the slider"), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Value
		{
			set 
			{
				// Assigning Value does not raise ValueChanged. Only SetValue, on the mouse path,
				// raises it. The new value goes through MathLib.MinMax with Minimum and Maximum
				// before it is stored.
				if (value != _Value) 
				{
					_Value = DALDELIO.Mathematics.MathLib.MinMax(value, Minimum, Maximum);
					AdjPositions(true);
				}
			}
			get 
			{
				return _Value;
			}
		}
		#endregion
	
		#region Event handling

		/// <summary>
		/// Event handler
		/// </summary>
		/// <param name="e">Event args</param>
		protected override void OnResize(EventArgs e)
		{
			// Positions are updated before base.OnResize raises Resize, so handlers see the
			// adjusted marker.
			AdjPositions(true);
			base.OnResize(e);
		}
		
		/// <summary>
		/// Event handler
		/// </summary>
		/// <param name="e">Paint event args</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// A disabled slider paints only the base background, with no line and no marker.
			if (!Enabled)  
			{
				return;
			}
			DrawSlider(e.Graphics);
		}		
		
		/// <summary>
		/// Event handler
		/// </summary>
		/// <param name="e">Mouse event args</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Dragging follows the pointer only while a button is held. The flag is set in
			// OnMouseDown and cleared in OnMouseUp.
			if (m_bMouseDown)  
			{
				SetCoords(e.X, e.Y);
			}
		}
		
		/// <summary>
		/// Event handler
		/// </summary>
		/// <param name="e">Mouse event args</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			m_bMouseDown = true;
			// A click jumps the marker to the pointer right away, without waiting for a move.
			SetCoords(e.X, e.Y);
		}
	
		/// <summary>
		/// Event handler
		/// </summary>
		/// <param name="e">Mouse event args</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_bMouseDown = false;
		}
		
		/// <summary>
		/// Event handler: raises the event
		/// </summary>
		/// <param name="e">Event args</param>
		protected virtual void OnSliderChanged(EventArgs e)
		{
			if (ValueChanged != null) 
			{
				ValueChanged(this, e);
			}
		}
		#endregion

		#region Drawing
		/// <summary>
		/// Draws the slider
		/// </summary>
		/// <param name="g">Graphics object for drawing</param>

		private void DrawSlider(Graphics g) 
		{
			// Nothing is drawn at zero size.
			if (Width <= 0 || Height <= 0)  
			{
				return;
			}

			// The pen and brush are created for each paint and disposed at the end.
			Pen pn = new Pen(ForeColor);
			Brush br = new SolidBrush(MarquerColor);

			Rectangle r = new Rectangle();
			// The marker box is a square of side 2 * MarquerSize centred on the marker. With
			// MarquerSize 3 at (50, 36), the box is (47, 33, 6, 6).
			r.X = m_posx - MarquerSize;
			r.Y = m_posy - MarquerSize;
			r.Width = 2 * MarquerSize;
			r.Height = 2 * MarquerSize;

			// The line is drawn in two pieces, leaving a gap of 2 * MarquerSize where the marker
			// sits.
			if (IsVertical) 
			{
				// Top half
				g.DrawLine(pn, m_posx, 0, m_posx, m_posy - MarquerSize);
				// Bottom half
				g.DrawLine(pn, m_posx, m_posy + MarquerSize, m_posx, this.Height);
			}
			else 
			{
				// Left half
				g.DrawLine(pn, 0, m_posy, m_posx - MarquerSize, m_posy);
				// Right half
				g.DrawLine(pn, m_posx + MarquerSize, m_posy, this.Width, m_posy);
			}
			
			switch (Marquer) 
			{
				case SliderMarquerTypes.Circle:
				{
					g.DrawEllipse(pn, r);
					g.FillEllipse(br, r);
				}
					break;
				case SliderMarquerTypes.Triangle:
				{
					Point [] pts = new Point[3];
					// The triangle's base lies on the slider line and its apex is MarquerSize
					// above it, so it uses only the upper half of r.
					pts[0] = new Point(r.Left, m_posy);
					pts[1] = new Point(m_posx, r.Top);
					pts[2] = new Point(r.Right, m_posy);
					g.DrawPolygon(pn, pts);
					g.FillPolygon(br, pts);
				}
					break;
				// Any unlisted shape value is drawn as a square.
				case SliderMarquerTypes.Square:
				default:
				{
					g.DrawRectangle(pn, r);
					g.FillRectangle(br, r);
				}
					break;
			}
			
			pn.Dispose();
			br.Dispose();
		}
		#endregion

		#region Helpers
		
	
		/// <summary>
		/// Sets the coordinates of the marquer on the slider and adjust the value of the marquer
		/// based on the coordinates
		/// </summary>
		/// <param name="x">X coordinate of the slider marquer</param>
		/// <param name="y">Y coordinate of the slider marquer</param>
		private void SetCoords( int x, int y) 
		{
			int orgW;
			int orgH;

			// The cross axis is always centred. The drag axis is limited to MarquerSize through
			// size - MarquerSize - 1, which is 3 to 132 for Width 136 and MarquerSize 3.
			if (IsVertical) 
			{
				m_posx = this.Width / 2;
			} 
			else 
			{
				orgW = this.Width - MarquerSize - 1;
				if (x < MarquerSize) 
				{
					m_posx = MarquerSize;
				} 
				else if (x > orgW) 
				{
					m_posx = orgW;
				} 
				else 
				{
					m_posx = x;
				}
			}
			if (!IsVertical) 
			{
				m_posy = this.Height / 2;
			} 
			else 
			{
				orgH = this.Height - MarquerSize - 1;
				if (y < MarquerSize) 
				{
					m_posy = MarquerSize;
				} 
				else if (y > orgH) 
				{
					m_posy = orgH;
				} 
				else 
				{
					m_posy = y;
				}
			}

			// calculate value

			int val = 0;
			if (IsVertical) 
			{
				// Maps the pixel range [s, size - s - 1] linearly onto [Minimum, Maximum]. With
				// Width 136, s 3 and a range of 0..100: range = 129, and x = 66 gives (6600 - 300)
				// / 129 = 48.8, which the cast truncates to 48.
				float range = this.Height - 2 * MarquerSize - 1;
				float rangeVal = Maximum - Minimum;
				float offset = Minimum * (this.Height - 1) - MarquerSize * (Maximum + Minimum);
				val = (int) ((rangeVal * m_posy + offset) / range);
			} 
			else 
			{
				float range = this.Width - 2 * MarquerSize - 1;
				float rangeVal = Maximum - Minimum;
				float offset = Minimum * (this.Width - 1) - MarquerSize * (Maximum + Minimum);
				val = (int) ((rangeVal * m_posx + offset) / range);
			}
			// The computed value is clamped to Minimum and Maximum before SetValue.
			if (val < Minimum) 
			{
				SetValue(Minimum, false);
			} 
			else if (val > Maximum) 
			{
				SetValue(Maximum, false);
			} 
			else 
			{
				SetValue(val, false);
			}
		}
	
		/// <summary>
		/// Sets the value of the slider
		/// </summary>
		/// <param name="nvalue">The new value</param>
		/// <param name="update">Set to true to update the internal X and Y values</param>
		private void SetValue(int nvalue, bool update) 
		{
			// An unchanged value returns early, so no repaint and no ValueChanged are raised for a
			// drag that stays within one value.
			if (nvalue == Value) 
			{
				return;
			}
			Value = nvalue;
			if (update)  
			{
				AdjPositions(false);
			}
			Invalidate();
			OnSliderChanged(new EventArgs());
		}

		/// <summary>
		/// Adjusts the positions
		/// </summary>
		/// <param name="refresh">Set to true for refreshing</param>
		private void AdjPositions(bool refresh) 
		{
			// Minimum == Maximum would divide by zero below, so the marker is left where it is.
			if (Width <= 0 || Height <= 0 || Minimum == Maximum)
			{
				return;
			}
			// The position is m * Value + d, with m = (size - 2 * s - 1) / (Maximum - Minimum) pixels
			// per unit and d = s - m * Minimum, clamped by MinMax with s and size - s. For Width 136,
			// s 3 and a range of 0..100, Value 50 gives 1.29 * 50 + 3 = 67.5, truncated to 67.
			// Vertically, Minimum is at the top.
			int r = IsVertical ? Height : Width;
			int s = MarquerSize;
			float m = (float)(r - 2 * s - 1) / (float)(Maximum - Minimum);
			float d = s - m * Minimum;
			if (IsVertical) 
			{
				m_posx = Width / 2;
				m_posy = DALDELIO.Mathematics.MathLib.MinMax((int) ((m * Value + d)), s, r - s);
			} 
			else 
			{
				m_posx = DALDELIO.Mathematics.MathLib.MinMax((int) (m * Value + d), s, r - s);
				m_posy = Height / 2;
			}
			if (refresh) 
			{
				Invalidate();
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Designer for the slider.
	/// </summary>
	public class SliderDesigner : ControlDesigner
	{
		public SliderDesigner()
		{
		}
		
		#region Properties

		/// <summary>
		/// Selection rule properties
		/// </summary>
		public override SelectionRules SelectionRules
		{
			get
			{
				// Only left and right resize handles are offered in the designer.
				return SelectionRules.Moveable | 
					SelectionRules.Visible |
					SelectionRules.LeftSizeable |
					SelectionRules.RightSizeable;
			}
		}
		
		/// <summary>
		/// Event handler
		/// </summary>
		/// <param name="Properties">Properties collection</param>
		protected override void PostFilterProperties(IDictionary Properties)
		{
			// Hides properties from the designer that the slider does not use.
			Properties.Remove("AllowDrop");
			Properties.Remove("AutoScroll");
			Properties.Remove("AutoScrollMargin");
			Properties.Remove("AutoScrollMinSize");
			Properties.Remove("BackgroundImage");
			Properties.Remove("ContextMenu");
			Properties.Remove("Enabled");
			Properties.Remove("FlatStyle");
			Properties.Remove("Image");
			Properties.Remove("ImageAlign");
			Properties.Remove("ImageIndex");
			Properties.Remove("ImageList");
			Properties.Remove("RightToLeft");
			Properties.Remove("TextAlign");
		}

		#endregion

	}
}
