/*
 * A single shared parser turns text expressions into complex-valued function objects on top of
 * ExpressionsParserBase. Each ParseFunction overload packs its variable names into an array, calls
 * ParseFunctionEx and casts the result to the function type for that many variables. Before the
 * LALR(1) tables are built, the grammar's NUMBER token is given a complex-number regex. GetValue
 * then uses that same regex to turn each literal into "new Complex(re,im)" source text.
 * TypeSignature, GetReturnType and MathMap supply the remaining type-specific names.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DALDELIO.Text.CC;
using DALDELIO.Text;

namespace DALDELIO.Mathematics.Expressions
{
  /// <summary>
  /// Complex Expression Parser
  /// </summary>
  public sealed class ComplexExpressionsParser : ExpressionsParserBase
  {
    /// <summary>
    /// The global expressions parser
    /// </summary>
    public static ComplexExpressionsParser Instance
    {
      get { return _Instance; }
    }

    //should be only used by internal class initialization
    private static ComplexExpressionsParser _Instance =
        new ComplexExpressionsParser();

    private ComplexExpressionsParser()
    {
    }

    /// <summary>
    /// Parse complex function with 1 variable (independent)
    /// </summary>
    public ComplexFunction2D ParseFunction(string expr)
    {
      // The single variable is named "x" when the caller gives no name.
      return ParseFunction(expr, "x");
    }

    /// <summary>
    /// Parse complex function with 1 variable (independent)
    /// </summary>
    public ComplexFunction2D ParseFunction(string expr, string x)
    {
      // The cast matches GetReturnType's case 1. If ParseFunctionEx returned some other type, the
      // cast would throw InvalidCastException.
      return (ComplexFunction2D)ParseFunctionEx(expr, new string[] { x });
    }

    /// <summary>
    /// Parse complex function with 2 variables (independent)
    /// </summary>
    public ComplexFunction3D ParseFunction(string expr, string x, string y)
    {
      return (ComplexFunction3D)ParseFunctionEx(expr, new string[] { x, y });
    }

    /// <summary>
    /// Parse complex function with 3 variables (independent)
    /// </summary>
    public ComplexFunction4D ParseFunction(string expr,
      string x, string y, string z)
    {
      return (ComplexFunction4D)ParseFunctionEx(expr, new string[] { x, y, z });
    }

    /// <summary>
    /// Parse complex function with 4 variables (independent)
    /// </summary>
    public ComplexFunction5D ParseFunction(string expr,
      string x, string y, string z, string t)
    {
      return (ComplexFunction5D)ParseFunctionEx(expr,
        new string[] { x, y, z, t });
    }

    /// <summary>
    /// Parse complex function with unlimited number of variables
    /// </summary>
    public ComplexFunctionND ParseFunction(string expr, params string[] vnames)
    {
      // C# overload resolution prefers the fixed overloads above for one to four separate name
      // arguments. This one is reached with an explicit array or with five or more names.
      return (ComplexFunctionND)ParseFunctionEx(expr, vnames);
    }

    /// <summary>
    /// Create parse tables for complex expressions
    /// </summary>
    protected override LRParseTables CreateParseTables(Grammar grammar)
    {
      // The null check covers a grammar that defines no NUMBER token; in that case the tables are
      // built from the grammar unchanged.
      LexRule nrule = grammar.Tokens["NUMBER"];
      if (nrule != null)
      {
        // The existing lexer rules are cleared first so that only the complex pattern matches
        // numbers; otherwise the old patterns would compete for the same text.
        nrule.RemoveAllRules();
        nrule.AddRegex(NumbersRegex);
      }
      return LRParseTables.CreateLRTables(grammar, ParseModes.LALR1);
    }

    /// <summary>
    /// Return complex signature "Complex"
    /// </summary>
    protected override string TypeSignature
    {
      get { return "Complex"; }
    }

    /// <summary>
    /// Return complex function type name
    /// </summary>
    protected override string GetReturnType(int argn)
    {
      // argn is the variable count. Counts of 5 or more, and 0 or negative counts, all fall to
      // ComplexFunctionND.
      switch (argn)
      {
        case 1: return "ComplexFunction2D";
        case 2: return "ComplexFunction3D";
        case 3: return "ComplexFunction4D";
        case 4: return "ComplexFunction5D";
        default: return "ComplexFunctionND";
      }
    }

    /// <summary>
    /// Unpacks constant to Complex type.
    /// </summary>
    protected override string GetValue(string arg)
    {
      Regex r = NumbersRegex;
      Match m = r.Match(arg);
      // When the literal does not match the pattern, the raw text is emitted into a Complex
      // string-constructor call instead.
      if (!m.Success)
      {
        return String.Format("new Complex(\"{0}\")", arg);
      }
      // Regex substitution leaves "${re}" as literal text when the pattern has no group of that
      // name, and yields an empty string when the group exists but did not take part. Both cases
      // become "0".
      string sre = m.Result("${re}");
      if (StdLib.IsNullOrEmpty(sre) || sre == "${re}")
      {
        sre = "0";
      }
      string sim = m.Result("${im}");
      if (StdLib.IsNullOrEmpty(sim) || sim == "${im}")
      {
        sim = "0";
      }
      string sipp = m.Result("${imp}");
      if (StdLib.IsNullOrEmpty(sipp) || sipp == "${imp}")
      {
        sipp = "0";
      }
      string sinn = m.Result("${imn}");
      if (StdLib.IsNullOrEmpty(sinn) || sinn == "${imn}")
      {
        sinn = "0";
      }
      // When the iip or iin group matched, its part counts as exactly 1, replacing whatever imp or
      // imn held.
      string siip = m.Result("${iip}");
      if (!StdLib.IsNullOrEmpty(siip) && siip != "${iip}")
      {
        sipp = "1";
      }
      string siin = m.Result("${iin}");
      if (!StdLib.IsNullOrEmpty(siin) && siin != "${iin}")
      {
        sinn = "1";
      }
      double nre = (double)StdLib.ConvertTo(sre, typeof(double));
      double nim = (double)StdLib.ConvertTo(sim, typeof(double));
      double nimp = (double)StdLib.ConvertTo(sipp, typeof(double));
      double nimn = (double)StdLib.ConvertTo(sinn, typeof(double));
      // The imaginary part combines three groups as im + imp − imn. For example, imn = "2.5" with
      // im and imp absent gives 0 + 0 − 2.5 = −2.5. Invariant culture keeps '.' as the decimal
      // separator; a ',' separator would add an extra constructor argument.
      return String.Format(System.Globalization.CultureInfo.InvariantCulture,
        "new Complex({0},{1})", nre, nim + nimp - nimn);
    }

    /// <summary>
    /// Returns mapping of "external" real functions
    /// </summary>
    protected override Dictionary<string, string> MathMap
    {
      get { return _MathMap; }
    }
    /// <summary>
    /// CreateParseTables and GetValue share this one instance, so the lexer and the value
    /// extraction always agree on what a number looks like.
    /// </summary>
    private Regex NumbersRegex =
      new Regex(CommonRegex.PATTERN_COMPLEX_UNSIGNED);

    /// <summary>
    /// Keys are the names used in expressions. Several are aliases for one target: ABS/NORM,
    /// LN/LOG, CH/COSH, SH/SINH and TH/TANH. SIGN, FLOOR, ROUND, CEILING and TRUNC map to the
    /// real-valued System.Math methods.
    /// </summary>
    private Dictionary<string, string> _MathMap =
      new Dictionary<string, string>()
        {
          { "E", "Math.E"},
          { "PI", "Math.PI"},
          { "RE", "Complex.ReOf"},
          { "IM", "Complex.ImOf"},
          { "CONJ", "Complex.Conjugate"},
          { "POW", "Complex.Pow"},
          { "SQRT", "Complex.Sqrt"},
          { "SIGN", "Math.Sign"},
          { "ABS", "Complex.Abs"},
          { "NORM", "Complex.Abs"},
          { "MAX", "Complex.Max"},
          { "MIN", "Complex.Min"},
          { "FLOOR", "Math.Floor"},
          { "ROUND", "Math.Round"},
          { "CEILING", "Math.Ceiling"},
          { "TRUNC", "Math.Truncate"},
          { "EXP", "Complex.Exp"},
          { "LN", "Complex.Log"},
          { "LOG", "Complex.Log"},
          { "LOG10", "Complex.Log10"},
          { "COS", "Complex.Cos"},
          { "SIN", "Complex.Sin"},
          { "TAN", "Complex.Tan"},
          { "SEC", "Complex.Sec"},
          { "COSEC", "Complex.Cosec"},
          { "COTAN", "Complex.Cotan"},
          { "ACOS", "Complex.Acos"},
          { "ASIN", "Complex.Asin"},
          { "ATAN", "Complex.Atan"},
          { "ATAN2", "Complex.Atan2"},
          { "COSH", "Complex.Cosh"},
          { "SINH", "Complex.Sinh"},
          { "TANH", "Complex.Tanh"},
          { "CH", "Complex.Cosh"},
          { "SH", "Complex.Sinh"},
          { "TH", "Complex.Tanh"},
          { "GAMMA", "CommonFunctions.Gamma"},
        };
  }
}
