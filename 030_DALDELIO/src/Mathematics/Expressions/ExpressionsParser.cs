namespace DALDELIO.Mathematics.Expressions
{
  /// <summary>
  /// Real expressions parser.
  /// </summary>
  public class ExpressionsParser : ExpressionsParserBase
  {
    /// <summary>
    /// The global expressions parser
    /// </summary>
    public static ExpressionsParser Instance
    {
      get { return _Instance; }
    }

    //should be only used by internal class initialization
    private static ExpressionsParser _Instance =
        new ExpressionsParser();
        
    /// <summary>
    /// Parse real function with 1 variable (independent)
    /// </summary>
    public RealFunction2D ParseFunction(string expr)
    {
      // The one-argument overload always names its variable "x".
      return ParseFunction(expr, "x");
    }

    /// <summary>
    /// Parse real function with 1 variable (independent)
    /// </summary>
    public RealFunction2D ParseFunction(string expr, string x)
    {
      // The cast relies on the base class returning the delegate type that matches the number of
      // names.
      return (RealFunction2D)ParseFunctionEx(expr, new string[] { x });
    }

    /// <summary>
    /// Parse real function with 2 variables (independent)
    /// </summary>
    public RealFunction3D ParseFunction(string expr, string x, string y)
    {
      return (RealFunction3D)ParseFunctionEx(expr, new string[] { x, y });
    }

    /// <summary>
    /// Parse real function with 3 variables (independent)
    /// </summary>
    public RealFunction4D ParseFunction(string expr,
      string x, string y, string z)
    {
      return (RealFunction4D)ParseFunctionEx(expr, new string[] { x, y, z });
    }

    /// <summary>
    /// Parse real function with 4 variables (independent)
    /// </summary>
    public RealFunction5D ParseFunction(string expr,
      string x, string y, string z, string t)
    {
      return (RealFunction5D)ParseFunctionEx(expr,
        new string[] { x, y, z, t });
    }

    /// <summary>
    /// Parse real function with unlimited number of variables
    /// </summary>
    public RealFunctionND ParseFunction(string expr, params string[] vnames)
    {
      // Takes any number of variable names; the cast type still has to match what the base class
      // builds for that count.
      return (RealFunctionND)ParseFunctionEx(expr, vnames);
    }

    /// <summary>
    /// Construct ExpressionsParser instance.
    /// It is protected because of private _Instance field.
    /// </summary>
    protected ExpressionsParser()
    {
    }
  }
}
