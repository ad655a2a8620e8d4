/*
 * Converts colors between System.Drawing.Color, several text forms, console colors, and the RGB,
 * HSB, HSL, CMYK and YUV model types. Text parsing tries the forms in a fixed order and returns a
 * caller-given default on failure. Nearly every model-to-model conversion goes through RGB in two
 * steps, so any rounding in the RGB step carries into the result. Each overload that takes a model
 * object unpacks its fields and calls the overload that takes scalars. All members are static and
 * share no state.
 */
using System;
using System.Drawing;

using static DALDELIO.Shared;

namespace DALDELIO.Drawing
{
	public static class ColorUtil
	{
		#region gettetrs
		
		/// <summary>
		/// convert a Color object to a RGB string representation as required by
		/// some LaTeX packages
		/// </summary>
	
		public static string GetRGB(Color color)
		{
			// Each channel becomes two uppercase hex digits and alpha is dropped; for R=255,
			// G=128, B=0 the result is "FF8000".
			string s1 = string.Format("{0:X2}" , color.R);
			string s2 = string.Format("{0:X2}" , color.G);
			string s3 = string.Format("{0:X2}" , color.B);
			
			return s1 + s2 + s3;
		}
		
		/// <summary>
		/// convert a Color object to a A|RGB string representation as required by
		/// some LaTeX packages
		/// </summary>

		public static string GetArgb(Color color)
		{
			// Alpha comes first; the same orange at half alpha (A=128) gives "80FF8000".
			string s0 = string.Format("{0:X2}" , color.A);
			string s1 = string.Format("{0:X2}" , color.R);
			string s2 = string.Format("{0:X2}" , color.G);
			string s3 = string.Format("{0:X2}" , color.B);
			
			return s0 + s1 + s2 + s3;
		}
		
		/// <summary>
		/// convert a Color object to a #RRGGBB string representation as required by
		/// web standards and applications
		/// </summary>
		public static string GetHtmlColor(Color color)
		{
			// Same digits as GetRGB with a leading "#", so the orange above gives "#FF8000".
			string s1 = string.Format("{0:X2}" , color.R);
			string s2 = string.Format("{0:X2}" , color.G);
			string s3 = string.Format("{0:X2}" , color.B);
			
			return "#" + s1 + s2 + s3;
		}
		
		/// <summary>
		/// Packs the color into one int with alpha in the top byte, so opaque colors give negative
		/// values.
		/// </summary>
		public static int ToArgb(Color co) { return co.ToArgb(); }
		
		#endregion
		
		
		
		#region convert from string
	
		/// <summary>
		/// Uses white as the fallback for input that cannot be read.
		/// </summary>
		public static Color GetColor(string s)
		{
			return GetColor(s, Color.White);
		}
		
		/// <summary>
		/// The forms are tried in this order: empty, color name, comma list, then a number in hex
		/// or decimal; the first match decides.
		/// </summary>
		public static Color GetColor(string s, Color dflt)
		{
			if (StdLib.IsNullOrEmpty(s))
				return dflt;
			
			// For a name it does not know, Color.FromName returns a color whose IsKnownColor is
			// false, so the code goes on to the numeric forms.
			Color co = Color.FromName(s);
			
			if (co.IsKnownColor)
				return co;
			
			if (s.IndexOf(",") != -1)
			{
				string[] ss = s.Split(',');
				int l = ss.Length;
				
				// Only "r,g,b" or "a,r,g,b" are accepted; "1,2" or "1,2,3,4,5" fall back to the
				// default.
				if (l > 4 || l < 3)
				{
					Tracer.Debug("DrawingUtil: invalid color representation [a,]r,g,b: '{0}'", s);
					return dflt;
				}
				
				int a = 255;
				
				if (l == 4)
					a = StdLib.ConvertTo<int>(ss[0], 255);
				
				// Indexing from the end picks the last three parts, so the same lines read both
				// the three-part and the four-part form; 0 is given to StdLib.ConvertTo as the
				// fallback for each channel and 255 for alpha.
				int r = StdLib.ConvertTo<int>(ss[l-3], 0);
				int g = StdLib.ConvertTo<int>(ss[l-2], 0);
				int b = StdLib.ConvertTo<int>(ss[l-1], 0);
				
				// Color.FromArgb throws for any part outside 0..255, and this call is not inside
				// the try below, so such an exception reaches the caller.
				return Color.FromArgb(a, r, g, b);
			}
			
			try
			{
				int c = 0;
				
				// "0x" takes hex digits as a full ARGB word, so "0xFFFF0000" is opaque red while
				// "0xFF0000" has alpha 0.
				if (s.StartsWith("0x") || s.StartsWith("0X"))
					c = int.Parse(s.Substring(2), System.Globalization.NumberStyles.HexNumber);
				else if (s.StartsWith("#"))
				{
					c = int.Parse(s.Substring(1), System.Globalization.NumberStyles.HexNumber);
					// Only six digits set alpha to FF; "#80FF0000" keeps its own alpha of 0x80.
					if (s.Length == 7)
						c |= unchecked((int)0xFF000000);
				}
				else
					c = int.Parse(s, System.Globalization.NumberStyles.Integer);
				
				// The value is taken as a full ARGB word, except that "#" with six hex digits such
				// as "#FF0000" is read as an opaque RGB color.
				return Color.FromArgb(c);
			}
			catch (Exception ex)
			{
				// Bad digits, or more than eight hex digits (overflow), land here and give the
				// default.
				Tracer.Write(ex, "DrawingUtil: error converting into a number color value '{0}'", s);
				return dflt;
			}
		}
		
