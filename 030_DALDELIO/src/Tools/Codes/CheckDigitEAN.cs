using System;

// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>Check-digit factory.</h1>
    /// </summary>
    public class CheckDigitEAN
    {
        /// <summary>
        /// Returns the CheckDigitType that a string may be. The string
        /// may be with or without check-digit. Will return
        /// CheckDigitType.Unknown if the code type could not be resolved.
        /// The boolean withcd signifies if the string has a check-digit
        /// or not. Return value of withcd does not matter.
        /// </summary>
        public static CheckDigitType GetCheckDigitType(string code)
        {
            return GetCheckDigitType(code, true);
        }

        /// <summary>
        /// <para>
        /// Returns the CheckDigitType that a string may be. The string
        /// may be with or without check-digit. Will return
        /// CheckDigitType.Unknown if the code type could not be resolved.
        /// </para>
        /// </summary>
        public static CheckDigitType GetCheckDigitType(string code, bool withcd)
        {
            string msg = code;
            // The code type is decided only by its length: 6, 7, 9, 11 or 12 digits, not counting
            // the check digit.
            int chunkSize = code.Length;

            if(withcd)
            {
                chunkSize -= 1;
                code = code.Substring(0, chunkSize);
            }

            CheckDigit checkDigit = null;

            // Resolve
            switch(chunkSize)
            {
                // A 6-digit body is tried as UPC-E. The usual 8-digit UPC-E, with its leading 0,
                // has a 7-digit body and so lands on EAN-8 first.
                case 6:   checkDigit = new CheckDigitUPCE(); break;
                case 7:   checkDigit = new CheckDigitEAN8(); break;
                case 9:   checkDigit = new CheckDigitISBN(); break;
                case 11:  checkDigit = new CheckDigitUPCA(); break;
                case 12:  checkDigit = new CheckDigitEAN13(); break;

                default: return CheckDigitType.Unknown;
            }

            // Was the code recognized?
            if(checkDigit == null)
                return CheckDigitType.Unknown;

            /*  Checks shall only generate compliance if the check-digit
                is correct. */
            if(!withcd)
                return checkDigit.Type;

            // Check if the code has a valid check-digit
            try
            {
                string code1 = checkDigit.GetCheckDigited(code);
                // The type is accepted only if adding the computed check digit gives back exactly
                // the input.
                if(msg.Equals(code1))
                    return checkDigit.Type;

                // Check for UPC-E
                if(chunkSize == 7)
                {
                    // An 8-character string that fails as EAN-8 is tried again as UPC-E, by
                    // expanding it to UPC-A and compressing it back.
                    string code2 = CheckDigitUPCE.ToUPCA(msg);
                    string code3 = CheckDigitUPCA.ToUPCE(code2);

                    // Does it match?
                    if(msg.Equals(code3))
                        return CheckDigitType.UPCE;
                }
            }
            catch(BadDataException)
            {
                // Something was bad. Drop it and return Unknown
            }

            // Nope, uncertain then...
            return CheckDigitType.Unknown;
        }

        /// <summary>
        /// Returns a check-digit for a given code. Even though the function
        /// returns a CheckDigit type pointer, it may actually point to a
        /// class of specialized correctness.
        /// The boolean withcd signifies if the string has a check-digit
        /// or not. Return value of withcd does not matter.
        /// </summary>
        public static CheckDigit GetCheckDigit(string code)
        {
            // This shorter overload always expects the check digit to be present.
            return GetCheckDigit(code, true);
        }

        /// <summary>
        /// <para>
        /// Returns a check-digit for a given code. Even though the function
        /// returns a CheckDigit type pointer, it may actually point to a
        /// class of specialized correctness.
        /// </para>
        /// </summary>
        public static CheckDigit GetCheckDigit(string code, bool withcd)
        {
            switch(GetCheckDigitType(code, withcd))
            {
                case CheckDigitType.EAN8:  return new CheckDigitEAN8();
                case CheckDigitType.EAN13: return new CheckDigitEAN13();
                case CheckDigitType.UPCA:  return new CheckDigitUPCA(); 
                case CheckDigitType.UPCE:  return new CheckDigitUPCE();
                case CheckDigitType.ISBN:  return new CheckDigitISBN();

                // Unknown codes get CheckDigitNone, which accepts any input as valid.
                default:                   return new CheckDigitNone();
            }
        }

        private CheckDigitEAN()
        {
        }
    }
}
