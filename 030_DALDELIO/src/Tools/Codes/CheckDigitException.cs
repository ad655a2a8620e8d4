using System;

namespace DALDELIO.Tools.Codes
{
    /// <summary>
    /// Thrown when a check-digit algorithm cannot be set up or applied.
    /// </summary>
    public class CheckDigitException : Exception
    {
        public CheckDigitException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when the data given to a check-digit algorithm is not valid.
    /// </summary>
    public class BadDataException : CheckDigitException
    {
        public BadDataException(string message) : base(message)
        {
        }
    }
}