		#endregion
		
		#region convert from int
		
		public static Color FromArgb(int argb) { return Color.FromArgb(argb); }

		
		#endregion
		
		#region convert from/to well known colors
		
		/// <summary>
		/// Maps each console color to a fixed Color; any value not listed becomes black.
		/// </summary>
		public static Color GetColor(System.ConsoleColor co)
		{
			switch(co)
			{	
				case ConsoleColor.Black			: return Color.Black;
				case ConsoleColor.DarkBlue		: return Color.Navy;
				case ConsoleColor.DarkGreen		: return Color.Green;
				case ConsoleColor.DarkCyan		: return Color.Cyan;
				case ConsoleColor.DarkRed		: return Color.Red;
				case ConsoleColor.DarkMagenta	: return Color.Magenta;
				case ConsoleColor.DarkYellow	: return Color.Brown;
				case ConsoleColor.Gray			: return Color.Gray;
				case ConsoleColor.DarkGray		: return Color.DarkGray;
				case ConsoleColor.Blue			: return Color.LightBlue;
				case ConsoleColor.Green			: return Color.LightGreen;
				case ConsoleColor.Cyan			: return Color.LightCyan;
				case ConsoleColor.Red			: return Color.Pink;
				case ConsoleColor.Magenta		: return Color.Purple;
				case ConsoleColor.Yellow		: return Color.Yellow;
				case ConsoleColor.White			: return Color.White;
			}
			
			return Color.Black;
		}
		
		/// <summary>
		/// Matches only by Color equality, which also compares the known-color state, so
		/// Color.FromArgb(255, 0, 0) does not equal Color.Red and yields Black.
		/// </summary>
		public static ConsoleColor GetColor(Color co)
		{
			if		(co == Color.Black)		return ConsoleColor.Black;
			else if (co == Color.Navy)		return ConsoleColor.DarkBlue;
			else if (co == Color.Green)		return ConsoleColor.DarkGreen;
			else if (co == Color.Cyan)		return ConsoleColor.DarkCyan;
			else if (co == Color.Red)		return ConsoleColor.DarkRed;
			else if (co == Color.Magenta)	return ConsoleColor.DarkMagenta;
			else if (co == Color.Brown)		return ConsoleColor.DarkYellow;
			else if (co == Color.Gray)		return ConsoleColor.Gray;
			else if (co == Color.DarkGray)	return ConsoleColor.DarkGray;
			else if (co == Color.LightBlue)	return ConsoleColor.Blue;
			else if (co == Color.LightGreen)return ConsoleColor.Green;
			else if (co == Color.LightCyan)	return ConsoleColor.Cyan;
			else if (co == Color.Pink)		return ConsoleColor.Red;
			else if (co == Color.Purple)	return ConsoleColor.Magenta;
			else if (co == Color.Yellow)	return ConsoleColor.Yellow;
			else if (co == Color.White)		return ConsoleColor.White;
			
			return ConsoleColor.Black;
			
		}
		
		
		#endregion
		
