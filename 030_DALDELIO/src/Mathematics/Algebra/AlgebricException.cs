/*
 * Exception for algebra failures whose Message returns exactly the given text, or an empty string
 * when built without one.
 */
using System;

namespace DALDELIO.Mathematics.Algebra
{
    public class AlgebricException : Exception
    {
        public AlgebricException() {}

        public AlgebricException(string message) : base(message)
        {
            m_message = message;
        }

        public override String Message
        {
            get { return m_message; }
        }

        protected string m_message = "";
    } // class AlgebricException : Exception
}  // namespace DALDELIO.Mathematics.Algebra
