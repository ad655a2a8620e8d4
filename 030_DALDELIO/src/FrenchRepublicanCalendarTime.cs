using System;

using DALDELIO.Mathematics;
using DALDELIO.Mathematics.NumberTheory;
using DALDELIO.Tools;

namespace DALDELIO {
  /// <summary>
  /// Convert a Gregorian time to a French Republican one (which uses a decimal time representation as a convenience).
  /// </summary>
  public class FrenchRepublicanCalendarTime {
    private int _Hour;

    private int _Minute;

    private int _Second;

    /// <summary>
    /// Create a new FrenchRepublicanCalendarTime for the given regular time.
    /// </summary>
    /// <param name="hour">The hour (0-23).</param>
    /// <param name="minute">The minute (0-59).</param>
    /// <param name="second">The second (0-59).</param>
    public static FrenchRepublicanCalendarTime FromRegularTime(int hour, int minute, int second) {
      return new FrenchRepublicanCalendarTime(hour, minute, second);
    }

    /// <summary>
    /// Create a new FrenchRepublicanCalendarTime for the given regular time.
    /// </summary>
    public static FrenchRepublicanCalendarTime FromRegularTime(DateTime date) {
      return new FrenchRepublicanCalendarTime(date);
    }

    /// <summary>
    /// Create the French Republican time for the given date using implicit conversion.
    /// </summary>
    public static implicit operator FrenchRepublicanCalendarTime(DateTime date) {
      return new FrenchRepublicanCalendarTime(date);
    }

    /// <summary>
    /// Hour (0-9).
    /// </summary>
    public int Hour {
      get { return _Hour; }
      set {
        MathLib.CheckRange(value, 0, 9);
        _Hour = value;
      }
    }

    /// <summary>
    /// Minute (0-99).
    /// </summary>
    public int Minute {
      get { return _Minute; }
      set {
        MathLib.CheckRange(value, 0, 99);
        _Minute = value;
      }
    }

    /// <summary>
    /// Second (0-99).
    /// </summary>
    public int Second {
      get { return _Second; }
      set {
        MathLib.CheckRange(value, 0, 99);
        _Second = value;
      }
    }

    /// <summary>
    /// Create a new FrenchRepublicanCalendarTime from a traditional DateTime object.
    /// </summary>
    public FrenchRepublicanCalendarTime(System.DateTime date) {
      // Set the decimal time from this datetime:
      SetDecimalTime(date);
    }

    /// <summary>
    /// Create a new FrenchRepublicanCalendarTime from traditional time components.
    /// </summary>
    public FrenchRepublicanCalendarTime(int hour, int minute, int second) {
      SetDecimalTime(hour, minute, second);
    }

    /// <summary>
    /// Return the formatted time (hours:minutes:seconds), with each component zero-padded.
    /// </summary>
    public override string ToString() {
      // Each component is formatted in base 10, padded to two digits.
      var h = StdLib.Format(Hour, 10, 2);
      var m = StdLib.Format(Minute, 10, 2);
      var s = StdLib.Format(Second, 10, 2);
      return h + ":" + m + ":" + s;
    }

    private void SetDecimalTime(DateTime dt) {
      SetDecimalTime(dt.Hour, dt.Minute, dt.Second);
    }

    private void SetDecimalTime(int hh24, int mm60, int ss60) {
      // Convert to the total seconds:
      int total = hh24*60*60 + mm60*60 + ss60;
      // Convert to decimal seconds:
      total = (int)(total*100000L/86400L);
      // Pull apart and update the components of the decimal time:
      Hour = total/10000;
      total %= 10000;
      Minute = total/100;
      Second = total%100;
    }
  }
}