		#region convert to/from string
		
		public static string GetColorString(Color co)
		{
			// A color built from numbers is not a known color and is written as "0x" plus its ARGB
			// hex, for example "0xFFFF0000" for opaque red, a form GetColor reads back through its
			// "0x" branch.
			if (co.IsKnownColor)
				return co.Name;
			else
				return string.Format("0x{0:X}", co.ToArgb());
		}
		
		#endregion
		
		#region convert from

		/// <summary>
		/// The HSB, HSL, CMYK and YUV conversions below first turn the Color into RGB and then call
		/// the matching RGB method.
		/// </summary>
		public static RGB ColorToRGB(Color color)
		{
			return new RGB(color);
		}
		
		public static HSB ColorToHSB(Color color)
		{
			return RGBToHSB((RGB)color);
		}
		
		public static HSL ColorToHSL(Color color)
		{
			return RGBToHSL((RGB)color);
		}

                public static CMYK ColorToCMYK(Color color)
                {
			return RGBToCMYK((RGB)color);
                }

		public static YUV ColorToYUV(Color color)
		{
			return RGBToYUV((RGB)color);
		}
		
		
		#endregion
		
		#region convert to
		
		public static Color RGBToColor(RGB rgb)
		{
			// Alpha is set to 255; components outside 0..255 make Color.FromArgb throw.
			return Color.FromArgb(rgb.R, rgb.G, rgb.B);
		}
		
		
		/// <summary>
		/// Convert RGB to HSB
		/// </summary>
		public static HSB RGBToHSB(RGB rgb)
		{
                        return RGBToHSB(rgb.R, rgb.G, rgb.B);
		}
		
		/// <summary>
		/// Convert RGB to HSB
		/// </summary>
		/// <param name="r">red value (0 to 255)</param>
		/// <param name="g">green value (0 to 255)</param>
		/// <param name="b">blue value (0 to 255)</param>
		public static HSB RGBToHSB(int r, int g, int b)
		{
			// normalize red-green-blue values
			double R = (double)r / 255;
			// Channels are scaled to 0..1, so the brightness returned is the largest scaled
			// channel.
			double G = (double)g / 255;
			double B = (double)b / 255;

			double maxVal = Math.Max(R, Math.Max( G, B));
			double minVal = Math.Min( R, Math.Min( G, B));

			double h = 0;
			
			// Hue in degrees from the largest channel; a gray always takes this first branch
			// because R is a maximum and G >= B, and the inner check keeps its hue at 0 instead of
			// dividing by zero.
			if(maxVal == R && G >= B)
			{
				if(maxVal != minVal)
					h = 60 * (G-B)/(maxVal-minVal);
			}
			else if(maxVal == R && G < B)
			{
				// Adding 360 keeps hues between magenta and red positive, for example r=255, g=0,
				// b=128 gives about 330.
				h = 60 * (G-B)/(maxVal-minVal) + 360;
			}
			else if(maxVal == G)
			{
				h = 60 * (B-R)/(maxVal-minVal) + 120;
			}
			else if(maxVal == B)
			{
				// Pure blue (0,0,255) gives 60*0/1+240 = 240.
				h = 60 * (R-G)/(maxVal-minVal) + 240;
			}
			
			// Saturation is 1 - min/max, and black is set to 0 to avoid dividing by zero; pure red
			// gives h=0, s=1, brightness 1.
			double s = maxVal == 0 ? 0.0 : ( 1.0 - (double)minVal/(double)maxVal );
			
			return new HSB(h, s, maxVal);
		}

		
		
		/// <summary>
		/// Convert RGB to HSL
		/// </summary>
		public static HSL RGBToHSL(RGB rgb)
		{
			return RGBToHSL(rgb.R, rgb.G, rgb.B);
		}
		
