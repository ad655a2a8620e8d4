using System;
using System.Collections;

// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>No check-digits supported</h1>
    /// </summary>
    public class CheckDigitNone : CheckDigit
    {
        /// <summary>
        /// The corresponding type.
        /// </summary>
        public virtual CheckDigitType Type { get { return CheckDigitType.None; } } 

        /// <summary>
        /// The name of this type.
        /// </summary>
        public virtual string Name { get { return Type.ToString(); } }


        /// <summary>
        /// Dummy constructor.
        /// </summary>
        public CheckDigitNone()
        {
        }

        /// <summary>
        /// Compute the check-digit for a given data string.
        /// </summary>
        public virtual int Compute(string data)
        {
            // -1 means no check digit exists for this type.
            return -1;
        }

        /// <summary>
        /// Returns the input edited with the correct check-digit.
        /// </summary>
        public virtual string GetCheckDigited(string data)
        {
            return data;
        }

        /// <summary>
        /// Returns if the input has the correct check-digit.
        /// </summary>
        public virtual bool IsValid(string data)
        {
            return true;
        }

        public virtual IDictionary Properties(string data)
        {
            Hashtable ht = new Hashtable();

            // When the code is not valid, a check digit is appended before the last character is
            // split off. In this base class IsValid is always true, so data is used as given.
            data = IsValid(data) ? data : GetCheckDigited(data);
            ht.Add("CheckDigitType", Name);
            ht.Add("Code w/ checkdigit", data);
            // An empty string throws here, because Length - 1 is negative.
            ht.Add("Code w/o checkdigit", data.Substring(0, data.Length - 1));
            ht.Add("Checkdigit", data[data.Length-1].ToString());

            return ht;
        }

        /// <summary>
        /// Converts a data string (with or without the checkdigit as the
        /// last character) into an array of numbers. The return value is
        /// null if a bad character is found or data is null.
        /// </summary>
        protected virtual int[] GetNumbers(string data)
        {
            if(data == null)
                return null;

            int[] numbers = new int[data.Length];
            for(int cnt = 0; cnt < numbers.Length; cnt++)
            {
                // The assignment and the test happen together, so the first character that cannot
                // be read stops the scan and gives null.
                if((numbers[cnt] = GetNumber(data[cnt])) == -1)
                    return null;
            }

            return numbers;
        }

        /// <summary>
        /// Converts a data character (within the numbers from 0-9
        /// including an eventual 'X') into an number. The return value
        /// is -1 if c is a bad character.
        /// </summary>
        protected virtual int GetNumber(char c)
        {
            // 'X' stands for 10, as in ISBN check digits. It is accepted in any position, not only
            // the last.
            if(c == 'X' || c == 'x')
                return 10;
            else if(!Char.IsDigit(c))
                return -1;

            return (int)Char.GetNumericValue(c);
        }
    }
}
