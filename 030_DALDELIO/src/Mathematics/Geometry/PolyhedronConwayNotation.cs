/*
 * Builds polyhedra from Conway notation strings such as "tkC". Parse reads the string right to
 * left. The rightmost letter becomes the seed action, and each earlier letter becomes a
 * transformation, in the order it will be applied. The characters right after a letter form that
 * letter's parameter, so "P6" gives seed P with "6". Every action is checked while parsing.
 * Execute then takes its polyhedron from the first action when that action names a seed, and
 * applies the remaining actions in list order. The truncate parameter is parsed again when it is
 * applied.
 */
using System;
using System.Collections.Generic;

namespace DALDELIO.Mathematics.Geometry
{
  /// <summary>
  /// All members are static and keep no state between calls.
  /// </summary>
  public static class PolyhedronConwayNotation
  {
    /// <summary>
    /// Parses Conway string and builds transformation path
    /// </summary>
    public static List<PolyhedronConwayAction> Parse(string s)
    {
      // ParseActions is a lazy iterator. Copying it fully into a list makes every validation
      // error, including the missing-seed check after the loop, throw inside Parse rather than
      // later.
      List<PolyhedronConwayAction> seed = new List<PolyhedronConwayAction>();
      foreach (PolyhedronConwayAction action in ParseActions(s))
      {
        seed.Add(action);
      }
      return seed;
    }

    /// <summary>
    /// Executes Conway transformation actions and produces target polyhedron
    /// </summary>
    public static Polyhedron Execute(List<PolyhedronConwayAction> actions, Polyhedron seed)
    {
      // An empty action list returns the given seed unchanged.
      if (actions.Count == 0)
      {
        return seed;
      }
      int i = 0;
      // GetSeed returns null for lowercase actions. A hand-built list that starts with a
      // transformation therefore applies it to the polyhedron passed in, while a list from Parse
      // always replaces that polyhedron with its seed.
      Polyhedron pseed = GetSeed(actions[i]);
      if (pseed != null)
      {
        seed = pseed;
        i++;
      }
      while (i < actions.Count)
      {
        seed = ApplyTransformation(actions[i], seed);
        i++;
      }
      return seed;
    }

    /// <summary>
    /// Parses Conway string and returns instruction stream
    /// </summary>
    private static IEnumerable<PolyhedronConwayAction> ParseActions(string s)
    {
      int count = 0;
      string arg = "";
      // Scanning from the end makes the rightmost letter, which is the first shape to exist, come
      // out as the first action.
      for (int i = s.Length - 1; i >= 0; i--)
      {
        char c = s[i];
        if (char.IsLetter(c))
        {
          string action = c.ToString();
          // count only marks whether the seed has been produced. It stays at 1 after that, so
          // every later letter is checked as a transformation.
          if (count == 0)
          {
            AssertValidSeed(s, i, action, arg);
            yield return new PolyhedronConwayAction(action, arg);
            count++;
          }
          else
          {
            AssertValidTransformation(s, i, action, arg);
            yield return new PolyhedronConwayAction(action, arg);
          }
          // The parameter is cleared so the characters collected for this letter do not carry over
          // to the next one to its left.
          arg = "";
        }
        else
        {
          // Prepending keeps multi-character parameters in reading order. For "t12", '2' is
          // collected first, then '1', giving "12".
          arg = c.ToString() + arg;
        }
      }
      // This is reached only when the string contains no letter at all, such as "" or "36".
      if (count == 0)
      {
        throw new PolyhedronConwayNotationException(s, 0,
          "Conway string requires at least one polyhedron seed");
      }
    }

    /// <summary>
    /// Validates that action is polyhedron seed
    /// </summary>
    private static void AssertValidSeed(string text, int pos, string action, string arg)
    {
      switch (action)
      {
        case "T":
        case "C":
        case "O":
        case "D":
        case "I":
        case "E":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Polyhedron seed does not accept parameter");
          }
          break;
        case "A":
        case "P":
        case "Y":
          break;
        default:
          throw new PolyhedronConwayNotationException(text, pos,
            "Leading polyhedron seed (A,C,D,E,I,O,P,T,Y) expected");
      }
    }

    /// <summary>
    /// Gets polyhedron seed for given action
    /// </summary>
    private static Polyhedron GetSeed(PolyhedronConwayAction action)
    {
      switch (action.Action)
      {
        case "T": return Polyhedron.Tetrahedron;
        case "C": return Polyhedron.Cube;
        case "O": return Polyhedron.Octahedron;
        case "D": return Polyhedron.Dodecahedron;
        case "I": return Polyhedron.Icosahedron;
        case "E": return Polyhedron.Deltohedron;
        case "A": return Polyhedron.Antiprism(StdLib.ConvertTo(action.Parameter, 5));
        case "P": return Polyhedron.Prism(StdLib.ConvertTo(action.Parameter, 5));
        case "Y": return Polyhedron.Pyramid(StdLib.ConvertTo(action.Parameter, 5));
      }
      // Null tells Execute that the action is not a seed.
      return null;
    }