		/// <summary>
		/// Convert RGB to HSL
		/// </summary>
		/// <param name="r">red value (0 to 255)</param>
		/// <param name="g">green value (0 to 255)</param>
		/// <param name="b">blue value (0 to 255)</param>
		public static HSL RGBToHSL(int r, int g, int b)
		{
      			// Same hue formula as RGBToHSB, but lightness is the mean of the largest and
      			// smallest scaled channel.
      			double var_R = ( (double)r / 255 );			//Where RGB values = 0 ÷ 255
      			double var_G = ( (double)g / 255 );
      			double var_B = ( (double)b  / 255 );

			double var_Min = Math.Min(var_R, Math.Min(var_G, var_B));    //Min. value of RGB
			double var_Max = Math.Max(var_R, Math.Max(var_G, var_B));    //Max. value of RGB
			double var_Delta = var_Max - var_Min;                       	//Delta RGB value

			//Luminance
			double L = ( var_Max + var_Min ) / 2;

			double H = 0;

			//HUE
			if( var_Delta == 0 )                     	//This is a gray, no chroma...
			{
				H = 0;
			}                        		
			else{
				if(var_Max == var_R && var_G >= var_B)
				{
					if(var_Max != var_Min)
						H = 60 * (var_G-var_B)/(var_Max-var_Min);
				}
				else if(var_Max == var_R && var_G < var_B)
				{
					H = 60 * (var_G-var_B)/(var_Max-var_Min) + 360;
				}
				else if(var_Max == var_G)
				{
					H = 60 * (var_B-var_R)/(var_Max-var_Min) + 120;
				}
				else if(var_Max == var_B)
				{
					H = 60 * (var_R-var_G)/(var_Max-var_Min) + 240;
				}
			}

     			//Saturation
			double S = 0;
			// Grays and black get zero saturation, which also avoids a zero denominator below.
			if(L == 0 || var_Max == var_Min)
			{
				S = 0;
			}
			else
			{
				// The denominator depends on which half of the lightness range L is in; pure red
				// has L=0.5 and gets S=(1-0)/(1+0)=1.
				if(0 < L && L <= 0.5)
					S = (var_Max-var_Min)/(var_Max+var_Min);
				else if(L > 0.5)
					S = (var_Max-var_Min)/(2-(var_Max+var_Min));
			}
			
			return new HSL(H, S, L);
		}

                /// <summary>
                /// Convert RGB to CMYK
                /// </summary>
		public static CMYK RGBToCMYK(RGB rgb)
		{
			return RGBToCMYK(rgb.R, rgb.G, rgb.B);
		}
		
		/// <summary>
		/// Convert RGB to CMYK
		/// </summary>
		/// <param name="r">red value (0 to 255)</param>
		/// <param name="g">green value (0 to 255)</param>
		/// <param name="b">blue value (0 to 255)</param>
		public static CMYK RGBToCMYK(int r, int g, int b)
		{
			// Each ink is the complement of its channel, scaled to 0..1.
			double C = ((double)(255-r))/255.0;
			double M = ((double)(255-g))/255.0;
			double Y = ((double)(255-b))/255.0;

			double K=1;

			// Determine minimum value
			// Black ink is based on the amount of white 'light' in the 
			// projected color.  More white means less amount of black.

			if(C<K)
				K=C;
			// K starts at 1 and ends as the smallest of C, M and Y, that is, the ink shared by all
			// three.
			if(M<K)
				K=M;
			if(Y<K)
				K=Y;

			// If our minimum is 1, then there is no light projected
			if(Mathematics.MathLib.IsZero(1-K))
			{
				// When K is 1 (input black), the division below would be by zero, so pure black
				// ink is returned.
				return new CMYK(0 ,0 ,0 , 1);
			}
			else
			{
				// The shared black is removed from each ink; for r=255, g=128, b=0: K=0, c=0, m
				// about 0.498, y=1.
				double c = (C-K)/(1-K);
				double y = (Y-K)/(1-K);
				double m = (M-K)/(1-K);
				
				return new CMYK(c, m, y, K);
			}
		}
		
		public static YUV RGBToYUV(RGB rgb)
		{
			return RGBToYUV(rgb.R, rgb.G, rgb.B);
		}

