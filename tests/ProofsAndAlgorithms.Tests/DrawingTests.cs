using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using DALDELIO.Drawing;
using DALDELIO.Drawing.Imaging;
using DALDELIO.Drawing.Imaging.TiffTags;
using DALDELIO.Mathematics;
using DALDELIO.Tools.Codes;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class DrawingTests
	{
		[Fact]
		public void BannerDrawsLettersSideBySideRotatedAndUnknownOnesAsTheUnknownChar()
		{
			Assert.Equal("#   # ###\n#   #  # \n#####  # \n#   #  # \n#   # ###\n", Run.Program("Banner", "-d", "#", "HI"));
			Assert.Equal("*****\n  *  \n  *  \n  *  \n*****\n     \n*   *\n*****\n*   *\n", Run.Program("Banner", "-v", "HI"));
			Assert.Equal(Run.Program("Banner", "A~"), Run.Program("Banner", "-u", "~", "A§"));
			Assert.Equal(Run.Program("Banner", "a?"), Run.Program("Banner", "A§"));
		}

		[Fact]
		public void BannerPrintsOneCharacterPerPixelByBrightness()
		{
			string file = Path.Combine(Run.TempDir(), "img.png");
			int[] greys = { 0, 64, 128, 160, 192, 255 };
			using (Bitmap bmp = new Bitmap(6, 2))
			{
				for (int x = 0; x < 6; x++)
				{
					bmp.SetPixel(x, 0, Color.FromArgb(greys[x], greys[x], greys[x]));
					bmp.SetPixel(5 - x, 1, Color.FromArgb(greys[x], greys[x], greys[x]));
				}
				bmp.Save(file, ImageFormat.Png);
			}
			Assert.Equal("#@o-. \n .-o@#\n\n", Run.Program("Banner", "-i", file));
			Assert.Equal(" .o$@#\n#@$o. \n\n", Run.Program("Banner", "-i", "-r", file));
		}

		[Fact]
		public void BannerWritesEachPixelAsAnHtmlColourWhateverItsAlpha()
		{
			string file = Path.Combine(Run.TempDir(), "img.png");
			using (Bitmap bmp = new Bitmap(2, 1, PixelFormat.Format32bppArgb))
			{
				bmp.SetPixel(0, 0, Color.FromArgb(255, 0x33, 0x66, 0x99));
				bmp.SetPixel(1, 0, Color.FromArgb(15, 0x33, 0x66, 0x99));
				bmp.Save(file, ImageFormat.Png);
			}
			Assert.Contains("<font color='#336699'>0</font><font color='#336699'>0</font>\n", Run.Program("Banner", "-H", "-i", file));
		}

		[Fact]
		public void BarcodeAddsCheckDigitsTellsTypesAndCompresses()
		{
			Assert.Equal("4006381333931\n", Run.Program("Barcode", "-c", "-P", "400638133393"));
			Assert.Equal("EAN8\t96385074\n", Run.Program("Barcode", "-c", "-p", "9638507"));
			Assert.Equal("ISBN\t0306406152\n", Run.Program("Barcode", "-c", "-p", "030640615"));
			Assert.Equal("UPCA\t036000291452\n", Run.Program("Barcode", "-c", "-p", "03600029145"));
			Assert.Equal("04252614\n", Run.Program("Barcode", "-C", "-P", "042100005264"));
			Assert.Equal("04252614\n", Run.Program("Barcode", "-c", "-P", "425261"));
			Assert.Equal("None\t4006381333932\n", Run.Program("Barcode", "-p", "4006381333932"));
		}

		[Fact]
		public void BarcodeWritesTheBarsOfTheCodeIntoANewFolder()
		{
			string dir = Path.Combine(Run.TempDir(), "out");
			string output;
			Assert.Equal(0, Run.Program("Barcode", out output, null, null, "-o", dir, "4006381333931"));
			using (Bitmap bmp = new Bitmap(Path.Combine(dir, "4006381333931.png")))
			{
				// Read across the middle: the first bar of the left guard is one module wide.
				int y = bmp.Height / 2, x = 0, module = 0;
				while (bmp.GetPixel(x, y).R > 128) x++;
				while (bmp.GetPixel(x + module, y).R < 128) module++;
				StringBuilder bars = new StringBuilder();
				for (; bars.Length < 95; x += module)
					bars.Append(bmp.GetPixel(x, y).R < 128 ? '1' : '0');
				Assert.Equal("10100011010100111010111101111010001001011001101010100001010000101000010111010010000101100110101", bars.ToString());
			}
		}

		[Fact]
		public void ExtractIconImagesSavesTheSixteenPixelImage()
		{
			string dir = Run.TempDir();
			File.WriteAllBytes(Path.Combine(dir, "x.ico"), Ico(16, 32, 48));
			File.WriteAllBytes(Path.Combine(dir, "y.ico"), Ico(32));
			Assert.EndsWith("x.ico...icon 16x16x256 extracted!\n", Run.Program("ExtractIconImages", "-o", Path.Combine(dir, "out"), Path.Combine(dir, "x.ico")));
			using (Bitmap bmp = new Bitmap(Path.Combine(dir, "out", "x.png")))
				Assert.Equal(new Size(16, 16), bmp.Size);
			Assert.EndsWith("y.ico...no matching icon found!\n", Run.Program("ExtractIconImages", "-o", dir, Path.Combine(dir, "y.ico")));
		}

		/// <summary>
		/// An icon file with one 32 bits entry of each size.
		/// </summary>
		private static byte[] Ico(params int[] sizes)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write((short)0); w.Write((short)1); w.Write((short)sizes.Length);
			int offset = 6 + 16 * sizes.Length;
			foreach (int s in sizes)
			{
				int len = 40 + s * s * 4 + s * ((s + 31) / 32 * 4);
				w.Write((byte)s); w.Write((byte)s); w.Write((short)0); w.Write((short)1); w.Write((short)32);
				w.Write(len); w.Write(offset);
				offset += len;
			}
			foreach (int s in sizes)
			{
				w.Write(40); w.Write(s); w.Write(2 * s); w.Write((short)1); w.Write((short)32); w.Write(new byte[24]);
				for (int i = 0; i < s * s; i++) w.Write(unchecked((int)0xFF336699));
				w.Write(new byte[s * ((s + 31) / 32 * 4)]);
			}
			return ms.ToArray();
		}

		[Fact]
		public void UpcECodesExpandCompressAndRejectBadData()
		{
			Assert.Equal("04252614", new CheckDigitUPCE().GetCheckDigited("425261"));
			Assert.Equal("042100005264", CheckDigitUPCE.ToUPCA("04252614"));
			Assert.True(new CheckDigitUPCE().IsValid("04252614"));
			Assert.False(new CheckDigitUPCE().IsValid("04252615"));
			Assert.Equal("4", new CheckDigitUPCE().Properties("0425261")["Checkdigit"]);
			Assert.False(new CheckDigitEAN13().IsValid("40063813339A1"));
			Assert.Throws<BadDataException>(() => CheckDigitUPCA.ToUPCE("036000291452"));
			Assert.Null(BarcodePrinter.GetPrinter("12345"));
		}

		[Fact]
		public void ConvolutionsAndAlphaRemovalWorkOnPixels()
		{
			// A flat area embossed gives the bias; a sum above 255 is clamped.
			using (Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.FromArgb(90, 90, 90));
				new IFTEmbossLaplacian().Filter(bmp);
				Assert.Equal(127, bmp.GetPixel(1, 1).R);
				Convolution conv = new Convolution(3, 3, 1);
				ImageFilters.Transform(bmp, conv);
				Assert.Equal(255, bmp.GetPixel(1, 1).G);
			}
			using (Bitmap bmp = new Bitmap(2, 1, PixelFormat.Format32bppArgb))
			{
				bmp.SetPixel(0, 0, Color.FromArgb(0, 1, 2, 3));
				bmp.SetPixel(1, 0, Color.FromArgb(128, 1, 2, 3));
				ImageFilters.RemoveSemiTransparency(bmp);
				Assert.Equal(0, bmp.GetPixel(0, 0).A);
				Assert.Equal(255, bmp.GetPixel(1, 0).A);
				ImageFilters.RemoveTransparency(bmp);
				Assert.Equal(255, bmp.GetPixel(0, 0).A);
			}
		}

		[Fact]
		public void ColourModelsConvertAndClamp()
		{
			HSL hsl = ColorUtil.ColorToHSL(Color.Red);
			Assert.Equal(new double[] { 0, 1, 0.5 }, new[] { hsl.H, hsl.S, hsl.L });
			Assert.Equal(Color.Red.ToArgb(), hsl.ToColor().ToArgb());
			Assert.Equal(Color.FromArgb(255, 0, 0, 128), ColorUtil.GetColor("#000080"));
			RGB rgb = new RGB(300.0, -5.0, 127.6);
			Assert.Equal(new[] { 255, 0, 128 }, new[] { rgb.R, rgb.G, rgb.B });
			CMYK cmyk = (CMYK)ColorUtil.RGBToYUV(new RGB(255, 0, 0));
			Assert.Equal(new double[] { 0, 1, 1, 0 }, new[] { cmyk.C, cmyk.M, cmyk.Y, cmyk.K });
			Assert.Equal(0.299, ColorUtil.HSBToYUV(0, 1, 1).Y, 3);
		}

		[Fact]
		public void TiffTagsParseIntoTheirOwnClasses()
		{
			TiffTag orientation = new ExifTagOrientation().Clone(3, new byte[] { 6, 0 });
			Assert.Equal(RotateFlipType.Rotate90FlipNone, ((ExifTagOrientation)orientation).RotateMode);
			Assert.Equal("portrait", orientation.Value);
			TiffTag resolution = new ExifTagYResolution().Clone(5, new byte[] { 72, 0, 0, 0, 1, 0, 0, 0 });
			Assert.IsType<ExifTagYResolution>(resolution);
			Assert.Equal(72.0, (double)(Rational)resolution.Value);
			Assert.Equal("abc", new TiffTag(270, "ImageDescription").Clone(2, Encoding.ASCII.GetBytes("abc\0")).Value);
		}
	}
}
