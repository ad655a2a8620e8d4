using System;

using DALDELIO.Mathematics;
using DALDELIO.Mathematics.NumberTheory;
using DALDELIO.Tools;

namespace DALDELIO {
  /// <summary>
  /// A date in the French Republican calendar (that is, the calendar that features the decades and sansculotides),
  /// with the option to create it or easily convert it to and from the traditional Gregorian calendar.
  /// </summary>
  public class FrenchRepublicanCalendarDate {
    /// <summary>
    /// Create a new FrenchRepublicanCalendarDate object from a republican date.
    /// </summary>
    /// <param name="year">The republican year.</param>
    /// <param name="month">The republican calendar month.</param>
    /// <param name="day">The republican calendar day.</param>
    public static FrenchRepublicanCalendarDate FromRepublicanDay(int year,
                                                                 FrenchRepublicanCalendarMonth month,
                                                                 int day) {
      return new FrenchRepublicanCalendarDate(year, month, day);
    }

    /// <summary>
    /// Create a new FrenchRepublicanCalendarDate object from a Gregorian date.
    /// </summary>
    /// <param name="year">The gregorian year.</param>
    /// <param name="month">The gregorian calendar month (1-indexed).</param>
    /// <param name="day">The gregorian calendar day.</param>
    public static FrenchRepublicanCalendarDate FromGregorianDay(int year,
                                                                int month,
                                                                int day) {
      return new FrenchRepublicanCalendarDate(new DateTime(year, month, day));
    }

    /// <summary>
    /// Create a new FrenchRepublicanCalendarDate object from a Gregorian date.
    /// </summary>
    /// <param name="date">The gregorian date.</param>
    public static FrenchRepublicanCalendarDate FromGregorianDay(DateTime date) {
      return new FrenchRepublicanCalendarDate(date);
    }

    /// <summary>
    /// Convert a Gregorian date to a French Republican one.
    /// </summary>
    /// <param name="date">The Gregorian date to convert.</param>
    /// <returns></returns>
    public static implicit operator FrenchRepublicanCalendarDate(DateTime date) {
      return new FrenchRepublicanCalendarDate(date);
    }

    /// <summary>
    /// Convert a French Republican date to a Gregorian one.
    /// </summary>
    /// <param name="date">The French Republican date to convert.</param>
    public static implicit operator DateTime(FrenchRepublicanCalendarDate date) {
      return date.GregorianDate;
    }

    /// <summary>
    /// Get the Julian day number of the first day of a given Republican year.
    /// This uses the currently configured algorithm.
    /// </summary>
    /// <param name="ryear">The republican year.</param>
    public static int GetJulianDayOfRepublicanYear(int ryear) {
      return GetJulianDayOfRepublicanYear(ryear, FrenchRepublicanCalendar.Algorithm);
    }

    /// <summary>
    /// Get the Julian day number of the first day of a given Republican year.
    /// This routine lets you pick the desired algorithm.
    /// </summary>
    /// <param name="ryear">The republican year.</param>
    /// <param name="algorithm">The algorithm to use when converting the date.</param>
    public static int GetJulianDayOfRepublicanYear(int ryear, FrenchRepublicanCalendarAlgorithm algorithm) {
      switch (algorithm) {
      case FrenchRepublicanCalendarAlgorithm.Equinox:
        return GetJulianDayEquinox(ryear);
        default:
        // Every non-equinox value falls through here. An algorithm that GetJulianDayGregorian does
        // not handle gets only the four-year leap rule.
        return GetJulianDayGregorian(ryear, algorithm);
      }
    }

    /// <summary>
    /// Get the Julian day numbers of the first and last days of a given Republican year.
    /// This is an implementation of the translation algorithm to integral dates rather than to Gregorian calendar dates.
    /// </summary>
    /// <param name="ryear">The republican year.</param>
    public static int[] GetJulianDaysOfRepublicanYear(int ryear) {
      // The last day of a year is the day before the first day of the next year:
      return new[] {
        GetJulianDayOfRepublicanYear(ryear),
        GetJulianDayOfRepublicanYear(ryear + 1) - 1
      };
    }