		public static YUV RGBToYUV(int r, int g, int b)
		{
			// Y is the weighted sum of the 0..1 channels; U spans about -0.436..0.436 and V about
			// -0.615..0.615.
			double R = (double) r / 255.0;
			double G = (double) g / 255.0;
			double B = (double) b / 255.0;
				
			// gain figures for PAL
			double dY = 0.299 * R + 0.587 * G + 0.114 * B;
			double dU = -0.147137697516930 * R - 0.288862302483070 * G  + 0.436 * B;
			double dV = 0.615 * R - 0.5149857346647646 * G - 0.10001426533523537 * B;
			
			return new YUV(dY, dU, dV);
		}

		#endregion
		
		#region convert HSB

		public static Color HSBToColor(HSB hsb)
		{
			return HSBToRGB(hsb).ToColor();
		}
		
		public static RGB HSBToRGB(HSB hsb)
		{
			return HSBToRGB(hsb.H, hsb.S, hsb.B);
		}
		
		public static RGB HSBToRGB(double h, double s, double b)
		{
			// Brightness is scaled to 0..255 and truncated, and then used as the largest channel.
			int step = (int) (255 * b);
	
			if (s == 0.0)
				return new RGB(step, step, step);

			// i picks the 60-degree sector of the hue and f the place within it, so h=90, s=1, b=1
			// gives i=1, f=0.5 and then RGB(127, 255, 0).
			double dh = h / 60.0;
			int i = (int)Math.Floor(dh);

			double f = dh - i;

			int es = (int)(step * (1.0 - s));
			int ef = (int)(step * (1.0 - s * f));

			int esth = (int)(step * (1.0 - s * (1.0 - f)));

			switch(i)
			{
				case 0 : return new RGB(step, esth, es);
				case 1 : return new RGB(ef, step, es);
				case 2 : return new RGB(es, step, esth);
				case 3 : return new RGB(es, ef, step);
				case 4 : return new RGB(esth, es, step);
				case 5 : 
				// Sector 6 (h=360) and any index past 5 or below 0 use the sector 5 formula.
				default: return new RGB(step, es, ef);
			}
		}

                public static HSL HSBToHSL(HSB hsb)
                {
                        return HSBToHSL(hsb.H, hsb.S, hsb.B);
                }

                public static HSL HSBToHSL(double h, double s, double b)
                {
			// Goes through integer RGB, so the truncation in HSBToRGB carries into the HSL result.
			return RGBToHSL(HSBToRGB(h, s, b));
                }

                public static CMYK HSBToCMYK(HSB hsb)
                {
                        return HSBToCMYK(hsb.H, hsb.S, hsb.B);
                }

                public static CMYK HSBToCMYK(double h, double s, double b)
                {
			return RGBToCMYK(HSBToRGB(h, s, b));
                }

		public static YUV HSBToYUV(HSB hsb)
		{
			return HSBToYUV(hsb.H, hsb.S, hsb.B);
		}

		public static YUV HSBToYUV(double h, double s, double b)
		{
			return RGBToYUV(HSBToRGB(h, s, b));
		}

		#endregion

		#region convert HSL

		public static Color HSLToColor(HSL hsl)
		{
			return HSLToRGB(hsl).ToColor();
		}

		public static RGB HSLToRGB(HSL hsl)
		{
			return HSLToRGB(hsl.H, hsl.S, hsl.L);
		}
		
		public static RGB HSLToRGB(double h, double s, double l)
		{
			//convert HSL to RGB
			if(s == 0)
			{
				// A gray gets lightness times 255 in every channel, truncated.
				int tmp = (int)(255*l);
				
				return new RGB(tmp, tmp, tmp);
			}
			else
			{
				double t1, t2, tr, tg, tb;

				// t1 and t2 are the upper and lower channel levels that the hue steps between.
				if(l < 0.5)
					t1 = l * (1.0 + s);
				else
					t1 = l + s - l * s;

				t2 = 2 * l - t1;
				
                // Hue is scaled to 0..1 and each channel is offset by a third of a turn.
                double L = h/360;
				tr = L + 0.3333333333333333;
				tg = L;
				tb = L - 0.3333333333333333;
				
				double[] array = new double[] { tr, tg, tb };
				
				for(int i=0; i<3; i++)
				{
					// Each offset is wrapped by one whole turn at most, so the hue must be within
					// one turn of 0..360.
					if(array[i] < 0)
						array[i]++;
					
					if(array[i] > 1)
						array[i]--;

					// Piecewise ramp: rising in the first sixth, t1 up to one half, falling to two
					// thirds, then t2; h=0, s=1, l=0.5 gives t1=1, t2=0 and red (255, 0, 0).
					if(6 * array[i] < 1)
					{
						array[i] = t2 + (t1 - t2) * 6 * array[i];
					}
					else if(2 * array[i] < 1)
					{
						array[i] = t1;
					}
					else if(3 * array[i] < 2)
					{
						array[i] = t2 + (t1 - t2) * (0.6666666666666666 - array[i]) * 6;
					}
					else
					{
						array[i] = t2;
					}

					// Channels leave as doubles scaled to 0..255 and are passed as such to the RGB
					// constructor.
					array[i] = 255 * array[i];
				}
					
				return new RGB(array[0], array[1], array[2]);
			}
		}

