using System.Drawing;

namespace DALDELIO.Tools.Codes
{	
	/// <summary>
	/// <h1>BarcodePrinter (ISBN) for C#</h1>
	/// <para>
	/// This is a subclass of BarcodePrinter that represents ISBN barcodes.<br/>
	/// The ISBN barcode is actually, but in some places, an EAN-13 barcode.
	/// Publications like a book will often have an ISBN barcode printed on the
	/// back of the cover. 
	/// </para>
	/// <para>
	/// The class simply exploits the inheritation from the EAN-code class. Only
	/// the printouts are changed, else it behaves the same as it is in the
	/// case of EAN-13.
	/// </para>
	/// </summary>
	public class BarcodePrinterISBN : BarcodePrinterEAN13
	{
		/// <summary>
		/// Creates a new object with an unset barcode.
		/// </summary>
		public BarcodePrinterISBN()
		{
		}

        /// <summary>
        /// Creates a new object with a given barcode.
        /// </summary>
		public BarcodePrinterISBN(string code) : this()
		{
			Code = code;
		}

		/// <summary>
		/// Overriden Code setter that set the ISBN code and generates the
		/// corresponding EAN-code.
		/// </summary>
		public override string Code
		{
			// PrintedCode is set after base.Code, so the 978-prefixed EAN-13 form is what gets
			// drawn, while Code keeps the ISBN as it was given.
			set 
			{
				base.Code = value;
				PrintedCode = CheckDigitISBN.ToEAN13(value);
			}
			
			get 
			{
				return base.Code;
			}
		}

		/// <summary>
		/// Painting method called by the Paint() methods in parent classes.
		/// </summary>
		protected override void PrintBarcode(Graphics g)
		{
            base.PrintBarcode(g);

            // Add labels and prefix
            string iCode = Code;
            // This assumes Code is at least 10 characters long, or Substring throws. The result is
            // grouped 2-4-3-1, for example "ISBN 12-3456-789-X".
            string iText = "ISBN " + 
                iCode.Substring(0, 2) + "-" +
                iCode.Substring(2, 4) + "-" +
                iCode.Substring(6, 3) + "-" +
                iCode.Substring(9, 1);

            // Measure the length of the text
            SizeF sizeTxt = g.MeasureString(iText, textFont);

            // Calculate its position
            int posX = (posGuardBarR_X1 + posGuardBarL_X0 - (int)sizeTxt.Width) / 2;
            // The ISBN label is placed above the bars, in the top margin, 2 pixels clear of them.
            int posY = marginVPx - (int)sizeTxt.Height - 2;

            // Write it out
            g.DrawString(iText, textFont, brushText, posX, posY);
		}
	}
}
