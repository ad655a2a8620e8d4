namespace DALDELIO.Mathematics.Expressions
{
  /// <summary>
  /// Alias of ExpressionsParser for backward compatibility.
  /// </summary>
  public sealed class RealExpressionsParser : ExpressionsParser
  {
    /// <summary>
    /// Construct RealExpressionsParser instance
    /// </summary>
    private RealExpressionsParser()
    {
    }
  }
}