                public static HSB HSLToHSB(HSL hsl)
                {
                        return HSLToHSB(hsl.H, hsl.S, hsl.L);
                }

                public static HSB HSLToHSB(double h, double s, double l)
                {
			return RGBToHSB(HSLToRGB(h, s, l));
                }

                public static CMYK HSLToCMYK(HSL hsl)
                {
                        return HSLToCMYK(hsl.H, hsl.S, hsl.L);
                }

                public static CMYK HSLToCMYK(double h, double s, double l)
                {
			return RGBToCMYK(HSLToRGB(h, s, l));
                }

		public static YUV HSLToYUV(HSL hsl)
		{	
			return HSLToYUV(hsl.H, hsl.S, hsl.L);
		}

		public static YUV HSLToYUV(double h, double s, double l)
		{	
			return RGBToYUV(HSLToRGB(h, s, l));
		}

		#endregion
		
		#region convert CMYK

                public static Color CMYKToColor(CMYK cmyk)
                {
                        return CMYKToRGB(cmyk).ToColor();
                }

                public static RGB CMYKToRGB(CMYK cmyk)
                {
			// The scalar overloads take their arguments in the order c, y, m, k, so yellow comes
			// before magenta here.
			return CMYKToRGB(cmyk.C, cmyk.Y, cmyk.M, cmyk.K);
                }

		public static RGB CMYKToRGB(double c, double y, double m, double k)
		{
			// Refreshingly simple compared to HSL!
			//CMYK to RGB conversion
			double R = 255 * (1-c) * (1-k);
			double G = 255 * (1-m) * (1-k);
			double B = 255 * (1-y) * (1-k);
			
			return new RGB(R, G, B);
		}

                public static HSB CMYKToHSB(CMYK cmyk)
                {
                        return CMYKToHSB(cmyk.C, cmyk.Y, cmyk.M, cmyk.K);
                }

                public static HSB CMYKToHSB(double c, double y, double m, double k)
                {
			return RGBToHSB(CMYKToRGB(c, y, m, k));
                }

                public static HSL CMYKToHSL(CMYK cmyk)
                {
                        return CMYKToHSL(cmyk.C, cmyk.Y, cmyk.M, cmyk.K);
                }

                public static HSL CMYKToHSL(double c, double y, double m, double k)
                {
			return RGBToHSL(CMYKToRGB(c, y, m, k));
                }

		public static YUV CMYKToYUV(CMYK cmyk)
		{	
			return CMYKToYUV(cmyk.C, cmyk.Y, cmyk.M, cmyk.K);
		}

		public static YUV CMYKToYUV(double c, double y, double m, double k)
		{	
			return RGBToYUV(CMYKToRGB(c, y, m, k));
		}

		#endregion
		
		#region convert YUV

		public static Color YUVToColor(YUV yuv)
		{
			return YUVToRGB(yuv).ToColor();
		}

		public static RGB YUVToRGB(YUV yuv)
		{
			return YUVToRGB(yuv.Y, yuv.U, yuv.V);
		}

		public static RGB YUVToRGB(double y, double u, double v)
		{
			// Uses the inverse of the coefficients in RGBToYUV and scales the result back to
			// 0..255 as doubles.
			double R = 255 * (y + 1.139837398373983740 * v);
			double G = 255 * (y - 0.394651704358970370 * u - 0.5805986066674976 * v);
			double B = 255 * (y + 2.032110091743119000 * u);
			
			return new RGB(R, G, B);
		}