    /// <summary>
    /// Get the Gregorian dates of the first and last days of a given Republican year.
    /// </summary>
    /// <param name="ryear">The republican year.</param>
    public static DateTime[] GetDaysOfRepublicanYear(int ryear) {
      var days = GetJulianDaysOfRepublicanYear(ryear);
      return new[] {
        StdLib.JulianToGregorian(days[0]),
        StdLib.JulianToGregorian(days[1])
      };
    }

    /// <summary>
    /// The day of the republican month. 1-indexed.
    /// </summary>
    public int Day { get; private set; }

    /// <summary>
    /// The republican month (that is, numbers "0" to "12", including sansculotides).
    /// </summary>
    public FrenchRepublicanCalendarMonth Month { get; private set; }

    /// <summary>
    /// The republican year (in Roman numerals).
    /// </summary>
    public RomanNumber Year { get; private set; }

    /// <summary>
    /// Whether or not the day in the republican month falls in the sansculotides.
    /// </summary>
    public bool IsSansculotide { get { return Month == FrenchRepublicanCalendarMonth.Sansculotides; } }

    /// <summary>
    /// The republican decade (that is, numbers "I" through "III") of the day.
    /// </summary>
    public RomanNumber Décade {
      // Day 1 to 10 gives decade I, 11 to 20 gives II and 21 to 30 gives III.
      get { return new RomanNumber((Day - 1) / 10 + 1); }
    }

    /// <summary>
    /// The republican day of the decade.
    /// </summary>
    public FrenchRepublicanCalendarDécadeDay DécadeDay {
      // The result is zero-based, so days 1, 11 and 21 all map to enum value 0.
      get { return (FrenchRepublicanCalendarDécadeDay)((Day - 1) % 10); }
    }

    /// <summary>
    /// Get the Gregorian date corresponding to this republican date.
    /// </summary>
    public System.DateTime GregorianDate {
      get {
        var days = GetDaysOfRepublicanYear((int)Year);
        // Month is the zero-based index of the 30-day month, so the sansculotides (month 12) start
        // at day offset 360. For example, month 2 day 5 is 30*2 + 4 = 64 days after the first day
        // of the year.
        int shift = 30 * (int)Month + (Day - 1);
        return days[0].AddDays(shift);
      }
    }

    /// <summary>
    /// Get the month name of this republican date.
    ///
    /// The names of the months are not translated.
    /// </summary>
    public string MonthName {
      get { return FrenchRepublicanCalendar.MonthNames[(int)Month]; }
    }

    /// <summary>
    /// Get the name of the day of this republican date.
    ///
    /// The names of the days are not translated.
    /// </summary>
    public string DayName {
      get {
        return
            IsSansculotide 
          ? FrenchRepublicanCalendar.Sansculotides[Day - 1]
          : FrenchRepublicanCalendar.DayNames[30 * (int) Month + Day - 1];
      }
    }

    /// <summary>
    /// Get the name of the day within its republican decade.
    ///
    /// The names of the days are not translated.
    /// </summary>
    public string DécadeDayName {
      get { return FrenchRepublicanCalendar.DécadeNames[(int)DécadeDay]; }
    }

    /// <summary>
    /// TrayText is a heavily abbreviated, single-line version of the date.
    /// </summary>
    public string TrayText {
      get {
        if (IsSansculotide) {
          // It is the complementary day.
          // Be short and sweet:
          return Shared.Localizer.GetText("0_LR.FrenchRepublicanCalendarDate.DayAndYear",
                                          Year, DayName);
        }
        // Be concise, but be specific:
        string s = Shared.Localizer.GetText("0_LR.FrenchRepublicanCalendarDate.DécadeDate",
                                            Year, MonthName,
                                            Day, DécadeDayName);
        string s2 = 
          Shared.Localizer.GetText("0_LR.FrenchRepublicanCalendarDate.DayAndTime",
                                   DayName, FrenchRepublicanCalendar.GetDecimalTime());
        string s3 = s + "\n" + s2;
        // The two-line form is used only while it stays within 64 characters. Otherwise only the
        // first line is returned.
        if (s3.Length > 64) {
          // Too long; revert to less specific:
          s3 = s;
        }
        return s3;
      }
    }

