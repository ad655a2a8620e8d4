using System.Drawing;
using DALDELIO.Collections;

namespace DALDELIO.Tools.Codes
{	
	/// <summary>
	/// <h1>BarcodePrinter (UPC-A) for C#</h1>
	/// <para>
	/// This is a subclass of BarcodePrinter that represents UPC-A barcodes.
	/// See the documentation for details about UPC-A barcodes.
	/// </para>
	/// </summary>
	public class BarcodePrinterUPCA : BarcodePrinter
	{
		/// <summary>
		/// Creates a new object with an unset barcode.
		/// </summary>
		public BarcodePrinterUPCA()
		{
		}

        /// <summary>
        /// Creates a new object with a given barcode.
        /// </summary>
		public BarcodePrinterUPCA(string code) : this()
		{
			Code = code;
		}

        /// <summary>
        /// If this instance is pressed (using check-digit 0) the code
        /// is of the corrent qualifier, this function will give you a
        /// compressed version called BarcodePrinterUPCE.<br/>
        /// Compressing only works if the barcode is pressed! Only pressed
        /// barcodes contains one of the required properties.<br/>
        /// This instance is returned if the code itself is compressed but
        /// cannot be compressed further.
        /// </summary>
        public BarcodePrinter CompressedPrinter()
        {
            // Any code that is not UPC-A gives a type other than CheckDigitUPCA, and then upca is
            // null.
            try
            {
                CheckDigit cd = CheckDigitEAN.GetCheckDigit(Code);
                CheckDigitUPCA upca = cd as CheckDigitUPCA;
                if (upca == null)
                    return this;

                // Compress it
                string pUPCE = upca.Compress(Code);

                // And wrap it up in a printer
                return new BarcodePrinterUPCE(pUPCE);
            }
            catch(BadDataException)
            {
            }

            // Reached only when Compress rejects the code. In that case the UPC-A printer itself
            // is returned.
            return this;
        }

		/// <summary>
		/// Painting method called by the Paint() methods in parent classes.
		/// </summary>
		protected override void PrintBarcode(Graphics g)
		{
			// Get the barcode and separate the check-digit
			char[] printedCode = PrintedCode.ToCharArray();
			string printedText = Text;

            // Print left-guard bar
            posGuardBarL_X0 = currentX;
            AddGuardBars(g, "101");
            posGuardBarL_X1 = currentX;

			// Print the left block
			for(int cnt = 0; cnt < 6; cnt++)
			{
				// UPC-A uses one table for both halves. The left half starts each digit with a
				// space ("0101") and the right half with a bar ("1010").
				AddBars(g, "0101", tblUPCA, printedCode[cnt]);
			}

            // Print the center-guard bar
            posGuardBarC_X0 = currentX;
            AddGuardBars(g, "01010");
            posGuardBarC_X1 = currentX;

			// Print the right block
			for(int cnt = 6; cnt < 12; cnt++)
			{
				AddBars(g, "1010", tblUPCA, printedCode[cnt]);
			}

            // Print right-guard bar
            posGuardBarR_X0 = currentX;
            AddGuardBars(g, "101");
            posGuardBarR_X1 = currentX;

            // Print the text-part with the check-digit
			PrintText(g, printedText.Substring(0, 1), posGuardBarL_X0, true);
			PrintText(g, printedText.Substring(1, 5), posGuardBarL_X1, posGuardBarC_X0);
			PrintText(g, printedText.Substring(6, 5), posGuardBarC_X1, posGuardBarR_X0);
			PrintText(g, printedText.Substring(11, 1), posGuardBarR_X1);
		}

		/// <summary>
		/// <para>
		/// Table of bar-codes so generate the either block for both parities.
		/// </para>
		/// <para>
		/// Each entry has a name-part and a value-part.<br/>
		/// The name is the digit that this entry represents.<br/>
		/// The value is a string that defines the blurs and blanks<br/>
		/// (the code of the displayed barcode). Each character in the string<br/>
		/// is either a '1', the barcode is black at this point, or a '0', the<br/>
		/// barcode has a blank in this point. One block in the code (so to<br/>
		/// say) is made up of 7 bars/blanks that each have a width.<br/>
		/// The width of a bar/blak is defined by where the value is placed in the<br/>
		/// string. At position 0 is the bar/blank that is BarModule units wide<br/>
		/// and so on. Position 0 is 1x BarModule units wide, position 1 is 2x<br/>
		/// BarModule units wide and so on.<br/>
		/// With other wards: A bar/blank has the units-wide specified by its position<br/>
		/// in 0-based index.
		/// </para>
		/// </summary>
		protected static readonly XlatTableEntry[] tblUPCA = new XlatTableEntry[]  {
			new XlatTableEntry('0', "3211"),
			new XlatTableEntry('1', "2221"),
			new XlatTableEntry('2', "2122"),
			new XlatTableEntry('3', "1411"),
			new XlatTableEntry('4', "1132"),
			new XlatTableEntry('5', "1231"),
			new XlatTableEntry('6', "1114"),
			new XlatTableEntry('7', "1312"),
			new XlatTableEntry('8', "1213"),
			new XlatTableEntry('9', "3112")
		};
	}
}
