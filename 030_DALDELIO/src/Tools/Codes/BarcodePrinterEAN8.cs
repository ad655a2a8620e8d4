using System.Drawing;

namespace DALDELIO.Tools.Codes
{	
	/// <summary>
	/// <h1>BarcodePrinter (EAN8) for C#</h1>
	/// <para>
	/// This is a subclass of BarcodePrinter that represents EAN-8 barcodes.
	/// See the documentation for details about EAN-8 barcodes.
	/// </para>
	/// </summary>
	public class BarcodePrinterEAN8 : BarcodePrinterEAN13
	{
		/// <summary>
		/// Creates a new object with an unset barcode.
		/// </summary>
		public BarcodePrinterEAN8()
		{
		}

        /// <summary>
        /// Creates a new object with a given barcode.
        /// </summary>
		public BarcodePrinterEAN8(string code) : this()
		{
			Code = code;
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
            // EAN-8 has no parity pattern, so all four left-hand digits use table A.
            AddGuardBars(g, "101");
            posGuardBarL_X1 = currentX;

			// Print the left block
			for(int cnt = 0; cnt < 4; cnt++)
			{
				AddBars(g, "0101", tblEAN_LeftA, printedCode[cnt]);
			}

            // Print the center-guard bar
            posGuardBarC_X0 = currentX;
            AddGuardBars(g, "01010");
            posGuardBarC_X1 = currentX;

			// Print the right block
			for(int cnt = 4; cnt < 8; cnt++)
			{
				AddBars(g, "1010", tblEAN_Right, printedCode[cnt]);
			}

            // Print right-guard bar
            posGuardBarR_X0 = currentX;
            AddGuardBars(g, "101");
            posGuardBarR_X1 = currentX;

            // Print the text-part with the check-digit
			PrintText(g, printedText.Substring(0, 4), posGuardBarL_X1, posGuardBarC_X0);
			PrintText(g, printedText.Substring(4, 4), posGuardBarC_X1, posGuardBarR_X0);
		}
	}
}
