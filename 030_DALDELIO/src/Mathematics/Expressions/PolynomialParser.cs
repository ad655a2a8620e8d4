/*
 * Turns text such as "2x^3 - x + 4" into a Polynomial with real coefficients. It scans left to
 * right with one alternation regex that matches a sign, a number, or x with an optional ^power.
 * Two state variables, a pending sign and a pending coefficient, decide which power each number
 * belongs to. Coefficients for a power that appears more than once are summed, and the result is
 * packed into a dense array indexed by power. Any unmatched character, gap or out-of-order token
 * throws ExpressionException with the position reached.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DALDELIO.Mathematics.Expressions
{
  /// <summary>
  /// Polynomial expressions parser
  /// </summary>
  public sealed class PolynomialParser
  {
    /// <summary>
    /// Gets PolynomialParser instance
    /// </summary>
    public static PolynomialParser Instance
    {
      get { return _Instance; }
    }
    private static PolynomialParser _Instance = new PolynomialParser();

    private PolynomialParser()
    {
    }

    /// <summary>
    /// Parse polynomial with real coefficients
    /// </summary>
    public Polynomial ParseReal(string s)
    {
      // Whitespace is accepted only around a sign. A leading space or a space between "2" and "x"
      // fails to match at the current index and is a syntax error.
      string opPat = @"(\s*(?<op>[+-])\s*)";
      string aPat = @"(?<a>" + DALDELIO.Text.CommonRegex.PATTERN_UFPN + ")";
      string xPat = @"(?<x>(x(\^(?<xn>" + DALDELIO.Text.CommonRegex.PATTERN_UINT + "))?))";
      Regex rOp = new Regex(opPat + "|" + aPat + "|" + xPat);
      Dictionary<int, double> coeffs = new Dictionary<int, double>();
      string pendingop = "";
      double a = 1.0;
      bool pendinga = false;
      int index = 0;
      // An empty string still runs the loop once and throws, either because nothing matched or
      // because every group came back empty.
      do
      {
        Match m = rOp.Match(s, index);
        // Match(s, index) searches forward. Requiring m.Index == index stops characters from being
        // skipped silently.
        if (m == null || !m.Success || m.Index != index)
        {
          SyntaxError(s, index);
        }
        string dop = m.Result("${op}");
        string da = m.Result("${a}");
        string dx = m.Result("${x}");
        string dn = m.Result("${xn}");
        if (!StdLib.IsNullOrEmpty(dop))
        {
          // A sign directly after another sign, as in "x - + 2", is rejected.
          if (!StdLib.IsNullOrEmpty(pendingop))
          {
            SyntaxError(s, index);
          }
          // A number followed by a sign had no x after it, so it is stored as the constant term.
          if (pendinga)
          {
            UpdateCoefficient(coeffs, 0, a);
            pendinga = false;
          }
          pendingop = dop;
        }
        else if (!StdLib.IsNullOrEmpty(da))
        {
          // A number needs a preceding sign unless it is the first term. It also cannot follow
          // another number that is still pending.
          if ((StdLib.IsNullOrEmpty(pendingop) && coeffs.Count != 0) || pendinga)
          {
            SyntaxError(s, index);
          }
          a = StdLib.ConvertTo(da, 0.0);
          // The sign is folded into the coefficient. For "- 3x", a becomes −3 and is then used by
          // the x branch.
          if (pendingop == "-") a = -a;
          pendinga = true;
          pendingop = "";
        }
        else if (!StdLib.IsNullOrEmpty(dn))
        {
          // This branch must come before the plain-x branch, because a match with a power also
          // fills the x group. A bare x with no number gets a coefficient of 1 or −1 from the
          // pending sign.
          if (StdLib.IsNullOrEmpty(pendingop) && !pendinga && coeffs.Count != 0)
          {
            SyntaxError(s, index);
          }
          if (!pendinga)
          {
            if (pendingop == "-") a = -1;
            else a = 1;
          }
          int n = StdLib.ConvertTo(dn, 0);
          UpdateCoefficient(coeffs, n, a);
          pendinga = false;
          pendingop = "";
        }
        else if (!StdLib.IsNullOrEmpty(dx))
        {
          if (StdLib.IsNullOrEmpty(pendingop) && !pendinga && coeffs.Count != 0)
          {
            SyntaxError(s, index);
          }
          if (!pendinga)
          {
            if (pendingop == "-") a = -1;
            else a = 1;
          }
          UpdateCoefficient(coeffs, 1, a);
          pendinga = false;
          pendingop = "";
        }
        else
        {
          SyntaxError(s, index);
        }
        index += m.Length;
      } while (index < s.Length);
      // A trailing sign is an error. A trailing number with no x, as in "x + 4", becomes the
      // constant term.
      if (pendingop != "") SyntaxError(s, index);
      if (pendinga) UpdateCoefficient(coeffs, 0, a);
      return CreatePolynomial(coeffs);
    }

    /// <summary>
    /// This always throws, so the statements after each call in ParseReal never run on an error.
    /// </summary>
    private void SyntaxError(string expr, int pos)
    {
      throw new ExpressionException(string.Format("Syntax error near position {0}!", pos), expr);
    }

    private void UpdateCoefficient(Dictionary<int, double> coeffs, int n, double a)
    {
      double aa;
      // A power that appears again adds to the existing value. For example, "x + 2x" leaves
      // coeffs[1] = 3.
      if (coeffs.TryGetValue(n, out aa)) a += aa;
      coeffs[n] = a;
    }

    /// <summary>
    /// The array length is the highest power plus one, and absent powers stay 0. For example, {2:
    /// 3, 0: 5} becomes [5, 0, 3].
    /// </summary>
    private Polynomial CreatePolynomial(Dictionary<int, double> coeffs)
    {
      int maxI = 0;
      foreach (int n in coeffs.Keys)
      {
        if (n > maxI) maxI = n;
      }
      double[] a = new double[maxI + 1];
      foreach (KeyValuePair<int, double> kvp in coeffs)
      {
        a[kvp.Key] = kvp.Value;
      }
      return new Polynomial(a);
    }
  }
}
