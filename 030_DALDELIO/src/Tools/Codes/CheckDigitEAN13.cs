// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>European Article Numbering - 13</h1>
    /// </summary>
    public class CheckDigitEAN13 : CheckDigitModulus
    {
        /// <summary>
        /// Dummy constructor.
        /// </summary>
        public CheckDigitEAN13()
        {
            // With weights 1,3,1,3..., the body 400638133393 gives a total of 89, so the check
            // digit is 1.
            setRules(CheckDigitType.EAN13, ModulusType.ProductAdd, 10, "1313131313131");
        }
    }
}
