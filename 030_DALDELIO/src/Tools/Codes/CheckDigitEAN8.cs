// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>European Article Numbering - 8</h1>
    /// </summary>
    public class CheckDigitEAN8 : CheckDigitModulus
    {
        /// <summary>
        /// Dummy constructor.
        /// </summary>
        public CheckDigitEAN8()
        {
            // EAN-8 weighting starts with 3 on the first digit.
            setRules(CheckDigitType.EAN8, ModulusType.ProductAdd, 10, "31313131");
        }
    }
}
