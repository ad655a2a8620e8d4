/*
 * Defines the image filters, each an ImageFilter whose Filter method takes an image and returns a
 * processed image. Most of them pass the actual pixel work to static ImageFilters helpers.
 * IFMatrix filters keep a 5x5 matrix that starts as the identity, and their subclasses rewrite
 * parts of it every time a setting property is assigned. Convolution filters hold kernels, while
 * the swirl, moire and jitter filters build a per-pixel map of points. IFCombine runs filters one
 * after another, and KnownFilters is a fixed list of ready-made instances built once by the static
 * constructor.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

using DALDELIO.Mathematics.Algebra;

namespace DALDELIO.Drawing.Imaging
{
	/// <summary>
	/// Base class of the image filters.
	/// </summary>
	public class ImageFilter
	{
		/// <summary>
		/// This is filled once by the static constructor: the combined convolution filters come
		/// first, then jitter, swirl, moire and the two pixelation variants.
		/// </summary>
		public static readonly ImageFilter[] KnownFilters;

		static ImageFilter()
		{
			ArrayList filters = new ArrayList();
			// This takes IFConvolutions.KnownConvolutions, which has the combined Kirsh, Prewitt
			// and Sobel filters, not IFConvolution's list of separate Gx/Gy filters.
			foreach (ImageFilter f in IFConvolutions.KnownConvolutions)
			{
				filters.Add(f);
			}

			filters.Add(new IFRandomJitter());
			filters.Add(new IFSwirl());
			filters.Add(new IFMoire());
			// With factor 90, Filter divides width and height by 90 before calling Pixelate, so a
			// 900x450 image gives 10x5.
			filters.Add(new IFPixelate("Pixelization - no grid", 90, false));
			filters.Add(new IFPixelate("Pixelization - with grid", 90, true));
			KnownFilters = (ImageFilter[])filters.ToArray(typeof(ImageFilter));
		}

		protected string m_name = "generic";
		public ImageFilter(string name)
		{
			m_name = name;
		}

		public virtual string Name
		{
			get { return m_name; }
		}

		public virtual System.Drawing.Image Filter(System.Drawing.Image img)
		{
			// The base filter hands back the same image instance unchanged; subclasses override
			// this to do real work.
			return img;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class IFGamma : ImageFilter
	{
		private int m_factor;
		private double m_gamma;

		public int GammaFactor
		{
			get { return m_factor; }
			// Positive factors lower gamma by 0.0085 per step and negative ones raise it by 0.025
			// per step, then the result is clamped to 0.15–3.5. For example 40 gives 0.66, -40
			// gives 2.0, and 200 gives -0.7, which is clamped to 0.15. Setting Gamma directly
			// skips this clamp and does not update GammaFactor.
			set
			{
				m_factor = value;
				if (value > 0)
				{
					m_gamma = 1 - 0.0085 * value;
				}
				else
				{
					m_gamma = 1 - 0.025 * value;
				}

				m_gamma = Math.Max(0.15f, Math.Min(3.5f, m_gamma));
			}
		}
		public double Gamma
		{
			get { return m_gamma; }
			set { m_gamma = value; }
		}

		public IFGamma() : this("Gamma filter") { }
		public IFGamma(string name)
			: base(name)
		{
			// A factor of 0 gives a gamma of exactly 1 through the formula above.
			this.GammaFactor = 0;
		}

		public override Image Filter(Image img)
		{
			ImageAttributes attrs = new ImageAttributes();
			attrs.SetGamma((float)m_gamma);
			return ImageFilters.ApplyMatrix(img, attrs);
		}

	}

	/// <summary>
	/// Filter for image transformation based on a 5x5 matrix.
	/// </summary>
	public class IFMatrix : IFGamma
	{
		/// <summary>
		/// The result starts as the identity from its field initializer and is multiplied by x and
		/// then by y. It takes x's name but keeps its own default gamma of 1 rather than the gamma
		/// of x or y.
		/// </summary>
		public static IFMatrix operator *(IFMatrix x, IFMatrix y)
		{
			IFMatrix result = new IFMatrix(x.Name);
			result.Matrix *= x.Matrix;
			result.Matrix *= y.Matrix;
			return result;
		}

		/// <summary>
		/// Each instance gets its own 5x5 identity. Subclasses write scale factors into the 0–2
		/// diagonal and channel offsets into row 4, columns 0–2.
		/// </summary>
		public DALDELIO.Mathematics.Algebra.Matrix Matrix = SquareMatrix.I(5);

		public IFMatrix() : this("Generic matrix-based transformation") { }
		public IFMatrix(string name)
			: base(name)
		{
		}

		public override Image Filter(Image img)
		{
			// The Gamma inherited from IFGamma is passed along, so every matrix filter also
			// applies its gamma setting.
			return ImageFilters.ApplyMatrix(img, Matrix, this.Gamma);
		}
	}

	public class IFBrightness : IFMatrix
	{
		private int m_brightness;

		public int Brightness
		{
			get { return m_brightness; }
			set
			{
				m_brightness = value;
				BuildMatrix();
			}
		}

		public IFBrightness(int brightness)
			: base("Brightness correction")
		{
			this.Brightness = brightness;
		}

		private void BuildMatrix()
		{
			// Each brightness unit adds 0.006 to all three row-4 offsets, so 50 gives 0.3 and -25
			// gives -0.15.
			double l = 0.006 * m_brightness;

			Matrix[4, 0] = l;
			Matrix[4, 1] = l;
			Matrix[4, 2] = l;
		}
	}
	public class IFColor : ImageFilter
	{
		public int Red;
		public int Green;
		public int Blue;

		public  IFColor(int red, int green, int blue) : base("Color RGB filter")
		{
			this.Red = red;
			this.Green = green;
			this.Blue = blue;
		}

		public IFColor(System.Drawing.Color color) : base("Color RGB filter")
		{
			this.Red = color.R;
			this.Green = color.G;
			this.Blue = color.B;
		}

		public override Image Filter(Image img)
		{
			return ImageFilters.ColorFilter(img, this.Red, this.Green, this.Blue);
		}
	}
	public class IFCombine : ImageFilter
	{
		private const string DEFAULT_NAME = "Generic combination transformation";

		public IFCombine() : this(DEFAULT_NAME) { }
		/// <summary>
		/// Filters are run in the order they were added, and the same instance may be added more
		/// than once.
		/// </summary>
		private ArrayList m_filters = new ArrayList();

		public IFCombine(string name)
			: base(name)
		{
		}

		public IFCombine(params ImageFilter[] filters)
			: this()
		{
			this.Add(filters);
		}

		public void Add(params ImageFilter[] filters)
		{
			foreach (ImageFilter filter in filters)
			{
				m_filters.Add(filter);
			}
		}

		public override Image Filter(Image img)
		{
			foreach (ImageFilter filter in m_filters)
			{
				// Each filter receives the output of the one before it, and an empty list returns
				// the input image.
				img = filter.Filter(img);
			}

			return img;
		}
	}

	public class IFContrast : IFMatrix
	{
		private int m_contrast;

		public int Contrast
		{
			get { return m_contrast; }
			set
			{
				m_contrast = value;
				BuildMatrix();
			}
		}

		public IFContrast(int contrast)
			: base("Contrast correction")
		{
			this.Contrast = contrast;
		}

		private void BuildMatrix()
		{
			double q;
			// Positive contrast grows with the square of the factor, while negative contrast is
			// linear. For 50, q = 0.975² ≈ 0.951, so p ≈ 1.951 and l ≈ -0.475. For -50, q = -0.45,
			// so p = 0.55 and l = 0.225. The offset -q/2 re-centres values around the midpoint.
			if (m_contrast > 0)
			{
				q = 0.0195 * m_contrast;
				q *= q;
			}
			else
			{
				q = 0.009 * m_contrast;
			}

			double p = 1 + q;
			double l = -q / 2;

			Matrix[0, 0] = p;
			Matrix[1, 1] = p;
			Matrix[2, 2] = p;
			Matrix[4, 0] = l;
			Matrix[4, 1] = l;
			Matrix[4, 2] = l;
		}
	}

	public class IFConvolution : ImageFilter
	{
		/// <summary>
		/// These are single-kernel filters, including each edge gradient on its own.
		/// </summary>
		public static readonly IFConvolution[] KnownConvolutions = new IFConvolution[]
			{
				new IFTAdaptiveUnsharpMasking(),
				new IFTEdgeDetectionKirshGx(),
				new IFTEdgeDetectionKirshGy(),
				new IFTEdgeDetectionPrewittGx(),
				new IFTEdgeDetectionPrewittGy(),
				new IFTEdgeDetectionSobelGx(),
				new IFTEdgeDetectionSobelGy(),
				new IFTEmbossLaplacian(),
				new IFTGaussianBlur(),
				new IFTMeanFilter(),
				new IFTMeanRemoval(),
				new IFTSharpen()
			};

		protected DALDELIO.Mathematics.Convolution m_conv;
		/// <summary>
		/// This returns the held m_conv object itself, so changes made through it also change this
		/// filter.
		/// </summary>
		public static implicit operator DALDELIO.Mathematics.Convolution(IFConvolution ifc)
		{
			return ifc.Conv;
		}
		public DALDELIO.Mathematics.Convolution Conv
		{
			get { return m_conv; }
		}

		public IFConvolution(DALDELIO.Mathematics.Convolution conv)
			: this()
		{
			// This stores a clone instead of the caller's object, so the caller's later edits go
			// through Convolution.Clone's own rules.
			m_conv = conv.Clone();
		}

		public override Image Filter(Image img)
		{
			return ImageFilters.Transform(img, m_conv);
		}

		protected IFConvolution(string name) : base(name) { }
		/// <summary>
		/// This leaves m_conv null, so every subclass using it must assign m_conv in its own
		/// constructor before Filter is called.
		/// </summary>
		protected IFConvolution() : this("Convolution transformation") { }
	}

	public class IFConvolutions : ImageFilter
	{
		public static readonly ImageFilter[] KnownConvolutions = new ImageFilter[]
			{
				new IFTAdaptiveUnsharpMasking(),
				new IFTEdgeDetectionKirsh(),
				new IFTEdgeDetectionPrewitt(),
				new IFTEdgeDetectionSobel(),
				new IFTEmbossLaplacian(),
				new IFTGaussianBlur(),
				new IFTMeanFilter(),
				new IFTMeanRemoval(),
				new IFTSharpen()
			};

		protected DALDELIO.Mathematics.Convolution[] m_conv;
		protected int m_threshold;

		public DALDELIO.Mathematics.Convolution[] Conv
		{
			get { return m_conv; }
		}
		public int Threshold
		{
			get { return m_threshold; }
		}

		public IFConvolutions(DALDELIO.Mathematics.Convolution conv)
			: this()
		{
			m_conv = new DALDELIO.Mathematics.Convolution[1];
			// This path keeps m_threshold at its default of 0.
			m_conv[0] = conv.Clone();
		}

		public IFConvolutions(params DALDELIO.Mathematics.Convolution[] conv)
			: this(0, conv)
		{
		}

		public IFConvolutions(int threshold, params DALDELIO.Mathematics.Convolution[] conv)
			: this()
		{
			m_threshold = threshold;
			m_conv = new DALDELIO.Mathematics.Convolution[conv.Length];
			for (int i = 0; i < conv.Length; i++)
			{
				if (conv[i] == null)
				{
					// A null entry is replaced with new Convolution(1, 1, 0), so the array handed
					// to Transform never holds a null.
					m_conv[i] = new DALDELIO.Mathematics.Convolution(1, 1, 0);
				}
				else
				{
					m_conv[i] = conv[i].Clone();
				}
			}
		}

		public override Image Filter(Image img)
		{
			// The threshold and all kernels go to a single Transform call.
			return ImageFilters.Transform(img, m_threshold, m_conv);
		}

		protected IFConvolutions(string name) : base(name) { }
		protected IFConvolutions() : this("Convolutions transformation") { }
	}

	public class IFGrayscale : IFMatrix
	{
		private bool m_ntsc;

		public bool NTSC
		{
			get { return m_ntsc; }
			set
			{
				m_ntsc = value;
				BuildMatrix();
			}
		}

		public IFGrayscale() : this(false) { }
		public IFGrayscale(bool ntsc)
			: base("Sepia filter")
		{
			this.NTSC = ntsc;
		}

		private void BuildMatrix()
		{
			if (m_ntsc)
			{
				// Both weight sets add up to 1.0 (0.299 + 0.587 + 0.114, and 0.3086 + 0.6094 +
				// 0.0820), so an image that is already gray keeps its brightness.
				Matrix[0, 0] = 0.299;
				Matrix[1, 0] = 0.587;
				Matrix[2, 0] = 0.114;
			}
			else
			{
				Matrix[0, 0] = 0.3086;
				Matrix[1, 0] = 0.6094;
				Matrix[2, 0] = 0.0820;
			}

			// Each input channel's weight is copied into columns 1 and 2, so all three output
			// channels get the same weighted sum and the result has no color.
			Matrix[0, 1] = Matrix[0, 0];
			Matrix[0, 2] = Matrix[0, 0];
			Matrix[1, 1] = Matrix[1, 0];
			Matrix[1, 2] = Matrix[1, 0];
			Matrix[2, 1] = Matrix[2, 0];
			Matrix[2, 2] = Matrix[2, 0];
		}
	}

	public class IFIntensify : IFMatrix
	{
		private int m_red;
		private int m_green;
		private int m_blue;

		public int Red
		{
			get { return m_red; }
			set
			{
				m_red = value;
				BuildMatrix();
			}
		}
		public int Green
		{
			get { return m_green; }
			set
			{
				m_green = value;
				BuildMatrix();
			}
		}
		public int Blue
		{
			get { return m_blue; }
			set
			{
				m_blue = value;
				BuildMatrix();
			}
		}

		public IFIntensify(int red, int green, int blue)
			: base("Color intensity correction")
		{
			// The fields are set directly and BuildMatrix is called once, instead of three
			// rebuilds through the property setters.
			m_red = red;
			m_green = green;
			m_blue = blue;
			BuildMatrix();
		}

		private void BuildMatrix()
		{
			// Each channel gets its own offset at 0.006 per unit, so red 50 adds 0.3 to red only.
			Matrix[4, 0] = 0.006 * m_red;
			Matrix[4, 1] = 0.006 * m_green;
			Matrix[4, 2] = 0.006 * m_blue;
		}
	}
	public class IFInvertColors : ImageFilter
	{
		public IFInvertColors() : base("Invert colors") { }

		public override Image Filter(Image img)
		{
			return ImageFilters.InvertColors(img);
		}
	}
	public class IFMoire : ImageFilter
	{
		public double Degree;

		public IFMoire(double degree)
			: base("Moire")
		{
			this.Degree = degree;
		}

		public IFMoire() : this(3) { }

		public override Image Filter(Image img)
		{
			if (img == null)
			{
				return null;
			}

			// For each pixel, a source point is computed by turning its angle around the image
			// centre by Degree times its distance r. A coordinate that falls outside the image
			// keeps the pixel's own value.
			PointF[,] points = new PointF[img.Width, img.Height];
			double x0 = img.Width / 2d;
			double y0 = img.Height / 2d;

			for (int x = 0; x < img.Width; x++)
			{
				for (int y = 0; y < img.Height; y++)
				{
					double dx = x - x0;
					double dy = y - y0;
					double angle = Math.Atan2(dy, dx);
					double r = Math.Sqrt(dx * dx + dy * dy);
					double angle2 = angle + Degree * r;
					double x1 = x0 + r * Math.Sin(angle2);
					if (x1 > 0 && x1 < img.Width)
					{
						points[x, y].X = (float)x1;
					}
					else
					{
						points[x, y].X = x;
					}

					double y1 = y0 + r * Math.Sin(angle2);
					if (y1 > 0 && y1 < img.Height)
					{
						points[x, y].Y = (float)y1;
					}
					else
					{
						points[x, y].Y = y;
					}
				}
			}

			return ImageFilters.TranslationFilter(img, points);
		}
	}

	public class IFPixelate : ImageFilter
	{
		public bool Grid;
		public int Factor = 10;

		public IFPixelate(string name, int factor, bool grid)
			: base(name)
		{
			this.Factor = factor;
			this.Grid = grid;
		}
		public IFPixelate(int factor, bool grid)
			: this("Pixelization", factor, grid)
		{
		}
		public IFPixelate() : this("Pixelization", 10, false) { }

		public override Image Filter(Image img)
		{
			if (img == null) return null;

			int w = 0, h = 0;
			// A zero or negative Factor, or an image smaller than Factor, falls back to 10. For
			// example 640x480 with factor 10 gives 64x48, and 5x5 with factor 10 gives 10x10.
			if (this.Factor > 0)
			{
				w = img.Width / this.Factor;
				h = img.Height / this.Factor;
			}

			if (w < 1) w = 10;
			if (h < 1) h = 10;

			return ImageFilters.Pixelate(img, w, h, this.Grid);
		}
	}
	public class IFRandomJitter : ImageFilter
	{
		public int Factor;

		public IFRandomJitter(int factor) : base("Oil painting")
		{
			this.Factor = factor;
		}

		public IFRandomJitter() : this(5) { }

		public override Image Filter(Image img)
		{
			if (img == null)
			{
				return null;
			}

			Point[,] points = new Point[img.Width, img.Height];
			// The offset is Next(Factor) minus Factor/2. With Factor 5 and draws of 0–4 it spans
			// -2..2. The points hold relative offsets for MoveFilter, not absolute positions.
			short f2 = (short)(this.Factor / 2);
			for (int x = 0; x < img.Width; x++)
			{
				for (int y = 0; y < img.Height; y++)
				{
					int dx = Shared.RandomNumbers.Next(this.Factor) - f2;
					// A move that would land outside the image, or on row or column 0 because of
					// the strict > 0 test, becomes a zero offset for that axis.
					if (x + dx > 0 && x + dx < img.Width)
					{
						points[x, y].X = dx;
					}
					else
					{
						points[x, y].X = 0;
					}

					int dy = Shared.RandomNumbers.Next(this.Factor) - f2;
					if (y + dy > 0 && y + dy < img.Height)
					{
						points[x, y].Y = dy;
					}
					else
					{
						points[x, y].Y = 0;
					}
				}
			}

			return ImageFilters.MoveFilter(img, points);
		}
	}

	public class IFRemoveColors : ImageFilter
	{
		public IFRemoveColors() : base("Remove colors") { }

		public override Image Filter(Image img)
		{
			return ImageFilters.RemoveColors(img);
		}
	}

	public class IFRotateFlip : ImageFilter
	{
		public RotateFlipType Type;

		public IFRotateFlip(RotateFlipType type)
			: base("Rotate " + type)
		{
			this.Type = type;
		}

		public override Image Filter(Image img)
		{
			return ImageFilters.RotateFlip(img, this.Type);
		}

	}

	public class IFSaturation : IFMatrix
	{
		private int m_saturation;

		public int Saturation
		{
			get { return m_saturation; }
			set
			{
				m_saturation = value;
				BuildMatrix();
			}
		}

		public IFSaturation(int saturation)
			: base("Saturation correction")
		{
			this.Saturation = saturation;
		}

		private void BuildMatrix()
		{
			double l;
			// Positive saturation scales l by 0.015 per unit and negative by 0.0075 per unit, so
			// 100 gives 2.5, -100 gives 0.25, and 0 gives 1, which leaves the identity.
			if (m_saturation > 0)
			{
				l = 1 + 0.015 * m_saturation;
			}
			else
			{
				l = 1 + 0.0075 * m_saturation;
			}

			// These use the same weights as IFGrayscale's non-NTSC set, which add up to 1. As a
			// result each of columns 0–2 sums to (1 - l) + l = 1.
			double os = (1 - l) * 0.3086;
			double os2 = (1 - l) * 0.6094;
			double os3 = (1 - l) * 0.0820;

			Matrix[0, 0] = os + l;
			Matrix[0, 1] = os;
			Matrix[0, 2] = os;
			Matrix[1, 0] = os2;
			Matrix[1, 1] = os2 + l;
			Matrix[1, 2] = os2;
			Matrix[2, 0] = os3;
			Matrix[2, 1] = os3;
			Matrix[2, 2] = os3 + l;
		}
	}

	public class IFSepia : IFMatrix
	{
		public IFSepia() : base("Sepia filter")
		{
			BuildMatrix();
		}

		private void BuildMatrix()
		{
			// Sepia is built as a grayscale matrix with warm offsets 0.2, 0.14 and 0.08 in row 4,
			// combined with a brightness of -25 (offset -0.15 per channel). The result replaces
			// this filter's identity matrix.
			IFMatrix grayscale = new IFGrayscale();
			IFMatrix brightness = new IFBrightness(-25);

			grayscale.Matrix[4, 0] = 0.2;
			grayscale.Matrix[4, 1] = 0.14;
			grayscale.Matrix[4, 2] = 0.08;

			this.Matrix = brightness.Matrix * grayscale.Matrix;
		}
	}
	public class IFSwirl : ImageFilter
	{
		public double Degree;

		public IFSwirl(double degree)
			: base("Swirl")
		{
			this.Degree = degree;
		}

		/// <summary>
		/// Degree is in radians per pixel of distance from the centre, so with 0.05 a pixel 20
		/// pixels out is turned by 1 radian.
		/// </summary>
		public IFSwirl() : this(0.05) { }

		public override Image Filter(Image img)
		{
			if (img == null)
			{
				return null;
			}

			PointF[,] points = new PointF[img.Width, img.Height];
			double x0 = img.Width / 2d;
			double y0 = img.Height / 2d;

			for (int x = 0; x < img.Width; x++)
			{
				for (int y = 0; y < img.Height; y++)
				{
					double dx = x - x0;
					double dy = y - y0;
					double angle = Math.Atan2(dy, dx);
					double r = Math.Sqrt(dx * dx + dy * dy);
					double angle2 = angle + Degree * r;
					// Cosine and sine of the turned angle give the source point on the same circle
					// around the centre. A coordinate outside the image keeps the pixel's own
					// value.
					double x1 = x0 + r * Math.Cos(angle2);
					if (x1 > 0 && x1 < img.Width)
					{
						points[x, y].X = (float)x1;
					}
					else
					{
						points[x, y].X = x;
					}

					double y1 = y0 + r * Math.Sin(angle2);
					if (y1 > 0 && y1 < img.Height)
					{
						points[x, y].Y = (float)y1;
					}
					else
					{
						points[x, y].Y = y;
					}
				}
			}

			return ImageFilters.TranslationFilter(img, points);
		}
	}

	#region Convolutions
	public class IFTAdaptiveUnsharpMasking : IFConvolution
	{
		public IFTAdaptiveUnsharpMasking() : base("Adaptive unsharp masking")
		{
			m_conv = new DALDELIO.Mathematics.Convolution();
			// Fill(0) clears the kernel before the nine cells are set. The weights add up to 0 (12
			// - 4 - 8), and Divider 16 scales the sum down.
			m_conv.Fill(0);
			m_conv.Divider = 16;
			m_conv.Biais = 0;
			m_conv[0, 0] = -1;
			m_conv[0, 1] = -2;
			m_conv[0, 2] = -1;
			m_conv[1, 0] = -2;
			m_conv[1, 1] = 12;
			m_conv[1, 2] = -2;
			m_conv[2, 0] = -1;
			m_conv[2, 1] = -2;
			m_conv[2, 2] = -1;
		}
	}

	public class IFTEdgeDetectionKirsh : IFConvolutions
	{
		public IFTEdgeDetectionKirsh() : base("Edge detection - Kirsh")
		{
			m_conv = new DALDELIO.Mathematics.Convolution[2];
			// IFConvolution instances are stored in a Convolution array through the implicit
			// operator, which keeps each filter's inner kernel object.
			m_conv[0] = new IFTEdgeDetectionKirshGx();
			m_conv[1] = new IFTEdgeDetectionKirshGy();
		}
	}
	public class IFTEdgeDetectionKirshGx : IFConvolution
	{
		public IFTEdgeDetectionKirshGx() : base("Edge detection - Kirsh gradient/Gx")
		{
			m_conv = new DALDELIO.Mathematics.Convolution();
			m_conv.Divider = 1;
			m_conv.Biais = 0;
			// Like the other gradient kernels, these weights add up to 0, so a flat region gives 0
			// before Biais is added.
			m_conv[0, 0] = -3;
			m_conv[0, 1] = -3;
			m_conv[0, 2] = 5;
			m_conv[1, 0] = -3;
			m_conv[1, 1] = 0;
			m_conv[1, 2] = 5;
			m_conv[2, 0] = -3;
			m_conv[2, 1] = -3;
			m_conv[2, 2] = 5;
		}
	}
	public class IFTEdgeDetectionKirshGy : IFConvolution
	{
		public IFTEdgeDetectionKirshGy() : base("Edge detection - Kirsh gradient/Gy")
		{
			m_conv = new DALDELIO.Mathematics.Convolution();
			m_conv.Divider = 1;
			m_conv.Biais = 0;
			m_conv[0, 0] = 5;
			m_conv[0, 1] = 5;
			m_conv[0, 2] = 5;
			m_conv[1, 0] = -3;
			m_conv[1, 1] = 0;
			m_conv[1, 2] = -3;
			m_conv[2, 0] = -3;
			m_conv[2, 1] = -3;
			m_conv[2, 2] = -3;
		}
	}
	public class IFTEdgeDetectionPrewitt : IFConvolutions
	{
		public IFTEdgeDetectionPrewitt() : base("Edge detection - Prewitt gradient")
		{
			m_conv = new DALDELIO.Mathematics.Convolution[2];
			m_conv[0] = new IFTEdgeDetectionPrewittGx();
			m_conv[1] = new IFTEdgeDetectionPrewittGy();
		}
	}
	public class IFTEdgeDetectionPrewittGx : IFConvolution
	{
		public IFTEdgeDetectionPrewittGx()
			: base("Edge detection - Prewitt gradient/Gx")
		{
			m_conv = new DALDELIO.Mathematics.Convolution();
			m_conv.Divider = 1;
			m_conv.Biais = 0;
			m_conv[0, 0] = -1;
			m_conv[0, 1] = 0;
			m_conv[0, 2] = 1;
			m_conv[1, 0] = -1;
			m_conv[1, 1] = 0;
			m_conv[1, 2] = 1;
			m_conv[2, 0] = -1;
			m_conv[2, 1] = 0;
			m_conv[2, 2] = 1;
		}
	}
	public class IFTEdgeDetectionPrewittGy : IFConvolution
	{
		public IFTEdgeDetectionPrewittGy()
			: base("Edge detection - Prewitt gradient/Gy")
		{
			m_conv = new DALDELIO.Mathematics.Convolution();
			m_conv.Divider = 1;
			m_conv.Biais = 0;
			m_conv[0, 0] = 1;
			m_conv[0, 1] = 1;
			m_conv[0, 2] = 1;
			m_conv[1, 0] = 0;
			m_conv[1, 1] = 0;
			m_conv[1, 2] = 0;
			m_conv[2, 0] = -1;
			m_conv[2, 1] = -1;
			m_conv[2, 2] = -1;
		}
	}
	public class IFTEdgeDetectionSobel : IFConvolutions
	{
		public IFTEdgeDetectionSobel() : base("Edge detection - Sobel")
		{
			m_conv = new DALDELIO.Mathematics.Convolution[2];
			m_conv[0] = new IFTEdgeDetectionSobelGx();
			m_conv[1] = new IFTEdgeDetectionSobelGy();
		}
	}
	public class IFTEdgeDetectionSobelGx : IFConvolution
	{
		public IFTEdgeDetectionSobelGx()
			: base("Edge detection - Sobel/Gx")
		{
			m_conv = new DALDELIO.Mathematics.Convolution();
			m_conv.Divider = 1;
			m_conv.Biais = 0;
			m_conv[0, 0] = -1;
			m_conv[0, 1] = 0;
			m_conv[0, 2] = 1;
			m_conv[1, 0] = -2;
			m_conv[1, 1] = 0;
			m_conv[1, 2] = 2;
			m_conv[2, 0] = -1;
			m_conv[2, 1] = 0;
			m_conv[2, 2] = 1;
		}
	}
	#endregion
}
