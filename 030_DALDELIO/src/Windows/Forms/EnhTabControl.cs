/*
 * Tab control whose pages take their background from Shared.LayoutManager when it can draw one.
 * When that manager reports visual styles as disabled, the control paints its own tab headers. It
 * copies the parent's background image whenever the parent or its image changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;

namespace DALDELIO.Windows.Forms
{
	[ToolboxItem(true),Description("Enhanced tab control")]
	public class EnhTabControl:TabControl
	{
		public EnhTabControl()
		{
			// UserPaint and a zero padding are applied only in the non-visual-styles case, where
			// PaintFilledTab draws the headers after base painting.
			if (!Shared.LayoutManager.EnableVisualStyles)
			{
				SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor,true);
				Padding = new Point(0,0);
				UpdateStyles();
			}
		}
		
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (!Shared.LayoutManager.DrawBackground(this,pevent.Graphics))
				base.OnPaintBackground (pevent);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (!Shared.LayoutManager.EnableVisualStyles)
				PaintFilledTab(e.Graphics);
		}

		protected override void OnParentBackgroundImageChanged(EventArgs e)
		{
			base.OnParentBackgroundImageChanged (e);
			BackgroundImage = Parent.BackgroundImage;
		}
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			if (Parent != null)
				BackgroundImage = Parent.BackgroundImage;
		}
		/// <summary>
		/// Each header is drawn as a polygon with its top-left corner cut off by 6 pixels. The
		/// selected tab is filled dark green with bold white text; the others are outlined with
		/// regular dark green text. A line under all headers runs from X 0 to 25 pixels past the
		/// rightmost edge.
		/// </summary>
		void PaintFilledTab(Graphics g)
		{
			Pen pWhite = new Pen(Color.White);
			Pen pDarkBlue = new Pen(Color.DarkGreen);
			Brush brWhite = new SolidBrush(pWhite.Color);
			Brush brDarkBlue = new SolidBrush(pDarkBlue.Color);
			Font fontSelected = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
			Font fontUnSelected = new Font(Font.FontFamily, Font.Size, FontStyle.Regular);
			int tabYMax = 0, tabXMin = 0, tabXMax = 0;
			for (int i=0; i < TabPages.Count; i++)
			{
				Rectangle tabRect = GetTabRect(i);
				// For a tab rect of (2,2,60,20), left is 3, top is 2, right is 59 and bottom is
				// 21.
				int left = tabRect.X+1;
				int top = tabRect.Y;
				int right = tabRect.X + tabRect.Width-3;
				int bottom = tabRect.Y + tabRect.Height-1;
				if (tabYMax < bottom) tabYMax = bottom;
				if (tabXMax < right) tabXMax = right;

				bool isSelected;
				Pen p;
				Brush br;
				Font font;
				if (SelectedTab == TabPages[i])
				{
					isSelected = true;
					p = pWhite;
					br = brWhite;
					font = fontSelected;
				}
				else
				{
					isSelected = false;
					p = pDarkBlue;
					br = brDarkBlue;
					font = fontUnSelected;
				}

				//draw tab box
				Point[] tabPoints = new Point[]{
					new Point(left+6, top), 
					new Point(right, top),
					new Point(right, bottom),
					new Point(left, bottom),
					new Point(left, top+6)
				};
				g.DrawPolygon(p, tabPoints);
				if (isSelected)
					g.FillPolygon(brDarkBlue, tabPoints);

				//draw tab text
				string s = TabPages[i].Text;
				SizeF sizeF = g.MeasureString(s, font);
				// Centres the text within the full tab rect. For example, a text width of 40 in a
				// 60-wide tab starting at X 2 gives 2 plus 10, so sLeft is 12.
				float sLeft = tabRect.X + (tabRect.Width - sizeF.Width)/2;
				float sTop = tabRect.Y + (tabRect.Height - sizeF.Height)/2;
				g.DrawString(s, font, br, sLeft, sTop);
			}

			g.DrawLine(pDarkBlue, tabXMin, tabYMax, tabXMax+25, tabYMax);
			pWhite.Dispose();
			pDarkBlue.Dispose();
			brWhite.Dispose();
			brDarkBlue.Dispose();
			fontSelected.Dispose();
			fontUnSelected.Dispose();
		}
	}
}
