using System;

// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>Universal Product Code - A</h1>
    /// </summary>
    public class CheckDigitUPCA : CheckDigitModulus
    {
        /// <summary>
        /// Static compress from UPC-A to UPC-E
        /// </summary>
        public static string ToUPCE(string code)
        {
            CheckDigitUPCA cd = new CheckDigitUPCA();
            return cd.Compress(code);
        }


        /// <summary>
        /// Dummy constructor.
        /// </summary>
        public CheckDigitUPCA()
        {
            setRules(CheckDigitType.UPCA, ModulusType.ProductAdd, 10, "313131313131");
        }

        public string Compress(string code)
        {
            if(code == null)
            {
                throw new BadDataException("UPC-A: Invalid data string: <null>");
            }
            else if(code.Length == 11)
            {
                // An 11-digit body gets its check digit added before the checks below, so both 11-
                // and 12-digit input is accepted.
                code = GetCheckDigited(code);
            }

            if(!IsValid(code))
            {
                throw new BadDataException("UPC-A: Invalid data string " + code);
            }
            else if(code[0] != '0')
            {
                throw new BadDataException("UPC-A: Invalid data string " + code);
            }
            /* The first digit in the product code is always 0.
              
               Lets verify number 2-6, we don't really care about the left
               guard. */
            else if(code.Substring(6, 4).Equals("0000") && code[10] >= '5' && code[10] <= '9')
            {
                // This rule is tried first: when the number ends in 5 to 9 after four zeros, that
                // last digit is kept as the UPC-E marker.
                return code.Substring(0, 6) + code[10] + code[11];
            }
            else if(code.Substring(5, 5).Equals("00000"))
            {
                // A marker of '4' tells Expand to put five zeros back after the fifth digit.
                return code.Substring(0, 5) + code[10] + '4' + code[11];
            }
            else if(code.Substring(4, 5).Equals("00000"))
            {
                // A marker of '3' stands for five zeros after the fourth digit.
                return code.Substring(0, 4) + code.Substring(9, 2) + '3' + code[11];
            }
            else if(code.Substring(4, 4).Equals("0000"))
            {
                switch(code[3])
                {
                    case '0':
                    case '1':
                    case '2':
                        // In this case code[3] (0, 1 or 2) is itself the marker and is moved to
                        // the end.
                        return code.Substring(0, 3) + code.Substring(8, 3) + code[3] + code[11];
                }
            }

            // Nope, cannot be reduced to UPC-E
            throw new BadDataException("UPC-A: Invalid data string " + code);
        }
    }
}
