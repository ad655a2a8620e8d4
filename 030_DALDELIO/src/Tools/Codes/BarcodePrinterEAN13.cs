using System;
using System.Drawing;
using DALDELIO.Collections;
using DALDELIO.Tools.Codes;

namespace DALDELIO.Tools.Codes
{	
	/// <summary>
	/// <h1>BarcodePrinter (EAN13) for C#</h1>
	/// <para>
	/// This is a subclass of BarcodePrinter that represents EAN-13 barcodes.
	/// See the documentation for details about EAN-13 barcodes.
	/// </para>
	/// </summary>
	public class BarcodePrinterEAN13 : BarcodePrinter
	{
		/// <summary>
		/// Creates a new object with an unset barcode.
		/// </summary>
		public BarcodePrinterEAN13()
		{
		}

        /// <summary>
        /// Creates a new object with a given barcode.
        /// </summary>
		public BarcodePrinterEAN13(string code) : this()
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
			// The printed digits come from PrintedCode and the caption from Text, so the two can
			// differ, as in the ISBN subclass.
			string printedText = Text;

            // Get the first digit
			char[] crossTable = tblEANCode[(int)Char.GetNumericValue(printedCode[0])].Name.ToCharArray();

            // Print left-guard bar
            posGuardBarL_X0 = currentX;
            // Each guard records its start and end x positions so the digit text can later be
            // centred between the guards.
            AddGuardBars(g, "101");
            posGuardBarL_X1 = currentX;

			// Print the first digit
			AddBars(g, "0101", tblEAN_LeftA, printedCode[1]);

			// Print the left block with parity cross tabled
			for(int cnt = 2; cnt < 7; cnt++)
			{
				// The parity pattern covers only digits 2 to 6, because digit 1 is always printed
				// with the A table. The first digit itself is never drawn as bars and only picks
				// the pattern.
				if(crossTable[cnt - 2] == 'B')
					AddBars(g, "0101", tblEAN_LeftB, printedCode[cnt]);
				else
					AddBars(g, "0101", tblEAN_LeftA, printedCode[cnt]);
			}

            // Print the center-guard bar
            posGuardBarC_X0 = currentX;
			// The centre guard starts with a space, because the last left-hand digit ends on a
			// bar.
			AddGuardBars(g, "01010");
            posGuardBarC_X1 = currentX;

			// Print the right block
			for(int cnt = 7; cnt < 13; cnt++)
			{
				// Right-hand digits start with a bar ("1010") and use the same widths as table A,
				// with the colours the other way round.
				AddBars(g, "1010", tblEAN_Right, printedCode[cnt]);
			}

            // Print right-guard bar
            posGuardBarR_X0 = currentX;
            AddGuardBars(g, "101");
            posGuardBarR_X1 = currentX;

			// Print the text-part with the check-digit
			PrintText(g, printedText.Substring(0, 1), posGuardBarL_X0, true);
			// The first digit sits outside the left guard. The next six digits go between the left
			// and centre guards, and the last six between the centre and right guards.
			PrintText(g, printedText.Substring(1, 6), posGuardBarL_X1, posGuardBarC_X0);
			PrintText(g, printedText.Substring(7, 6), posGuardBarC_X1, posGuardBarR_X0);
		}

		/// <summary>
		/// <para>
		/// Table of bar-codes so generate the left-block for both parities.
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
		protected static readonly XlatTableEntry[] tblEAN_LeftA = new XlatTableEntry[]  {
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
	
		/// <summary>
		/// The B table is table A with the width order reversed. For digit 0, "3211" becomes
		/// "1123".
		/// </summary>
		protected static readonly XlatTableEntry[] tblEAN_LeftB = new XlatTableEntry[]  {
			new XlatTableEntry('0', "1123"),
			new XlatTableEntry('1', "1222"),
			new XlatTableEntry('2', "2212"),
			new XlatTableEntry('3', "1141"),
			new XlatTableEntry('4', "2311"),
			new XlatTableEntry('5', "1321"),
			new XlatTableEntry('6', "4111"),
			new XlatTableEntry('7', "2131"),
			new XlatTableEntry('8', "3121"),
			new XlatTableEntry('9', "2113")
		};
	
		/// <summary>
		/// Table of bar-codes so generate the right-block for both parities.
		/// The same as the A-part in 'tblEAN_LeftA'
		/// </summary>
		protected static readonly XlatTableEntry[] tblEAN_Right = new XlatTableEntry[]  
		  {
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
	
		/// <summary>
		/// Table of parities for the left-block: For each digit of the first
		/// digit in the barcode: If the parity should use the A-part or the B-part.
		/// </summary>
		protected static readonly XlatTableEntry[] tblEANCode = new XlatTableEntry[] 
		  { 
			new XlatTableEntry('0', "AAAAA"),
			new XlatTableEntry('1', "ABABB"),
			new XlatTableEntry('2', "ABBAB"),
			new XlatTableEntry('3', "ABBBA"),
			new XlatTableEntry('4', "BAABB"),
			new XlatTableEntry('5', "BBAAB"),
			new XlatTableEntry('6', "BBBAA"),
			new XlatTableEntry('7', "BABAB"),
			new XlatTableEntry('8', "BABBA"), 
			new XlatTableEntry('9', "BBABA")
		};
	}
}
