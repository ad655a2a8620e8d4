using System;
using System.Collections;

// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>Credit card check-digit</h1>
    /// <para>
    /// There is three check-digits possible in a credit card. One at the
    /// end of the number, a second within the last for digits. The first
    /// digit is a indication of the card company that has made the card.
    /// </para>
    /// </summary>
    public class CheckDigitCreditCard : CheckDigitZero
    {
        /// <summary>
        /// The corresponding type.
        /// </summary>
        public override CheckDigitType Type { get { return CheckDigitType.CreditCard; } } 


        /// <summary>
        /// Dummy constructor.
        /// </summary>
        public CheckDigitCreditCard()
        {
        }

        /// <summary>
        /// Compute the check-digit for a given data string.
        /// </summary>
        /// <exception cref="BadDataException"/>
        public override int Compute(string data)
        {
            int[] buf = GetNumbers(data);

            // Wrong input-data?
            if(buf == null)
                throw new BadDataException("Invalid data string: " + data);

            // Let's go through the numbers
            int result = 0;
            for(int cnt = 0; cnt < buf.Length; cnt++)
            {
                // Digits are read from the right, and every second one, starting with the
                // rightmost, is doubled. The check digit itself is not part of data.
                int num = buf[buf.Length-1-cnt];

                // Process
                if(cnt % 2 == 0)
                {
                    // Subtracting 9 from a doubled value adds its two digits: 7 gives 14, and 14 -
                    // 9 = 5 = 1 + 4.
                    if((num = 2 * num) > 9)
                        num = num - 9;
                }

                // Add it to the result
                result += num;
            }

            // Return it
            int tmp = result % 10;
            // The outer % 10 turns a total that is already a multiple of 10 into a check digit of
            // 0 instead of 10.
            return (10 - tmp) % 10;
        }

        /// <summary>
        /// Returns the input edited with the correct check-digit.
        /// </summary>
        public override string GetCheckDigited(string data)
        {
            // Compute never returns 10, so the 'X' branch inherited from CheckDigitZero is
            // skipped.
            return data + Compute(data);
        }

        /// <summary>
        /// Generates information about the code.
        /// </summary>
        /// <returns>Returns a dictionary with strings.</returns>
        public override IDictionary Properties(string data)
        {
            IDictionary dict = base.Properties(data);
            string cd1 = (dict["Code w/o checkdigit"] as String);
            
            // Sniff MII
            switch(cd1[0])
            {
                case '0': dict.Add("Major industry identifier", "ISO/TC 68 and other industry assignments"); break;
                case '1': dict.Add("Major industry identifier", "Airlines"); break;
                case '2': dict.Add("Major industry identifier", "Airlines and other industry assignments"); break;
                case '3': dict.Add("Major industry identifier", "Travel and entertainment"); break;
                case '4': dict.Add("Major industry identifier", "Banking and financial"); break;
                case '5': dict.Add("Major industry identifier", "Banking and financial"); break;
                case '6': dict.Add("Major industry identifier", "Merchandizing and banking"); break;
                case '7': dict.Add("Major industry identifier", "Petroleum"); break;
                case '8': dict.Add("Major industry identifier", "Telecommunications and other industry assignments"); break;
                case '9': dict.Add("Major industry identifier", "National assignment"); break;
            }

            // This needs at least four digits before the check digit, or Substring throws.
            int dig1 = Int32.Parse(cd1.Substring(0, 1));
            int dig2 = Int32.Parse(cd1.Substring(0, 2));
            int dig3 = Int32.Parse(cd1.Substring(0, 3));
            int dig4 = Int32.Parse(cd1.Substring(0, 4));

            // Validate issuer identifier
            if((dig3 >= 300 && dig3 <= 305) || (dig2 == 36) || (dig2 == 38))
                dict.Add("Issuer identifier", "Diner's club/Carte blanche");
            else if((dig2 == 34) || (dig2 == 37))
                dict.Add("Issuer identifier", "American express");
            else if(dig1 == 4)
                dict.Add("Issuer identifier", "Visa");
            else if((dig2 >= 51) && (dig2 <= 55))
                dict.Add("Issuer identifier", "Mastercard");
            else if(dig4 == 6011)
                dict.Add("Issuer identifier", "Discover");
            else if(dig1 == 9)
            {
                // These two values are taken from the full input string, not from cd1.
                dict.Add("Local Issuer identifier", data.Substring(4, 2));
                dict.Add("ISO 3166 country code", data.Substring(1, 3));
            }
            
            // Add account number
            dict.Add("Account number", cd1.Substring(6));

            // Done.
            return dict;
        }
    }
}
