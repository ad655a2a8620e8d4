/*
 * A scrolling control that shows one image in an inner ImageDrawerPanel, stretched to the current
 * zoom and centered while it is smaller than the control. Draw is the main entry point: it
 * disposes the shown image when a different one arrives, then fits oversized images through
 * DrawAdjusted. DrawScaled sets the panel's position and size, keeps the view on the same image
 * point, and raises ZoomChanged. ZoomIn and ZoomOut step through BASE_SCALES, doubling or halving
 * outside that range, and clamp against MaxZoom and MinZoom. Filter operations pass their result
 * back through Draw, and mouse and click events from the panel are re-raised as the control's own.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace DALDELIO.Windows.Forms.Widgets
{
	[ToolboxBitmap(typeof(ImageDrawer), "DALDELIO.Windows.Forms.LRControl.bmp")]
	[Description("Image drawer/viewer control")]
	[ToolboxItem(true)]
	public class ImageDrawer : BaseControl
	{
		private ImageDrawerPanel m_picImage = null;
		private ImageDrawerPanel m_picImold = null;

		#region Events
		public delegate void ZoomChangedEventHandler(float zoom);
		public event ZoomChangedEventHandler ZoomChanged = null;
		#endregion
		
		/// <summary>
		/// A sentinel for DrawScaled that sends the image to DrawAdjusted instead of using a fixed
		/// scale.
		/// </summary>
		public const float ZOOM_MODE_FIT = -1.0F;  // fit image to form
		/// <summary>
		/// Ascending preset zoom steps; the zoom code relies on this order when it searches between
		/// neighbouring entries.
		/// </summary>
		private static readonly float[] BASE_SCALES = new float[] { 0.50F, 0.75F, 1.0F, 1.25F, 1.50F, 2.0F, 3.0F, 4.0F, 6.0F, 8.0F};

		/// <summary>
		/// Stays 0 until the first DrawScaled with a positive scale. DrawScaled treats 0 as "no
		/// previous zoom" and skips recentering.
		/// </summary>
		private float m_zoom = 0;
		public float ZoomFactor { get{ return m_zoom;} }

		/// <summary>
		/// Assigning goes through Draw, so setting a different image disposes the previous one.
		/// </summary>
		public System.Drawing.Image Image
		{
			get { return m_picImage.Image; }
			set { Draw(value); }
		}

		public ImageDrawer()
		{
			InitializeComponent();			
			m_picImage.Error += new ImageDrawerPanel.ErrorEventHandler(this.ImageError);
		}
		

		/// <summary>
		/// Zooms in
		/// </summary>
		public void ZoomIn()
		{
			float scale;
			// Worked values: 1.1 lies in [1.0, 1.25) and steps to 1.25; 0.2 doubles to 0.4; 8 or
			// more doubles. With no image, m_zoom is 0 and MaxZoom returns 0, so DrawScaled
			// ignores the result.
			if(m_zoom == BASE_SCALES[0])
			{
				scale = BASE_SCALES[1];
			}
			else if(m_zoom < BASE_SCALES[0])
			{
				scale = Math.Min(m_zoom * 2.0F, BASE_SCALES[0]);
			}
			else if(m_zoom >= BASE_SCALES[BASE_SCALES.Length - 1])
			{
				scale = m_zoom * 2;
			}
			else
			{
				scale = BASE_SCALES[BASE_SCALES.Length - 1];
				for(int i = 1; i < BASE_SCALES.Length; i++)
				{
					if(m_zoom < BASE_SCALES[i] && m_zoom >= BASE_SCALES[i-1])
					{
						scale = BASE_SCALES[i];
						break;
					}
				}
			}
			// For a 4000×3000 image the cap is 32767/3000, about 10.9, so neither side exceeds
			// 32767 pixels. Smaller images are capped at 16.
			scale = Math.Min(scale, MaxZoom());	//This limit is imposed for GDI+
			DrawScaled(scale);
		}

		/// <summary>
		/// Zooms out
		/// </summary>
		public void ZoomOut()
		{
			if(m_picImage.Image == null) return;
			float scale;
			// Worked values: 1.1 lies in (1.0, 1.25] and steps down to 1.0; 0.5 halves to 0.25; 8
			// steps to 6; 20 halves to 10, but never below 8.
			if(m_zoom <= BASE_SCALES[0])
			{
				scale = m_zoom / 2.0F;
			}
			else if(m_zoom == BASE_SCALES[BASE_SCALES.Length - 1])
			{
				scale = BASE_SCALES[BASE_SCALES.Length - 2];
			}
			else if(m_zoom > BASE_SCALES[BASE_SCALES.Length - 1])
			{
				scale = Math.Max(m_zoom / 2.0F, BASE_SCALES[BASE_SCALES.Length - 1]);
			}
			else 
			{
				scale = BASE_SCALES[BASE_SCALES.Length - 1];
				for(int i = 1; i < BASE_SCALES.Length; i++)
				{
					if(m_zoom <= BASE_SCALES[i] && m_zoom > BASE_SCALES[i-1])
					{
						scale = BASE_SCALES[i-1];
						break;
					}
				}
			}
			// MinZoom returns 0.01 whenever both image sides are non-zero, so zooming out stops
			// there.
			scale = Math.Max(scale, MinZoom());
			DrawScaled(scale);
		}

		/// <summary>
		/// Rotate and/or flip the current image.
		/// </summary>
		/// <param name="type">The actual image-opreation that will take place</param>
		public void RotateFlip(RotateFlipType type)
		{
			Draw(Drawing.Imaging.ImageFilters.RotateFlip(m_picImage.Image, type));
		}

		public void InvertColors()
		{
			Draw(Drawing.Imaging.ImageFilters.InvertColors(m_picImage.Image));
		}

		public void RemoveColors()
		{
			Draw(Drawing.Imaging.ImageFilters.RemoveColors(m_picImage.Image));
		}

		public void NewSize(int width, int height)
		{
			Draw(Drawing.Imaging.ImageFilters.Resize(m_picImage.Image, width, height));
		}

		public void Apply(Drawing.Imaging.ImageFilter filter)
		{
			if(filter != null)
			{
				Draw(filter.Filter(m_picImage.Image));
			}
		}

		public void LoadAndDraw(string fname)
		{
			System.Drawing.Image img = System.Drawing.Image.FromFile(fname);
			Draw(img);
		}

		public void Draw(System.Drawing.Image img)		
		{
			// A same-reference redraw must not free the image, or the bitmap being shown would be
			// disposed.
			if(!ReferenceEquals(img, m_picImage.Image))
			{
				FreeImage();
			}
			if (img == null)
			{
				m_picImage.Image = null;
				return;
			}
			DrawAdjusted(img);
		}	

		public void DrawAdjusted(System.Drawing.Image img)
		{
			int width = img.Width;
			int height = img.Height;
			int me_width = this.Width;
			int me_height = this.Height;
			
			if(width <= me_width && height <= me_height)
			{
				DrawScaled(img, 1);
				return;
			}

			//the image is too large to fit the window; we need to shrink it
			float xFactor = ((float) me_width) / width;
			float yFactor = ((float) me_height) / height;
			if((yFactor) < (xFactor))
			{
				DrawScaled(img, yFactor);
			}
			else
			{
				DrawScaled(img, xFactor);
			}
		}

		public void DrawScaled(float scale)
		{
			DrawScaled(m_picImage.Image, scale);
		}

		public void DrawScaled(System.Drawing.Image img, float scale)
		{
			if (img == null) return;
			// Checked before the scale <= 0 test, which would otherwise reject the -1 sentinel.
			if (scale == ZOOM_MODE_FIT)
			{
				DrawAdjusted(img);
				return;
			}

			if (scale <= 0)
				return;

			// ensure that zoom stays near the center of the displayed image
			int xc = -1, yc = -1;
			// Only when redrawing the same image at a new zoom. The visible center is converted to
			// unscaled image coordinates. Example: width 400, scroll X -200, zoom 2 gives
			// (200+200)/2 = 200.
			if(ReferenceEquals(m_picImage.Image, img) && scale != m_zoom && m_zoom > 0)
			{
				xc = (this.Width / 2) - this.AutoScrollPosition.X;
				yc = (this.Height / 2) - this.AutoScrollPosition.Y;		
				try 
				{
					xc = (int) (xc / m_zoom);
					yc = (int) (yc / m_zoom);
				} 
				catch(System.Exception) 
				{
					xc = -1;
					yc = -1;
				}
			}

			// ok, we do the drawing
			m_zoom = scale;
			float new_width = scale * img.Width;
			float new_height = scale * img.Height;
			float cnt_width = (float) this.Width;
			float cnt_height = (float) this.Height;
			// Negative when the scaled image is wider or taller than the control. Math.Max then
			// pins it to the edge. The scroll offset is added because child positions are in
			// scrolled coordinates.
			float dx = (cnt_width - new_width) / 2;
			float dy = (cnt_height - new_height) / 2;
							
			this.SuspendLayout();										
			// Layout is suspended and the panel hidden while position, size and image change, so
			// they take effect together.
			m_picImage.Visible = false;
			m_picImage.Left = (int) Math.Max(0, dx) + this.AutoScrollPosition.X;
			m_picImage.Top = (int) Math.Max(0, dy) + this.AutoScrollPosition.Y;
			m_picImage.Width = (int) new_width;
			m_picImage.Height = (int) new_height;
			m_picImage.SizeMode = PictureBoxSizeMode.StretchImage;
			m_picImage.Image = img;							
			m_picImage.Visible = true;
			this.ResumeLayout(true);
			
			if(xc != -1 && yc != -1)
			{
				// Continuing the example: 200*4 - 200 = 600 at zoom 4, so the same image point
				// returns to the center.
				xc = (int) (xc * scale) - this.Width/2;
				yc = (int) (yc * scale) - this.Height/2;
				this.AutoScrollPosition = new Point(xc, yc);
			}
			
			// Raised on every drawn call, even when the scale did not change.
			RaiseZoomChanged();		
		}

		#region Zoom functions ...
		
		private void RaiseZoomChanged()
		{
			// Called only from DrawScaled after m_zoom is updated, so handlers receive the new
			// zoom.
			if(ZoomChanged != null) ZoomChanged(this.m_zoom);
		}
		
		private float MaxZoom()
		{
			//This limit is imposed for GDI+
			//if you draw an image in a control
            //with Width or Height larger than 32767,
			//GDI+ library will fail in most cases
			if(m_picImage.Image == null) return 0;
			int i = Math.Min(m_picImage.Image.Width, m_picImage.Image.Height);
			if (i == 0) return 0;
			return Math.Min(16.0F, 32767.0F / i);
		}
		
		private float MinZoom()
		{
			//This limit is imposed so that
			//we can see the image in zero zoom
			if(m_picImage.Image == null) return 0;
			int i = Math.Min(m_picImage.Image.Width, m_picImage.Image.Height);
			if (i == 0)	return 0;
			float minXFactor = ((float) this.Width) / m_picImage.Image.Width;
			float minYFactor = ((float) this.Height) / m_picImage.Image.Height;
			return Math.Min(0.01F, Math.Max(0.01F, Math.Min(minXFactor, minYFactor) / 2));		
			
		}

		#endregion

		#region Events

		/// <summary>
		/// Any drawing error reported by the panel triggers one zoom-out step.
		/// </summary>
		private void ImageError(System.Exception e)
		{
			// try with a smaller zoom factor
			ZoomOut();		
		}

		#endregion
		
		/// <summary>
		/// Clears the panel's reference before disposing, so the panel never holds a disposed
		/// image. It then forces a garbage collection.
		/// </summary>
		private void FreeImage()
		{
			if(m_picImage.Image != null)
			{
				System.Drawing.Image img = m_picImage.Image;
				m_picImage.Image = null;
				img.Dispose();
				GC.Collect();
			}
		}		
				
		#region Control Events

		/// <summary>
		/// These forwarders pass the panel's event args through unchanged, so mouse coordinates
		/// stay relative to the panel, not this control.
		/// </summary>
		private void m_picImage_Click(object sender, System.EventArgs e)
		{
			this.OnClick(e);
		}

		private void m_picImage_DoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick(e);
		}

		private void m_picImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{			
			OnMouseDown(e);
		}

		private void m_picImage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}

		private void m_picImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}

		private void m_picImage_MouseLeave(object sender, System.EventArgs e)
		{
			this.OnMouseLeave(e);
		}		

		private void m_picImage_MouseHover(object sender, System.EventArgs e)
		{
			this.OnMouseHover(e);
		}

		private void m_picImage_MouseEnter(object sender, System.EventArgs e)
		{
			this.OnMouseEnter(e);
		}

		#endregion

		#region Designer-introduced code
		
		private void InitializeComponent()
		{
			this.m_picImage = new ImageDrawerPanel();
			this.m_picImold = new ImageDrawerPanel();
			this.SuspendLayout();
			// 
			// m_picImage
			// 
			this.m_picImage.BackColor = Color.Transparent;
			this.m_picImage.Location = new System.Drawing.Point(24, 40);
			this.m_picImage.Name = "m_picImage";
			this.m_picImage.Size = new Size(88, 56);
			this.m_picImage.TabIndex = 0;
			this.m_picImage.TabStop = false;
			this.m_picImage.Visible = false;
			this.m_picImage.Click += new System.EventHandler(m_picImage_Click);
			this.m_picImage.MouseUp += new MouseEventHandler(m_picImage_MouseUp);
			this.m_picImage.MouseEnter += new System.EventHandler(m_picImage_MouseEnter);
			this.m_picImage.MouseHover += new System.EventHandler(m_picImage_MouseHover);
			this.m_picImage.DoubleClick += new System.EventHandler(m_picImage_DoubleClick);
			this.m_picImage.MouseMove += new MouseEventHandler(m_picImage_MouseMove);
			this.m_picImage.MouseLeave += new System.EventHandler(this.m_picImage_MouseLeave);
			this.m_picImage.MouseDown += new MouseEventHandler(m_picImage_MouseDown);
			// 
			// m_picImold
			// 
			this.m_picImold.BackColor = Color.Transparent;
			this.m_picImold.Location = new System.Drawing.Point(24, 40);
			this.m_picImold.Name = "m_picImold";
			this.m_picImold.Size = new Size(88, 56);
			this.m_picImold.TabIndex = 0;
			this.m_picImold.TabStop = false;
			this.m_picImold.Visible = false;
			// 
			// ImageDrawer
			// 
			this.AutoScroll = true;
			this.BackColor = Color.White;
			this.Controls.Add(this.m_picImage);
			this.Controls.Add(this.m_picImold);
			this.Name = "ImageDrawer";
			this.ResumeLayout(false);

		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		#endregion
	}

}