    /// <summary>
    /// Validates that action is valid polyhedron transformation action
    /// </summary>
    private static void AssertValidTransformation(string text, int pos, string action, string arg)
    {
      // Only "t" may carry a parameter. An uppercase letter anywhere but the rightmost position,
      // as in "CC", reaches the default case and is reported as an unknown transformation.
      switch (action)
      {
        case "a":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Ambo transformation does not accept parameter");
          }
          break;
        case "b":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Bevel transformation does not accept parameter");
          }
          break;
        case "d":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Dual transformation does not accept parameter");
          }
          break;
        case "e":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Expand transformation does not accept parameter");
          }
          break;
        case "g":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Gyro transformation does not accept parameter");
          }
          break;
        case "j":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Join transformation does not accept parameter");
          }
          break;
        case "k":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Kis transformation does not accept parameter");
          }
          break;
        case "m":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Meta transformation does not accept parameter");
          }
          break;
        case "o":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Ortho transformation does not accept parameter");
          }
          break;
        case "r":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Rectify transformation does not accept parameter");
          }
          break;
        case "s":
          if (!StdLib.IsNullOrEmpty(arg))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Snub transformation does not accept parameter");
          }
          break;
        case "t":
          int n, d;
          // A "t" with no parameter is valid. Otherwise the parameter must parse; the parsed n and
          // d are discarded here and computed again in ApplyTransformation.
          if (!StdLib.IsNullOrEmpty(arg)
            && !ParseTruncateParameter(arg, out n, out d))
          {
            throw new PolyhedronConwayNotationException(text, pos,
              "Invalid truncate transformation parameters");
          }
          break;
        default:
          throw new PolyhedronConwayNotationException(text, pos,
            "Unknown polyhedron transformation {0}", action);
      }
    }

    /// <summary>
    /// Applies action to polyhedron seed
    /// </summary>
    private static Polyhedron ApplyTransformation(PolyhedronConwayAction action, Polyhedron seed)
    {
      switch (action.Action)
      {
        case "a": return seed.GetAmbo();
        case "b": return seed.GetBevel();
        case "d": return seed.GetDual();
        case "e": return seed.GetExpand();
        case "g": return seed.GetGyro();
        case "j": return seed.GetJoin();
        case "k": return seed.GetKis();
        case "m": return seed.GetMeta();
        case "o": return seed.GetOrtho();
        case "r": return seed.GetRectified();
        case "s": return seed.GetSnub();
        // Without a parameter, the argument-less GetTruncate is used instead of GetTruncate(1, 2),
        // even though ParseTruncateParameter would produce 1 and 2 for an empty string.
        case "t":
          if (StdLib.IsNullOrEmpty(action.Parameter))
          {
            return seed.GetTruncate();
          }
          else
          {
            int n, d;
            if (!ParseTruncateParameter(action.Parameter, out n, out d))
            {
              // Unlike the parse-time checks, this exception carries neither the source text nor a
              // position.
              throw new PolyhedronConwayNotationException(
                "Invalid truncate transformation parameters");
            }
            return seed.GetTruncate(n, d);
          }
      }

      // Reached for any action not listed above, such as a seed letter placed after the first
      // entry of a hand-built list.
      throw new PolyhedronConwayNotationException(
        "Unknown polyhedron transformation {0}", action.Action);
    }

    /// <summary>
    /// Parses action "t"(runcate) action parameter (ex. the "89" in "t89")
    /// </summary>
    private static bool ParseTruncateParameter(string s, out int n, out int d)
    {
      // Results start at n = 1 and d = 1. An empty string gives n = 1, d = 2. One number sets only
      // d, so "t89" gives n = 1, d = 89. Two comma-separated numbers set both, so "t2,3" gives n =
      // 2, d = 3.
      n = 1;
      d = 1;
      if (StdLib.IsNullOrEmpty(s))
      {
        d = 2;
        return true;
      }
      string[] p = s.Split(',');
      if (p.Length == 1)
      {
        // int.TryParse uses the current culture and accepts a sign and surrounding whitespace, so
        // "-3" is accepted as d = −3.
        if (!int.TryParse(p[0], out d))
        {
          return false;
        }
        return true;
      }
      else if (p.Length == 2)
      {
        if (!int.TryParse(p[0], out n))
        {
          return false;
        }else if (!int.TryParse(p[1], out d))
        {
          return false;
        }
        return true;
      }
      // Three or more comma-separated parts are rejected.
      return false;
    }
  }
}
