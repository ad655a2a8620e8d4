using System;
using System.Collections.Generic;

namespace DALDELIO.App {
/// <summary>
/// The options of a command line, in the order they were added.
/// </summary>
public class CmdLineOptions : List<CmdLineOption> {
    /// <summary>
    /// The option with this letter, or null when none has it.
    /// </summary>
    public CmdLineOption this[char letter] {
        get { return Find(o => o.Letter == letter); }
    }
}
} // namespace DALDELIO.App
