/*
 * Prints the machine's performance counter categories and counters through System.Diagnostics, or
 * deletes a named category. The static Main builds an App and exits with the code returned by
 * Enter, and the overridden Main runs DoPerfCounters. DoPerfCounters picks a listing action and
 * may then delete a category. FindCategory and ListCounters serve both paths; listings go to
 * StdOut and unknown category names are reported on StdErr.
 */
using System;
using System.Diagnostics;

namespace Shell.NET.PerfCounters
{

public class App : DALDELIO.App.CmdLineApp {
    #region main

    [STAThread]
    static void Main(string[] args) {
      DALDELIO.App.CmdLineApp app = new App();
      Environment.Exit(app.Enter(args));
    }

    #endregion

    #region constructors

    /// <summary>
    /// Registers the four options; -c and -d take a category name, as their usage text shows.
    /// </summary>
    protected App() {
      AddCmdLineOption("categories", 'C', false, false, "", "-C", "List all performance categories.");
      AddCmdLineOption("list", 'L', false, false, "", "-L", "List all performance counters.");
      AddCmdLineOption("counters", 'c', true, false, "", "-c name", "List all performance counters for a category.");
      AddCmdLineOption("delete", 'd', true, false, "", "-d name", "Delete a category.");
    }

    #endregion

    #region overridables

    protected override String[] UsageLines {
      get {
        String[] lines = { "usage: PerfCounters [options]" };
        return lines;
      }
    }

    #endregion

    #region virtuals

    protected override bool AdjustCmdLineOptions() {
      if (! base.AdjustCmdLineOptions())
        return false;

      return true;
    }

    protected override int Main() {
      DoPerfCounters();
      // The exit code is 0 even when a category is not found or nothing is printed.
      return 0;
    }

    #endregion

    #region privates

    /// <summary>
    /// The -C, -L and -c checks form one else-if chain, so only the first matching listing runs.
    /// The -d check sits outside that chain, so a delete can follow a listing in the same run. An
    /// unknown name under -d returns before Delete is called.
    /// </summary>
    private void DoPerfCounters() {
      if (IsOptionSet('C'))
        ListCategories(false);
      else if (IsOptionSet('L'))
        ListCategories(true);
      else if (IsOptionPresent('c')) {
        string name = GetOption('c');
        PerformanceCounterCategory cat = this.FindCategory(name);
        if (cat == null)
          StdErr.WriteLine("Category {0} not defined!", name);
        else
          ListCounters(cat, "");
      }
      if (IsOptionPresent('d')) {
        string name = GetOption('d');
        PerformanceCounterCategory cat = this.FindCategory(name);
        if (cat == null) {
          StdErr.WriteLine("Category {0} not defined!", name);
          return;
        }
        PerformanceCounterCategory.Delete(name);
      }
    }

    /// <summary>
    /// With all set to false only the names are printed; with true each category also gets its help
    /// text and indented counters.
    /// </summary>
    private void ListCategories(bool all) {
      PerformanceCounterCategory[] cats = PerformanceCounterCategory.GetCategories();

      foreach (PerformanceCounterCategory cat in cats)
        ListCategory(cat, all);
    }

    private void ListCategory(PerformanceCounterCategory cat, bool all) {
      StdOut.WriteLine("{0}", cat.CategoryName);
      if (! all) return;

      // Mono 6.8 lacks the internal call behind CategoryHelp; the help is then printed empty.
      string help = "";
      try { help = cat.CategoryHelp; } catch (MissingMethodException) {}
      StdOut.WriteLine("   help = {0}", help);
      ListCounters(cat, "     ");
    }

    /// <summary>
    /// The prefix indents every line. An ArgumentException or InvalidOperationException ends this
    /// category's listing without a message, so counters already printed stay and the rest are
    /// skipped.
    /// </summary>
    private void ListCounters(PerformanceCounterCategory cat, string prefix) {
      try {
        foreach (PerformanceCounter pc in cat.GetCounters()) {
          StdOut.WriteLine("{0}counter {1}", prefix, pc.CounterName);
          StdOut.WriteLine("{0}   help  = {1}", prefix, pc.CounterHelp);
          StdOut.WriteLine("{0}   type  = {1}", prefix, pc.CounterType);
          StdOut.WriteLine("{0}   value = {1}", prefix, pc.NextValue());
        }
      } catch (ArgumentException) {
      } catch (InvalidOperationException) {
      }
    }

    /// <summary>
    /// Names are compared with ==, which is case-sensitive, so "processor" does not match
    /// "Processor". Returns null when no category matches.
    /// </summary>
    private PerformanceCounterCategory FindCategory(string name) {
      PerformanceCounterCategory[] cats = PerformanceCounterCategory.GetCategories();

      foreach (PerformanceCounterCategory cat in cats)
        if (cat.CategoryName == name)
          return cat;

      return null;
    }

    #endregion
  }
}
