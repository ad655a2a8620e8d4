using System;
using System.Drawing;
using DALDELIO.Collections;

namespace DALDELIO.Tools.Codes
{	
	/// <summary>
	/// <h1>BarcodePrinter (UPC-E) for C#</h1>
	/// <para>
	/// This is a subclass of BarcodePrinter that represents UPC-E barcodes.
	/// See the documentation for details about UPC-E barcodes.
	/// </para>
	/// </summary>
    public class BarcodePrinterUPCE : BarcodePrinterEAN13
	{
		/// <summary>
		/// Creates a new object with an unset barcode.
		/// </summary>
		public BarcodePrinterUPCE()
		{
		}

        /// <summary>
        /// Creates a new object with a given barcode.
        /// </summary>
        public BarcodePrinterUPCE(string code)
            : base(code)
		{
		}

		/// <summary>
		/// Painting method called by the Paint() methods in parent classes.
		/// </summary>
		protected override void PrintBarcode(Graphics g)
		{
			// Get the barcode and separate the check-digit
			char[] printedCode = PrintedCode.ToCharArray();
			// PrintedCode is expected to hold 8 characters: a leading digit, six data digits and
			// the check digit at index 7.
			string printedText = Text;

			// Get the parity pattern from the check-digit
			char[] crossTable = tblParity[(int)Char.GetNumericValue(printedCode[7])].Name.ToCharArray();

            // Print left-guard bar
            posGuardBarL_X0 = currentX;
            AddGuardBars(g, "101");
            posGuardBarL_X1 = currentX;

			// Print the left block with parity cross tabled
			for(int cnt = 1; cnt < 7; cnt++)
			{
				// 'A' here selects the B table, and anything else selects table A. The tblParity
				// letters are read the other way round from the EAN-13 pattern.
				if(crossTable[cnt - 1] == 'A')
					AddBars(g, "0101", tblEAN_LeftB, printedCode[cnt]);
				else
					AddBars(g, "0101", tblEAN_LeftA, printedCode[cnt]);
			}

            // Print right-guard bar
            posGuardBarR_X0 = currentX;
            // UPC-E has no centre guard. The six-module end guard follows the last data digit
            // directly.
            AddGuardBars(g, "010101");
            posGuardBarR_X1 = currentX;

            // Print the text-part with the check-digit
			PrintText(g, printedText.Substring(0, 1), posGuardBarL_X0, true);
			PrintText(g, printedText.Substring(1, 6), posGuardBarL_X1, posGuardBarR_X0);
			PrintText(g, printedText.Substring(7, 1), posGuardBarR_X1);
		}

		/// <summary>
		/// <para>
		/// Table of parities for the left-block: For each digit of the last digit
		/// in the expanded form of the barcode: If the parity should use the A-part or the B-part.
		/// </para>
		/// </summary>
		protected static readonly XlatTableEntry[] tblParity = new XlatTableEntry[] 
		  { 
			new XlatTableEntry('0', "AAABBB"),
			new XlatTableEntry('1', "AABABB"),
			new XlatTableEntry('2', "AABBAB"),
            new XlatTableEntry('3', "AABBBA"),
			new XlatTableEntry('4', "ABAABB"),
			new XlatTableEntry('5', "ABBAAB"),
			new XlatTableEntry('6', "ABBBAA"),
			new XlatTableEntry('7', "ABABAB"),
			new XlatTableEntry('8', "ABABBA"), 
			new XlatTableEntry('9', "ABBABA")
		};
	}
}