                public static HSB YUVToHSB(YUV yuv)
                {
                        return YUVToHSB(yuv.Y, yuv.U, yuv.V);
                }

                public static HSB YUVToHSB(double y, double u, double v)
                {
			return RGBToHSB(YUVToRGB(y, u, v));
                }

                public static HSL YUVToHSL(YUV yuv)
                {
                        return YUVToHSL(yuv.Y, yuv.U, yuv.V);
                }

                public static HSL YUVToHSL(double y, double u, double v)
                {
			return RGBToHSL(YUVToRGB(y, u, v));
                }
		
                public static CMYK YUVToCMYK(YUV yuv)
                {
			return YUVToCMYK(yuv.Y, yuv.U, yuv.V);
                }

                public static CMYK YUVToCMYK(double y, double u, double v)
                {
			return RGBToCMYK(YUVToRGB(y, u, v));
                }

		#endregion
		
		#region MIX

		/// <summary>
		/// Returns the color from the middle of 2 passed in colors
		/// </summary>
		public static Color GetColorBetween(Color c1, Color c2, double percent)
		{
			// percent 0 gives c1 and 1 gives c2; each of the four channels, alpha included, is
			// blended on its own.
			byte a = GetMidPointColorByte(c1.A, c2.A, percent);
			byte r = GetMidPointColorByte(c1.R, c2.R, percent);
			byte g = GetMidPointColorByte(c1.G, c2.G, percent);
			byte b = GetMidPointColorByte(c1.B, c2.B, percent);

			return Color.FromArgb(a, r, g, b);
		}

		/// <summary>
		/// Returns the mid point between 2 byte values
		/// </summary>
		public static byte GetMidPointColorByte(byte a, byte b, double percent)
		{
			// Linear blend, passed through MathLib.MinMax with bounds 0 and 255 before the byte
			// cast truncates; a=0, b=255 at 0.5 gives 127.5 and then 127.
			double v = percent * (b - a) + a;
			return (byte) Mathematics.MathLib.MinMax(v, 0.0, 255.0);
		}
		
		/// <summary>
		/// Returns the weighted euclidian distance between two colors,
		/// weighting the red and blue differences by the mean red value
		/// </summary>
		/// <param name="rgb0">first color as an ARGB value</param>
		/// <param name="rgb1">second color as an ARGB value</param>
		public static int WeightedEuclidianColorDistance(int rgb0, int rgb1)
		{
			// The masks take only the RGB bytes, so alpha and the sign of an opaque ARGB value are
			// ignored.
			int r_0 = (rgb0 & 0x00FF0000) >> 16;
			int g_0 = (rgb0 & 0x0000FF00) >> 8;
			int b_0 = (rgb0 & 0x000000FF);
	
			int r_1 = (rgb1 & 0x00FF0000) >> 16;
			int g_1 = (rgb1 & 0x0000FF00) >> 8;
			int b_1 = (rgb1 & 0x000000FF);
				
			int rmean = (r_0 + r_1) / 2;
			int rdiff = r_0 - r_1;
			int rdiff_sqr = rdiff * rdiff;
				
			int gdiff = g_0 - g_1;
			int gdiff_sqr = gdiff * gdiff;
				
			int bdiff = b_0 - b_1;
			int bdiff_sqr = bdiff * bdiff;
				
			// The squared terms are weighted by the mean red and no square root is taken, so
			// results are only for comparing distances. The three weights always add up to 2303,
			// so the largest value, black against white, is 2303*65025 = 149,752,575 and fits in
			// an int.
			int dist = (512 + rmean) * rdiff_sqr + 1024 * gdiff_sqr + (767 - rmean) * bdiff_sqr;
		
			return dist;
		}
		
		/// <summary>
		/// Returns the weighted euclidian distance between two colors
		/// </summary>
		public static int WeightedEuclidianColorDistance(Color c0, Color c1)
		{
			// Both colors go through ToArgb, so their alpha has no effect on the distance.
			return WeightedEuclidianColorDistance(ColorUtil.ToArgb(c0), ColorUtil.ToArgb(c1));
		}
		
		#endregion
		
	}
}
