using System;

namespace DALDELIO.Text.CC {
  /// <summary>
  /// This is the parser exception.
  /// </summary>
  public class ParseException : Exception {
    /// <summary>
    /// Construct a new exception.
    /// </summary>
    /// <param name="lexer">The lexer.</param>
    /// <param name="format">A format string.</param>
    /// <param name="args">Arguments to the format call.</param>
    public ParseException(Lexer lexer, string format, params object[] args) 
      : base(string.Format(format, args)) {
    }
  }
}
