// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>ISBN - International Standard Book Number</h1>
    /// </summary>
    public class CheckDigitISBN : CheckDigitModulus
    {
        /// <summary>
        /// Static instance of conversions
        /// </summary>
        public static string ToEAN13(string isbnCode)
        {
            CheckDigitISBN cd = new CheckDigitISBN();
            return cd.GetEAN13(isbnCode);
        } 

        /// <summary>
        /// Dummy constructor.
        /// </summary>
        public CheckDigitISBN()
        {
            // The weight for the first ISBN digit is 10 (written 'X'), and the remainder is taken
            // modulo 11.
            setRules(CheckDigitType.ISBN, ModulusType.ProductAdd, 11, "X987654321");
        }

        /// <summary>
        /// <para>
        /// Converts a code to an EAN-13 code. This is not really necessary,
        /// as they use the same bit-images, only a converstion is needed
        /// to be compatible with the rest of the world.
        /// </para>
        /// </summary>
        public string GetEAN13(string code)
        {
            CheckDigit cd13 = new CheckDigitEAN13();
            // Only the first nine ISBN digits are kept. The ISBN check digit is dropped and a new
            // EAN-13 check digit is worked out after the 978 prefix.
            return cd13.GetCheckDigited("978" + code.Substring(0, 9));
        }
    }
}
