/*
 * Exception carrying a lexer syntax-error message; both constructors pass only the formatted text
 * to the base Exception.
 */
using System;

namespace DALDELIO.Text.CC
{
    public class LexerException : Exception
    {
        #region Singleton
        #endregion
        public LexerException(Lexer lexer, string msg) : base(msg)
        {
        }
        public LexerException(Lexer lexer, string fmt, params object[] args) : base(string.Format(fmt, args))
        {
        }

    }
}
