/*
 * Provides static drawing helpers that mix GDI+ objects with raw Win32 GDI calls. The colour
 * members forward to ColorUtil, and a few HSB and HSL overloads first go through this class's own
 * RGB converters. GetFont parses a comma-separated font description, GetInverted flips a solid
 * brush's colour, and GetCodec picks an image encoder by file extension. GetFontDescr, DrawText
 * and MeasureText share one pattern: obtain a device context, select a font and the MM_TEXT
 * mapping mode into it, do the work, then restore the previous objects before any handle is
 * deleted. The DrawText overloads funnel into the raw-handle version, and each overload that
 * creates a font handle deletes it after that call returns.
 */
using System;
using System.Runtime.InteropServices;

using System.Drawing;
using System.Drawing.Imaging;

using System.IO;
using System.Xml.Serialization;

using DALDELIO.Win32;

using RGB = DALDELIO.Drawing.RGB;
using HSB = DALDELIO.Drawing.HSB;
using HSL = DALDELIO.Drawing.HSL;
using CMYK = DALDELIO.Drawing.CMYK;
using YUV = DALDELIO.Drawing.YUV;

namespace DALDELIO.Drawing
{
	public static class DrawingUtil
	{
		#region Color-related methods
		/// <summary>
		/// The members in this region add no logic of their own: the struct overloads unpack fields
		/// (R/G/B, H/S/B, H/S/L) and hand them to ColorUtil, and the rest pass their arguments
		/// straight through.
		/// </summary>
		[System.Obsolete("Use ColorUtil instead")]
		public static string GetRGB(Color color)
		{
			return ColorUtil.GetRGB(color);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static string GetArgb(Color color)
		{
			return ColorUtil.GetArgb(color);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static string GetHtmlColor(Color color)
		{
			return ColorUtil.GetHtmlColor(color);
		}
		[System.Obsolete("Use ColorUtil instead")]
		public static Color GetColor(string s)
		{
			return ColorUtil.GetColor(s);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static Color GetColor(string s, Color dflt)
		{
			return ColorUtil.GetColor(s, dflt);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static Color GetColor(ConsoleColor co)
		{
			return ColorUtil.GetColor(co);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static ConsoleColor GetColor(Color co)
		{
			return ColorUtil.GetColor(co);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static string GetColorString(Color co)
		{
			return ColorUtil.GetColorString(co);
		}

		#region Colors conversions
		[System.Obsolete("Use ColorUtil instead")]
		public static RGB ColorToRGB(Color color)
		{
			return ColorUtil.ColorToRGB(color);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB ColorToHSB(Color color)
		{
			// The Color argument is turned into an RGB value by the explicit conversion the RGB
			// type supplies, and only then passed to the RGB-based converter.
			return ColorUtil.RGBToHSB((RGB)color);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL ColorToHSL(Color color)
		{
			return ColorUtil.RGBToHSL((RGB)color);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK ColorToCMYK(Color color)
		{
			return ColorUtil.RGBToCMYK((RGB)color);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV ColorToYUV(Color color)
		{
			return ColorUtil.RGBToYUV((RGB)color);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static Color RGBToColor(RGB rgb)
		{
			return ColorUtil.RGBToColor(rgb);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB RGBToHSB(RGB rgb)
		{
			return ColorUtil.RGBToHSB(rgb.R, rgb.G, rgb.B);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB RGBToHSB(int r, int g, int b)
		{
			return ColorUtil.RGBToHSB(r, g, b);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL RGBToHSL(RGB rgb)
		{
			return ColorUtil.RGBToHSL(rgb.R, rgb.G, rgb.B);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL RGBToHSL(int r, int g, int b)
		{
			return ColorUtil.RGBToHSL(r, g, b);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK RGBToCMYK(RGB rgb)
		{
			return ColorUtil.RGBToCMYK(rgb.R, rgb.G, rgb.B);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK RGBToCMYK(int r, int g, int b)
		{
			return ColorUtil.RGBToCMYK(r, g, b);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV RGBToYUV(RGB rgb)
		{
			return ColorUtil.RGBToYUV(rgb.R, rgb.G, rgb.B);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV RGBToYUV(int r, int g, int b)
		{
			 return ColorUtil.RGBToYUV(r, g, b);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static Color HSBToColor(HSB hsb)
		{
			// Converts in two steps: this class's HSBToRGB produces an RGB value, and that value's
			// ToColor builds the Color.
			return HSBToRGB(hsb).ToColor();
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static RGB HSBToRGB(HSB hsb)
		{
			return ColorUtil.HSBToRGB(hsb.H, hsb.S, hsb.B);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static RGB HSBToRGB(double h, double s, double b)
		{
			return ColorUtil.HSBToRGB(h, s, b);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL HSBToHSL(HSB hsb)
		{
			return ColorUtil.HSBToHSL(hsb.H, hsb.S, hsb.B);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL HSBToHSL(double h, double s, double b)
		{
			// The HSB-to-HSL result is reached through RGB, so it matches what HSBToRGB followed
			// by RGBToHSL gives for the same inputs.
			return ColorUtil.RGBToHSL(HSBToRGB(h, s, b));
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK HSBToCMYK(HSB hsb)
		{
			return ColorUtil.HSBToCMYK(hsb.H, hsb.S, hsb.B);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK HSBToCMYK(double h, double s, double b)
		{
			// Same route through RGB as the HSL case above, ending in the RGB-to-CMYK converter.
			return ColorUtil.RGBToCMYK(HSBToRGB(h, s, b));
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV HSBToYUV(HSB hsb)
		{
			return ColorUtil.HSBToYUV(hsb.H, hsb.S, hsb.B);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV HSBToYUV(double h, double s, double b)
		{
			return ColorUtil.RGBToYUV(HSBToRGB(h, s, b));
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static Color HSLToColor(HSL hsl)
		{
			return ColorUtil.HSLToColor(hsl);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static RGB HSLToRGB(HSL hsl)
		{
			return ColorUtil.HSLToRGB(hsl.H, hsl.S, hsl.L);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static RGB HSLToRGB(double h, double s, double l)
		{
			return ColorUtil.HSLToRGB(h, s, l);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB HSLToHSB(HSL hsl)
		{
			return ColorUtil.HSLToHSB(hsl.H, hsl.S, hsl.L);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB HSLToHSB(double h, double s, double l)
		{
			// HSL to HSB also passes through RGB, using this class's HSLToRGB first.
			return ColorUtil.RGBToHSB(HSLToRGB(h, s, l));
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK HSLToCMYK(HSL hsl)
		{
			return ColorUtil.HSLToCMYK(hsl.H, hsl.S, hsl.L);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK HSLToCMYK(double h, double s, double l)
		{
			return ColorUtil.HSLToCMYK(h, s, l);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV HSLToYUV(HSL hsl)
		{
			return ColorUtil.HSLToYUV(hsl);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV HSLToYUV(double h, double s, double l)
		{
			return ColorUtil.HSLToYUV(h, s, l);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static Color CMYKToColor(CMYK cmyk)
		{
			return ColorUtil.CMYKToColor(cmyk);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static RGB CMYKToRGB(CMYK cmyk)
		{
			return ColorUtil.CMYKToRGB(cmyk);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static RGB CMYKToRGB(double c, double y, double m, double k)
		{
			// The four values are forwarded in the order they are received, c, y, m, k.
			return ColorUtil.CMYKToRGB(c, y, m, k);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB CMYKToHSB(CMYK cmyk)
		{
			return ColorUtil.CMYKToHSB(cmyk);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB CMYKToHSB(double c, double y, double m, double k)
		{
			return ColorUtil.CMYKToHSB(c, y, m, k);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL CMYKToHSL(CMYK cmyk)
		{
			return ColorUtil.CMYKToHSL(cmyk);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL CMYKToHSL(double c, double y, double m, double k)
		{
			return ColorUtil.CMYKToHSL(c, y, m, k);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV CMYKToYUV(CMYK cmyk)
		{
			return ColorUtil.CMYKToYUV(cmyk);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static YUV CMYKToYUV(double c, double y, double m, double k)
		{
			return ColorUtil.CMYKToYUV(c, y, m, k);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static Color YUVToColor(YUV yuv)
		{
			return ColorUtil.YUVToColor(yuv);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static RGB YUVToRGB(YUV yuv)
		{
			return ColorUtil.YUVToRGB(yuv);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static RGB YUVToRGB(double y, double u, double v)
		{
			return ColorUtil.YUVToRGB(y, u, v);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB YUVToHSB(YUV yuv)
		{
			return ColorUtil.YUVToHSB(yuv);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSB YUVToHSB(double y, double u, double v)
		{
			return ColorUtil.YUVToHSB(y, u, v);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL YUVToHSL(YUV yuv)
		{
			return ColorUtil.YUVToHSL(yuv);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static HSL YUVToHSL(double y, double u, double v)
		{
			return ColorUtil.YUVToHSL(y, u, v);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK YUVToCMYK(YUV yuv)
		{
			return ColorUtil.YUVToCMYK(yuv);
		}

		[System.Obsolete("Use ColorUtil instead")]
		public static CMYK YUVToCMYK(double y, double u, double v)
		{
			return ColorUtil.YUVToCMYK(y, u, v);
		}
		#endregion

		/// <summary>
		///		Calculates a weighted Euclidian color distance.
		/// </summary>
		///<param name="rgb0">The first color</param>
		///<param name="rgb1">The secund color</param>
		[System.Obsolete("Use ColorUtil instead")]
		public static int WeightedEuclidianColorDistance(int rgb0, int rgb1)
		{
			// Both packed int colours go unchanged to ColorUtil, so the distance scale is whatever
			// that method defines.
			return ColorUtil.WeightedEuclidianColorDistance(rgb0, rgb1);
		}
		
		/// <summary>
		///		Calculates a weighted Euclidian color distance.
		/// </summary>
		///<param name="c0">The first color</param>
		///<param name="c1">The secund color</param>
		[System.Obsolete("Use ColorUtil instead")]
		public static int WeightedEuclidianColorDistance(Color c0, Color c1)
		{
			return ColorUtil.WeightedEuclidianColorDistance(c0, c1);
		}
		#endregion

		#region Font-related methods
		/// <summary>
		///		Create a font from string in the form "font family, size, style"
		///		Font style: bold, italic or underline
		/// </summary>
		/// <param name="text">String of the form "font family, size, style"</param>
		/// <returns>The requested font or Arial 10</returns>
		public static Font GetFont(string text)
		{
			// A null text throws here from Split; there is no null check before it.
			string[] all=text.Split(new char[] {','});

			//Font.
			string fontName="Arial";
			// Split on a non-null string returns at least one element, so this branch is taken for
			// any text; an empty text yields an empty family name rather than Arial.
			if(all.Length>0)
			{
				fontName=all[0].Trim();
			}

			//Font size
			float fontSize=10;
			if(all.Length>1)
			{
				try
				{
					// The size is parsed with the invariant culture, so "10.5" is read the same way
					// everywhere; a failed parse keeps size 10 silently. The comma in the text is
					// already the field separator, so fractional sizes always use a period.
					fontSize=float.Parse(all[1], System.Globalization.CultureInfo.InvariantCulture);
				}
				catch(Exception)
				{
				}
			}

			//Font style
			FontStyle fontStyle=FontStyle.Regular;

			// Only the first letter of the trimmed, lower-cased third field matters, so "Bold",
			// "b" and "BOLD" all give Bold. One style is chosen, never a combination, an unknown
			// letter keeps Regular, and fields past the third are ignored. Example: "Tahoma, 9.5,
			// Italic" gives Tahoma at 9.5 points, italic.
			if(all.Length>2)
			{
				string ft=all[2].Trim().ToLowerInvariant();
				if(ft.StartsWith("b"))
				{
					fontStyle = System.Drawing.FontStyle.Bold;
				}
				else if(ft.StartsWith("i"))
				{
					fontStyle = System.Drawing.FontStyle.Italic;
				}
				else if(ft.StartsWith("u"))
				{
					fontStyle = System.Drawing.FontStyle.Underline;
				}
			}
			return new Font(fontName, fontSize, fontStyle);
		}
		#endregion

		#region Miscellaneous drawing-related
		public static Brush GetInverted(Brush brush)
		{
			// Any brush that is not a SolidBrush, such as a gradient or texture brush, comes back
			// as the same instance, unchanged.
			SolidBrush sb=brush as SolidBrush;
			if(sb==null)
			{
				return brush;
			}
			Color color=sb.Color;
			// XOR with 0xff equals 255 minus the channel, so R=30 becomes 225 and G=255 becomes 0.
			byte r=(byte)(color.R^0xff);
			byte g=(byte)(color.G^0xff);
			byte b=(byte)(color.B^0xff);
			// Color.FromArgb with three channels gives an opaque colour, so any alpha of the input
			// is dropped. A new brush is created on each call, and the caller owns its disposal.
			return new System.Drawing.SolidBrush(Color.FromArgb(r,g,b));
		}
		#endregion

		#region Images-related methods
		public static ImageCodecInfo GetCodec(string fname)
		{
			// For "photo.PNG" the extension becomes "png" after the dot is stripped below.
			string ext=Path.GetExtension(fname).ToLowerInvariant();
			if(StdLib.IsNullOrEmpty(ext))
			{
				// A name with no extension is used whole as the extension, so a bare "jpg" also
				// selects a codec.
				ext=fname.ToLowerInvariant();
			}
			else if(ext.StartsWith("."))
			{
				ext=ext.Substring(1);
			}

			foreach(ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
			{
				// This is a substring search over the encoder's extension list, which GDI+ reports
				// as text like "*.BMP;*.DIB;*.RLE". The first encoder whose list contains the text
				// wins, and the method returns null when none matches.
				if(ici.FilenameExtension.ToLowerInvariant().IndexOf(ext)!=-1)
				{
					return ici;
				}
			}
			return null;
		}
		#endregion

		#region OutlineTextMetrics
		/// <summary>
		///		Gets font metrics.
		/// </summary>
		/// <param name="font">System.Drawing.Font object</param>
		/// <returns>The font metrics</returns>
		public static OUTLINETEXTMETRIC GetFontDescr(Font font)
		{
			// IntPtr.Zero asks for a memory DC compatible with the current screen; the font
			// metrics are read against it.
			IntPtr dc=Win32API.CreateCompatibleDC(IntPtr.Zero);

			// Gets font metrics.
			IntPtr hfont=font.ToHfont();
			// The previous font is kept so it can be selected back before hfont is deleted in the
			// finally block. GDI objects should be deselected before DeleteObject.
			IntPtr currentFont=Win32API.SelectObject(dc, hfont);
			Win32MapMode currentMapMode=Win32API.SetMapMode(dc, Win32MapMode.MM_TEXT); // For normal text extents, use MM_TEXT

			IntPtr metricsBuffer=IntPtr.Zero;
			try
			{
				// Gets the size in bytes of our structures
				int dwSize=Win32API.GetOutlineTextMetrics(dc, 0, IntPtr.Zero);
				// A size below 1 means GDI could not produce outline metrics for this font, and
				// the method returns null. The finally block still runs, and FreeCoTaskMem accepts
				// the still-zero buffer pointer.
				if(dwSize<1)
				{
					return null;
				}

				// Alloc buffers, specify OUTLINETEXTMETRIC structure
				metricsBuffer=Marshal.AllocCoTaskMem(dwSize);
				// The first field of the structure is its own size, and it must be filled in
				// before the buffer is handed to GDI.
				Marshal.WriteInt32(metricsBuffer, dwSize);

				// Gets full informations
				int dw2=Win32API.GetOutlineTextMetrics(dc, dwSize, metricsBuffer);
				// The fill call has to report the same size as the sizing call; any other result
				// is treated as failure and returns null.
				if(dwSize!=dw2)
				{
					return null;
				}

				// The finally block frees the buffer as soon as this constructor returns, so the
				// constructor must read everything it needs from the pointer while it runs.
				return new OUTLINETEXTMETRIC(metricsBuffer);
			}
			finally
			{
				// Release buffers
				Marshal.FreeCoTaskMem(metricsBuffer);

				// Restore Win32 objects
				Win32API.SelectObject(dc, currentFont);
				// Restoring the old font and mapping mode before DeleteObject and DeleteDC keeps
				// the created font unselected when it is deleted.
				Win32API.SetMapMode(dc, currentMapMode);
				Win32API.DeleteObject(hfont);
				Win32API.DeleteDC(dc);
			}
		}
		#endregion

		#region DrawText-related methods
		public static void DrawText(Graphics g, string text, Font font, Color fcolor, Color bcolor)
		{
			// This overload uses origin (0,0); the overloads without a mode use OPAQUE.
			DrawText(g, text, font, fcolor, bcolor, 0, 0);
		}

		public static void DrawText(Graphics g, string text, Font font, Color fcolor, Color bcolor, Win32BackgroundMode mode)
		{
			DrawText(g, text, font, fcolor, bcolor, 0, 0, mode);
		}

		public static void DrawText(Graphics g, string text, Font font, Color fcolor, Color bcolor, int x, int y)
		{
			DrawText(g, text, font, fcolor, bcolor, x, y, Win32BackgroundMode.OPAQUE);
		}

		public static void DrawText(Graphics g, string text, Font font, Color fcolor, Color bcolor, int x, int y, Win32BackgroundMode mode)
		{
			// A GDI font handle is created per call from the managed Font and deleted once the
			// raw-handle overload has restored the DC's previous font.
			IntPtr lfont=font.ToHfont();
			DrawText(g, text, lfont, fcolor, bcolor, x, y, mode);
			Win32API.DeleteObject(lfont);
		}

		public static void DrawText(Graphics g, string text, LOGFONT font, Color fcolor, Color bcolor)
		{
			DrawText(g, text, font, fcolor, bcolor, 0, 0);
		}
		public static void DrawText(Graphics g, string text, LOGFONT font, Color fcolor, Color bcolor, int x, int y)
		{
			// Same pattern for a LOGFONT: CreateFontIndirect builds the handle, and it is deleted
			// after drawing.
			IntPtr lfont=Win32API.CreateFontIndirect(font);
			DrawText(g, text, lfont, fcolor, bcolor, x, y);
			Win32API.DeleteObject(lfont);
		}

		public static void DrawText(Graphics g, string text, IntPtr lfont, Color fcolor, Color bcolor, int x, int y)
		{
			DrawText(g, text, lfont, fcolor, bcolor, x, y, Win32BackgroundMode.OPAQUE);
		}

		public static void DrawText(Graphics g, string text, IntPtr lfont, Color fcolor, Color bcolor, int x, int y, Win32BackgroundMode mode)
		{
			// While the HDC is held, the Graphics object is locked for GDI+ drawing; it becomes
			// usable again only after ReleaseHdc at the end.
			IntPtr hdc=g.GetHdc();

			RGBTRIPLE rgbbg=new RGBTRIPLE(bcolor);
			RGBTRIPLE rgbfg=new RGBTRIPLE(fcolor);

			// Each Set call returns the previous value, and these values are used below to put the
			// DC back as it was.
			int obgcolor=Win32API.SetBkColor(hdc, rgbbg);
			int ofgcolor=Win32API.SetTextColor(hdc, rgbfg);

			IntPtr ofont=Win32API.SelectObject(hdc, lfont);
			Win32MapMode omapmode=Win32API.SetMapMode(hdc, Win32MapMode.MM_TEXT);

			// OPAQUE fills the text cell with bcolor, while TRANSPARENT leaves whatever is already
			// drawn behind the glyphs.
			Win32BackgroundMode obgmode=Win32API.SetBkMode(hdc, mode);

			SIZE sz=new SIZE();
			Win32API.GetTextExtent(hdc, text, text.Length, sz);;

			// The rectangle is exactly the measured extent at (x,y). For x=10, y=5 and an extent
			// of 40x12 it spans (10,5) to (50,17).
			RECT rc=new RECT();
			rc.Left=x;
			rc.Top=y;
			rc.Right=x+sz.cx;
			rc.Bottom=y+sz.cy;

			// A length of -1 lets DrawText find the end of the string itself. DT_NOPREFIX draws
			// "&" literally instead of treating it as an underline marker.
			Win32API.DrawText(hdc, text, -1, rc, Win32DrawTextFlags.DT_NOPREFIX);

			Win32API.SetBkColor(hdc, obgcolor);
			Win32API.SetBkColor(hdc, obgcolor);
			Win32API.SetTextColor(hdc, ofgcolor);

			Win32API.SetBkMode(hdc, obgmode);
			Win32API.SetMapMode(hdc, omapmode);
			// Selecting the old font back releases lfont from the DC, so callers that created it
			// can delete it right after this returns.
			Win32API.SelectObject(hdc, ofont);

			g.ReleaseHdc(hdc);
		}

		public static Size MeasureText(Graphics g, Font font, string text)
		{
			// The Graphics argument is not used, so the size comes from a screen-compatible DC and
			// not from g's own device or transform.
			return MeasureText(font, text);
		}

		public static Size MeasureText(Font font, string text)
		{
			// Compatible device context.
			IntPtr hdc=Win32API.CreateCompatibleDC(Win32Messages.HWND_DESKTOP);
			// Select fonts to compatible device context
			IntPtr hfont=font.ToHfont();
			IntPtr currentFont=Win32API.SelectObject(hdc, hfont);

			Win32MapMode currentMapMode=Win32API.SetMapMode(hdc, Win32MapMode.MM_TEXT);
			SIZE sz=new SIZE();
			Win32API.GetTextExtent(hdc, text, text.Length, sz);

			// Restore Win32 objects
			Win32API.SelectObject(hdc, currentFont);
			Win32API.SetMapMode(hdc, currentMapMode);
			Win32API.DeleteObject(hfont);
			Win32API.DeleteDC(hdc);

			// Under MM_TEXT the extent is in device pixels. The cx and cy values become width and
			// height.
			return new Size(sz.cx, sz.cy);
		}
		#endregion
	}
}
