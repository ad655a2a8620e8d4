/*
 * Draws a two-pixel etched line, a dark line beside a light one, as a fixed-thickness control that
 * lies either horizontally or vertically. IsHorizontal drives the rest: OnLineStyleChanged turns
 * it into a fixed-height or fixed-width style and a repaint, OnSizeChanged pins the thin side to 4
 * pixels, and DefaultSize and OnPaint take their orientation from it. SeparationLineDesigner
 * limits the line in the designer to moving and left/right stretching, and hides properties that
 * do not affect it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Separator class
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.SeparationLine), "DALDELIO.Windows.Forms.SeparationLine.bmp"),
 	Designer(typeof(DALDELIO.Windows.Forms.SeparationLineDesigner)),System.ComponentModel.Description("Separation line control to display separation lines between controls"),ToolboxItem(true)]
	public class SeparationLine : BaseControl
	{
		#region Member Variables

		/// <summary>
		/// Shadow pen for the line drawn one pixel before the highlight; both pens take the system
		/// colors when the control is built.
		/// </summary>
		private Pen m_penDark = new Pen(SystemColors.ControlDarkDark);
		private Pen m_penLight = new Pen(SystemColors.ControlLightLight);
		
		private bool m_isHorizontal = true;

		/// <summary>
		/// Indicates whether the separation line is horizontal or not
		/// </summary>
		public bool IsHorizontal
		{
			get { return m_isHorizontal; }
			set
			{
				if (m_isHorizontal == value)
				{
					return;
				}
				// The field must change before the size swap, because the swap raises
				// OnSizeChanged, which reads IsHorizontal to decide which side to pin to 4.
				m_isHorizontal = value;
				OnLineStyleChanged();
				// Swapping keeps the length, so a 75x4 horizontal line becomes a 4x75 vertical
				// one.
				Size = new Size(Height, Width);
			}
		}
	
		#endregion

		#region Constructor
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		public SeparationLine():base()
		{
			ControlStyles tmCSFlags = ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer;
			// Clearing Selectable, together with TabStop false below, keeps the line from taking
			// focus.
			ControlStyles tmCSMask = ControlStyles.Selectable;
			SetStyle(tmCSFlags, true);
			SetStyle(tmCSMask, false);
			this.Width = 75;
			this.Height = 4;
			TabStop = false;
			// Applies the fixed-height style for the default horizontal orientation.
			OnLineStyleChanged();				
		}

		#endregion

		#region Default size

		/// <summary>
		/// Gets the default size
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				if (IsHorizontal)  
				{
					return new Size(75, 4);
				}
				else 
				{
					return new Size(4, 75);
				}
			}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Windows event handler
		/// </summary>
		protected virtual void OnLineStyleChanged()
		{
			SetStyle(ControlStyles.FixedHeight, IsHorizontal);
			SetStyle(ControlStyles.FixedWidth, !IsHorizontal);
			Invalidate();
		}

		/// <summary>
		/// Windows event handler
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (IsHorizontal)  
			{
				// Setting Size here raises this handler again, but that pass asks for the size
				// just set, so the thickness stays 4 whatever the layout requests.
				Size = new Size(Size.Width, 4);
			}
			else 
			{
				Size = new Size(4, Size.Height);
			}
		}

		/// <summary>
		/// Windows event handler
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Horizontally the highlight runs from (0,1) to (Width,1) and the shift below moves
			// the shadow to y=0, so the dark line sits above the light one; vertically the
			// highlight is at x=1 and the shadow at x=0.
			int x = 0;
			int y = 1;
			int x2 = Width;
			int y2 = 1;
			if (!IsHorizontal) 
			{
				x = 1;
				y = 0;
				x2 = 1;
				y2 = Height;
			}
			pe.Graphics.DrawLine(m_penLight, x, y, x2, y2);

			if (x == x2) 
			{
				x--;
				x2--;
			}
			else if (y == y2) 
			{
				y--;
				y2--;
			}
			else 
			{
				x--;
				y--;
				x2--;
				y2--;
			}
			pe.Graphics.DrawLine(m_penDark, x, y, x2, y2);
		}
		
		#endregion
	}
	
	/// <summary>
	/// Designer for the separation line.
	/// </summary>
	public class SeparationLineDesigner:ControlDesigner
	{
		public SeparationLineDesigner()
		{
		}

		#region Properties

		/// <summary>
		/// Selection rule properties
		/// </summary>
		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				// Top and bottom handles are left out; only moving and the left and right handles
				// are offered.
				return System.Windows.Forms.Design.SelectionRules.Moveable | 
					System.Windows.Forms.Design.SelectionRules.Visible |
					System.Windows.Forms.Design.SelectionRules.LeftSizeable |
					System.Windows.Forms.Design.SelectionRules.RightSizeable; 
			}
		}
	
	
		/// <summary>
		/// Event handler to filter properties
		/// </summary>
		/// <param name="Properties">Properties dictionary</param>
		protected override void PostFilterProperties(IDictionary Properties)
		{
			// Removes these names from the property list the designer shows for the line.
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
