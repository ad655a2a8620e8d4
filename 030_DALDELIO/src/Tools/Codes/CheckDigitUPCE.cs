using System.Collections;

// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>Universal Product Code - E</h1>
    /// </summary>
    public class CheckDigitUPCE : CheckDigitUPCA
    {
        /// <summary>
        /// Static compress from UPC-E to UPC-A
        /// </summary>
        public static string ToUPCA(string code)
        {
            CheckDigitUPCE cd = new CheckDigitUPCE();
            return cd.Expand(code);
        }

        /// <summary>
        /// Dummy constructor.
        /// </summary>
        public CheckDigitUPCE()
        {
            m_type = CheckDigitType.UPCE;
            m_name = CheckDigitType.UPCE.ToString();
        }

        /// <summary>
        /// Compute the check-digit for a given data string.
        /// </summary>
        /// <exception cref="BadDataException"/>
        public override int Compute(string data)
        {
            // UPC-E check digits are worked out on the expanded UPC-A form.
            return base.Compute(Expand(data));
        }

        /// <summary>
        /// Returns the input edited with the correct check-digit.
        /// </summary>
        public override string GetCheckDigited(string data)
        {
            // Expand already ends with the UPC-A check digit, which is the UPC-E one too.
            string code = Expand(data);
            return (data.Length < 7 ? "0" + data : data) + code[code.Length - 1];
        }

        /// <summary>
        /// Returns if the input has the correct check-digit.
        /// </summary>
        public override bool IsValid(string data)
        {
            // A plain CheckDigitUPCA is used, because this class's own overrides would try to
            // expand the already expanded code a second time. Only an eight-digit code carries
            // its check digit; for a shorter one Expand computes it.
            CheckDigitUPCA cd = new CheckDigitUPCA();
            try
            {
                return cd.IsValid(Expand(data)) && data.Length == 8;
            }
            catch(CheckDigitException)
            {
                // Expand itself refuses a wrong eighth digit.
                return false;
            }
        }

        /// <summary>
        /// Generates information about the code.
        /// </summary>
        /// <returns>Returns a dictionary with strings.</returns>
        public override IDictionary Properties(string data)
        {
            IDictionary dict = base.Properties(data);
            dict.Add("UPC-A equivalent", Expand(data));
            return dict;
        }

        public string Expand(string code)
        {
            string codePrev = code;

            // Wrong argument?
            if(code == null)
            {
                throw new BadDataException("UPC-E: Invalid data string: <null>");
            }
            else if(code.Length < 7)
            {
                // A 6-digit body gets the implied number-system 0 added in front.
                code = '0' + code;
            }

            // Bad argument?
            if(code[0] != '0' || code.Length < 7 || code.Length > 8)
            {
                throw new BadDataException("UPC-E: Invalid data string: " + codePrev); 
            }

            // Verify implied check-digit
            char checkdigit = '\0';

            // When 8 characters are given, the eighth is the check digit. It is checked against
            // the expanded form further down.
            if(code.Length == 8)
            {
                checkdigit = code[7];
                code = code.Substring(0, 7);
            }

            // Parity should bother us...
            switch(code[6])
            {
                case '0':
                case '1':
                case '2':
                    code = code.Substring(0, 3) + code[6] + "0000" + code.Substring(3, 3);
                    break;
                
                case '3':
                    code = code.Substring(0, 4) + "00000" + code.Substring(4, 2);
                    break;
                
                case '4':
                    code = code.Substring(0, 5) + "00000" + code[5];
                    break;
                
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    code = code.Substring(0, 6) + "0000" + code[6];
                    break;

                default:
                    throw new BadDataException("UPC-E: Invalid data string: " + codePrev);
            }

            CheckDigit cd = new CheckDigitUPCA();
            // The UPC-A check digit computed here is returned as part of the result, so the output
            // is always 12 digits.
            code = cd.GetCheckDigited(code);

            if(checkdigit != '\0' && code[code.Length-1] != checkdigit)
            {
                throw new BadDataException("UPC-E: Invalid check-digit: " + codePrev);
            }

            // We're almost done!
            return code;
        }
    }
}
