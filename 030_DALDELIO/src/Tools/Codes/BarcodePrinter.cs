using System;
using System.Drawing;
using System.Drawing.Imaging;
using DALDELIO.Collections;
using DALDELIO.Drawing;

namespace DALDELIO.Tools.Codes
{
	/// <summary>
	/// <h1>BarcodePrinter for C#</h1>
	/// <para>
	/// Base class of the barcode printers: it holds the code, the output
	/// resolution and colours, and the drawing helpers the subclasses use
	/// to lay out the guard bars, the digit bars and the text.
	/// One module (the narrowest bar) is 0.33 mm wide at scale 1.
	/// </para>
	/// </summary>
	public abstract class BarcodePrinter
	{
		/// <summary>
		/// Returns the printer for the type of a code (with its check-digit),
		/// or null when the code is of no printable type.
		/// </summary>
		public static BarcodePrinter GetPrinter(string code)
		{
			switch(CheckDigitEAN.GetCheckDigitType(code))
			{
				case CheckDigitType.EAN13: return new BarcodePrinterEAN13(code);
				case CheckDigitType.EAN8:  return new BarcodePrinterEAN8(code);
				case CheckDigitType.UPCA:  return new BarcodePrinterUPCA(code);
				case CheckDigitType.UPCE:  return new BarcodePrinterUPCE(code);
				case CheckDigitType.ISBN:  return new BarcodePrinterISBN(code);
				default:                   return null;
			}
		}

		private string m_code;
		private string m_printedCode;
		private string m_text;

		/// <summary>
		/// The code; setting it also sets the printed code.
		/// </summary>
		public virtual string Code
		{
			get { return m_code; }
			set
			{
				m_code = value;
				PrintedCode = value;
			}
		}

		/// <summary>
		/// The code drawn as bars.
		/// </summary>
		public string PrintedCode
		{
			get { return m_printedCode; }
			set { m_printedCode = value; }
		}

		/// <summary>
		/// The digits written under the bars; the printed code unless set.
		/// </summary>
		public string Text
		{
			get { return m_text != null ? m_text : m_printedCode; }
			set { m_text = value; }
		}

		public int PixelsPerCm = 118;
		public float Scale = 1f;
		public Color Background = Color.White;
		public Color Foreground = Color.Black;
		/// <summary>
		/// Margins in centimeters.
		/// </summary>
		public float MarginHorz = 0.5f;
		public float MarginVert = 0.5f;

		protected int currentX;
		protected int marginVPx;
		protected int posGuardBarL_X0, posGuardBarL_X1;
		protected int posGuardBarC_X0, posGuardBarC_X1;
		protected int posGuardBarR_X0, posGuardBarR_X1;
		protected Font textFont;
		protected Brush brushText;

		private int m_module;
		private int m_barHeight;

		/// <summary>
		/// Draws the barcode into a new image sized to fit it.
		/// </summary>
		public Image GetImage()
		{
			m_module = Math.Max(1, (int)Math.Round(PixelsPerCm * 0.033 * Scale));
			m_barHeight = 64 * m_module;
			marginVPx = (int)(MarginVert * PixelsPerCm);
			int marginHPx = (int)(MarginHorz * PixelsPerCm);

			using(textFont = new Font(FontFamily.GenericSansSerif, 9 * m_module, GraphicsUnit.Pixel))
			using(brushText = new SolidBrush(Foreground))
			{
				// A first pass on a scratch image gives the width the bars take.
				int width;
				using(Bitmap scratch = new Bitmap(1, 1))
				using(Graphics g = Graphics.FromImage(scratch))
				{
					currentX = marginHPx;
					PrintBarcode(g);
					width = currentX + marginHPx;
				}

				Bitmap bmp = new Bitmap(width, 2 * marginVPx + m_barHeight + 10 * m_module);
				bmp.SetResolution(PixelsPerCm * 2.54f, PixelsPerCm * 2.54f);
				using(Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Background);
					currentX = marginHPx;
					PrintBarcode(g);
				}
				return bmp;
			}
		}

		/// <summary>
		/// Saves the barcode image; the format follows the file extension.
		/// </summary>
		public void Save(string fname)
		{
			ImageCodecInfo codec = DrawingUtil.GetCodec(fname);
			using(Image img = GetImage())
			{
				if(codec == null)
					img.Save(fname);
				else
					img.Save(fname, codec, null);
			}
		}

		/// <summary>
		/// Draws the whole barcode, starting at currentX.
		/// </summary>
		protected abstract void PrintBarcode(Graphics g);

		/// <summary>
		/// Draws guard bars one module each ('1' a bar, '0' a space); they
		/// reach below the digit bars.
		/// </summary>
		protected void AddGuardBars(Graphics g, string bars)
		{
			foreach(char c in bars)
				AddBar(g, c == '1', m_module, m_barHeight + 5 * m_module);
		}

		/// <summary>
		/// Draws the bars of one digit: the table entry of the digit gives the
		/// width of each element in modules, colours says which are bars.
		/// </summary>
		/// <exception cref="BadDataException"/>
		protected void AddBars(Graphics g, string colours, XlatTableEntry[] table, char digit)
		{
			foreach(XlatTableEntry entry in table)
			{
				if(entry.Char != digit)
					continue;
				for(int i = 0; i < colours.Length; i++)
					AddBar(g, colours[i] == '1', (entry.Name[i] - '0') * m_module, m_barHeight);
				return;
			}
			throw new BadDataException("Invalid character in code: " + digit);
		}

		private void AddBar(Graphics g, bool bar, int width, int height)
		{
			if(bar)
			{
				using(Brush b = new SolidBrush(Foreground))
					g.FillRectangle(b, currentX, marginVPx, width, height);
			}
			currentX += width;
		}

		/// <summary>
		/// Writes text under the bars, centred between x0 and x1.
		/// </summary>
		protected void PrintText(Graphics g, string text, int x0, int x1)
		{
			SizeF size = g.MeasureString(text, textFont);
			g.DrawString(text, textFont, brushText, (x0 + x1 - size.Width) / 2, marginVPx + m_barHeight);
		}

		/// <summary>
		/// Writes text under the bars, ending at x when before is set, else starting at x.
		/// </summary>
		protected void PrintText(Graphics g, string text, int x, bool before)
		{
			float posX = before ? x - g.MeasureString(text, textFont).Width : x;
			g.DrawString(text, textFont, brushText, posX, marginVPx + m_barHeight);
		}

		/// <summary>
		/// Writes text under the bars, starting at x.
		/// </summary>
		protected void PrintText(Graphics g, string text, int x)
		{
			PrintText(g, text, x, false);
		}
	}
}
