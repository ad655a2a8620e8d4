using System;

// A namespace for code related to barcodes.
namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// <h1>Zero check-digit</h1>
    /// </summary>
    public class CheckDigitZero : CheckDigitNone
    {
        /// <summary>
        /// The corresponding type.
        /// </summary>
        public override CheckDigitType Type { get { return CheckDigitType.Zero; } } 


        /// <summary>
        /// Dummy constructor.
        /// </summary>
        public CheckDigitZero()
        {
        }

        /// <summary>
        /// Compute the check-digit for a given data string.
        /// </summary>
        public override int Compute(string data)
        {
            return 0;
        }

        /// <summary>
        /// Returns the input edited with the correct check-digit.
        /// </summary>
        public override string GetCheckDigited(string data)
        {
            int cd = Compute(data);
            // A check digit of 10 is written as a single 'X', which keeps the code length fixed.
            if(cd == 10)
                data = data + "X";
            else
                data = data + cd;

            return data;
        }

        /// <summary>
        /// Returns if the input has the correct check-digit.
        /// </summary>
        public override bool IsValid(string data)
        {
            try
            {
                // An empty string throws IndexOutOfRangeException here, which the catch below does
                // not handle.
                int cd1 = GetNumber(data[data.Length-1]);
                int cd2 = Compute(data.Substring(0, data.Length-1));

                // Compare them
                return (cd1 == cd2);
            }
            catch(CheckDigitException)
            {
                return false;
            }
        }
    }
}
