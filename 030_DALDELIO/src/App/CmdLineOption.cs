/*
 * Describes one command-line option: its long name, letter, help texts and flags, plus a current
 * value and IsSet that stay writable for whatever parses the arguments.
 */
using System;


namespace DALDELIO.App {
public class CmdLineOption {
    /// <summary>
    /// Shared across all instances; each constructor takes the next number, so Index records
    /// creation order.
    /// </summary>
    private static int m_index = 0;

    internal readonly int Index;
    
    public readonly string Name;
    public readonly char   Letter;

    public readonly string OptDesc;
    public readonly string Desc;
    public readonly string DefaultValue;
    
    public readonly bool IsRequired;
    public readonly bool HasArg;
    public readonly bool IsRepeated;

    
    /// <summary>
    /// Starts from the constructor's defaults and stays writable.
    /// </summary>
    public string CurrentValue;
    public bool   IsSet;

    public CmdLineOption(string name, char  letter, bool hasArg, bool isRequired,
                         string dflt, string optdesc, string desc) {
        Name          = name;
        Letter        = letter;
        OptDesc       = optdesc;
        Desc          = desc;
        DefaultValue  = dflt;
        IsRequired    = isRequired;
        IsRepeated    = false;
        HasArg        = hasArg;
  
        Index = m_index++;
        // Optional options start from their default, or "false" for flags with no argument;
        // required ones start null until a value is given.
        if (!IsRequired) {
            if (HasArg) CurrentValue = DefaultValue;
            else        CurrentValue = "false";
        }
        else CurrentValue = null;
    }

    /// <summary>
    /// Builds a repeatable option that always takes an argument, is never required and has no
    /// default, so its value starts null.
    /// </summary>
    public CmdLineOption(string name, char letter, string optdesc, string desc) {
        Name = name;
        Letter = letter;
        OptDesc = optdesc;
        Desc = desc;
        DefaultValue = null;
        CurrentValue = null;
        IsRequired = false;
        HasArg = true;
        IsRepeated = true;
        Index = m_index++;
    }

}
} // namespace DALDELIO.App