    /// <summary>
    /// Create a new FrenchRepublicanCalendarDate from a Gregorian one.
    /// </summary>
    /// <param name="date">The Gregorian date.</param>
    public FrenchRepublicanCalendarDate(System.DateTime date) {
      // First, determine the range encompassing the given date:
      int ryear = date.Year - 1792 + 1;
      // This first guess assumes the republican year begins within the Gregorian year date.Year,
      // with 1792 mapping to year I. The checks below shift the guess by at most one year.
      var days = GetDaysOfRepublicanYear(ryear);
      // This compares against the full date including its time, whereas the next check uses
      // date.Date. An instant later on the last day must not count as past that day.
      if (days[0] > date) {
        ryear--;
        days = GetDaysOfRepublicanYear(ryear);
      }
      else if (days[1] < date.Date) {
        ryear++;
        days = GetDaysOfRepublicanYear(ryear);
      }
      // Now compute the difference in days from the beginning of this year, rounded down:
      Year = (RomanNumber)ryear;
      // TimeSpan.Days truncates, so any time of day on the first day of the year yields d = 0.
      var delta = date - days[0];
      int d = delta.Days;
      // The republican date has 12 months of 30 days each, followed by the 5 (6 on leap years) sansculotides:
      Month = (FrenchRepublicanCalendarMonth)(d / 30);
      // Add one because day 1 should equal 0 days:
      Day = 1 + (d % 30);
    }

    /// <summary>
    /// Create a new FrenchRepublicanCalendarDate from an explicit republican date.
    /// </summary>
    /// <param name="year">The republican year.</param>
    /// <param name="month">The republican month.</param>
    /// <param name="day">The day in the month (1-indexed).</param>
    public FrenchRepublicanCalendarDate(int year,
                                        FrenchRepublicanCalendarMonth month,
                                        int day) {
      Year = (RomanNumber)year;
      Month = month;
      Day = day;
    }

    /// <summary>
    /// Get the Julian day number corresponding to the beginning of a republican year using the given algorithm.
    /// </summary>
    private static int GetJulianDayGregorian(int year, FrenchRepublicanCalendarAlgorithm algorithm) {
      // Start with the common years and the four-year leap rule:
      int date = 2375475 + 365 * year;
      // From year 20 onward the count shifts by one year, moving which year receives the
      // quadrennial leap day. Every correction below uses this shifted value.
      if (year >= 20) {
        year--;
      }
      date += year / 4;
      switch (algorithm) {
      case FrenchRepublicanCalendarAlgorithm.Gregorian128:
        // This omits one leap day every 128 years:
        date -= year / 128;
        break;
      case FrenchRepublicanCalendarAlgorithm.GregorianExtended:
        // The Gregorian rules, extended with the 4000-year rule:
        date -= year / 100 - year / 400 + year / 4000;
        break;
      case FrenchRepublicanCalendarAlgorithm.Gregorian:
        // The Gregorian rules, neglecting the 4000-year rule:
        date -= year / 100 - year / 400;
        break;
      }
      // This runs after the leap corrections and uses the shifted year, so it applies to every
      // non-positive year whatever the algorithm.
      if (year <= 0) {
        // Account for the lack of a year 0 in the Gregorian calendar:
        --date;
      }
      return date;
    }

    /// <summary>
    /// Get the Julian day number corresponding to the beginning of a republican year using the "equinox" algorithm.
    /// </summary>
    private static int GetJulianDayEquinox(int year) {
      // Year boundaries and the matching correction terms:
      int[] years = {-814, -492, -331, -108, 0, 144, 301, 487, 611};
      int[] rms = {405, 439, 498, 469, 419, 393, 322, 184, 92};
      int date = 0;
      // date == 0 ends the loop once a range has matched. The base value keeps any real result far
      // from zero.
      for (int iYear = 0, yearCount = years.Length-1;   date == 0 && iYear <= yearCount;   ++iYear) {
        if (year < years[iYear] || iYear == yearCount) {
          // 683/2820 is the fractional day added per year. rms offsets the rounding for each
          // range. Like the other terms, the division truncates toward zero for negative years.
          date = 2375475 + 365*year + (683*year + rms[iYear])/2820;
          // The first five ranges cover every year below 144, and those ranges start one day
          // earlier.
          if (iYear < 5) {
            date--;
          }
        }
      }
      return date;
    }
  }
}
