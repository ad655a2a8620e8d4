using System;
using System.Collections.Generic;
using DALDELIO.IO;

namespace DALDELIO.Tools.Tracing
{
	public class LogFile
	{
    private string _File;
    public string File
    { get { return _File;}
      private set
      { _File = value;
        // Extract date
        string name=System.IO.Path.GetFileNameWithoutExtension(_File);
        // Name must be at least 17 chars: chars 0-3 year, 5-6 month, 8-9 day, 11-12 hour, 13-14
        // minute, 15-16 seconds. Any shorter or non-numeric name throws from the constructor.
        int year=int.Parse(name.Substring(0,4));
        int month=int.Parse(name.Substring(5,2));
        int day=int.Parse(name.Substring(8,2));
        int hour=int.Parse(name.Substring(11,2));
        int minute=int.Parse(name.Substring(13,2));
        int seconds=int.Parse(name.Substring(15,2));
        Date=new DateTime(year,month,day,hour,minute,seconds); //trace date/time in local format
      }
    }
    private string _Text;
    public string Text
    { 
      get 
      {
        // Loading is lazy; a failed load still sets _Text to an error message, so the file is read
        // at most once per ParseLines setting.
        if (_Text==null) LoadText();
        return _Text;
      }
      private set
      { _Text=value;
      }
    }
    /// <summary>
    /// After a successful parse Text is empty and the content lives only in these lines; a copy is
    /// returned, so callers cannot alter the list.
    /// </summary>
    public LogLine[] Lines // may throw exceptions
    {
      get
      {
        if (_Text==null) LoadText();
        return LogLines.ToArray();
      }
    }

    public bool IsValid { get; private set; }
    private bool _ParseLines;
    public bool ParseLines
    {
      get { return _ParseLines; }
      set
      { if (_ParseLines!=value)
        { _ParseLines=value;
          // Clearing _Text is what triggers a reload, so switching modes always re-reads the file
          // from disk.
          _Text=null; // reset so Text property will reload the file
        }
      }
    }
    private List<LogLine> LogLines=new List<LogLine>();

    /// <summary>
    /// Trace file date (retrieved from the file name, so files name should always match "YYYY-MM-DD HHMMSS.log")
    /// </summary>
    public DateTime Date { get; private set; }
    public bool HasError
    {
      get
      {
        // Raw-text mode only finds the type field as written after the "Z" of the timestamp,
        // padded with spaces to the column width.
        if (ParseLines==false) return Text.Contains("Z ERROR      ");
        else
        foreach (LogLine line in Lines) if (line.IsError) return true;
        return false;
      }
    }
    public bool HasWarning
    {
      get
      {
        if (ParseLines==false) return Text.Contains("Z WARNING    ");
        else
          foreach (LogLine line in Lines) if (line.IsWarning) return true;
        return false;
      }
    }
    public bool IsSuccess
    {
      get
      {
        // Both HasError and HasWarning read Text, which loads the file on first use.
        if (ParseLines==false) return !HasError && !HasWarning;
        else
          foreach (LogLine line in Lines) 
            if (line.IsWarning || line.IsError) 
              return false;
        return true;
      }
    }
    public LogFile(string fname) { File=fname; }
    public override string ToString()
    { return string.Format("{0}",Date);
    }
    private void LoadText()
    {
      // Load file
      string text; try { text=FileLib.ReadFile(File); } 
      catch 
      { Text=string.Format("ERROR: unable to load {0}",File);
        IsValid=false;
        return;
      }
      // Just display text if not parsing lines
      if (ParseLines==false)
      {  LogLines.Clear();
         Text=text;
         IsValid=true;
         return;
      }
      // Parse lines
      try
      { ParseText(text);
        // Text is set to empty, not null, so the getter does not reload after a successful parse.
        Text="";
        IsValid=true;
      }
      catch { 
        // A partial parse must not leave half-filled lines behind, so the raw text is kept
        // instead.
        LogLines.Clear();
        Text=text; // if we fail retuning parsed Lines
        IsValid=false;
      }
    }
    private void ParseText(string text)
    {   text=text.Replace("\r\n","\n");
        text=text.Replace("\n\r","\n");
        text=text.Replace('\r','\n');
        LogLines.Clear();
        int tlen=text.Length;
        int sol=0;
        int eol=0;
        while (eol>=0)
        {  // Check for end of text
           // An entry needs a 32-char header: 20 for the timestamp ("YYYY-MM-DD HH:MM:SSZ") and 12
           // for the padded type. Trailing text shorter than that is dropped.
           if (tlen-sol <32) return;
           // Parse first line
           LogLine logline=new LogLine();
           string line; 
           line=text.Substring(sol,20);
           DateTime logdate=DateTime.Parse(line,System.Globalization.CultureInfo.InvariantCulture);
           logline.Date=logdate;
           line=text.Substring(sol+20,12);
           logline.Type=line.Trim(); 
           sol=sol+32;
           // Find end of line
           eol=GetEOL(text, sol);
           if (eol==-1) // end of text reached
            logline.Text=text.Substring(sol);
           else // set colum's text and skip eol
           {  logline.Text=text.Substring(sol, eol-sol); 
              // Skips the single '\n'; sol now points at the next header.
              sol=eol+1;
           }
           // Add parsed LogLine
           LogLines.Add(logline);
        }        
    }

    private int GetEOL(string text, int sol)
    {  int tlen=text.Length;
       while (sol < tlen)
       { // Locate next end of line
         int eol=text.IndexOf('\n',sol);
         if (eol==-1) return -1; // end of text reached
         // Return EOL if next char points to a valid Start Of Line
         if (IsValidSOL(text, tlen, eol+1)) return eol;
         // Move start of line to after eol and try again...
         sol=eol+1;
       }
       return -1;
    }

    /// <summary>
    /// pos is the first char after a '\n'. Checks the fixed separators of "YYYY-MM-DD HH:MM:SSZ "
    /// before trying a real parse.
    /// </summary>
    private bool IsValidSOL(string text, int tlen, int pos)
    { 
      // Check there are at least 32 chars to parse
      if (tlen - (pos+1) < 32) return false;
      // Check data format
      if (text[pos+4] != '-') return false;
      if (text[pos+7] != '-') return false;
      if (text[pos+10] != ' ') return false;
      if (text[pos+13] != ':') return false;
      if (text[pos+16] != ':') return false;
      if (text[pos+19] != 'Z') return false;
      if (text[pos+20] != ' ') return false;
      // Check Datetime is parseable
      try 
      { DateTime.Parse(text.Substring(pos, 20),System.Globalization.CultureInfo.InvariantCulture);
        return true;
      } 
      catch { return false;}
    }
	}

  /// <summary>
  /// One parsed entry: timestamp, type word from the header column and the message text (may span
  /// several lines).
  /// </summary>
  public class LogLine
  {
    public DateTime Date { get; set;}
    /// <summary>
    /// Type value is one of the following: "DEBUG", "TRACE", "WARNING", "ERROR", "EXCEPTION".
    ///  When strincs are reviewd, other values could also be observed for this field.
    /// </summary>
    public string Type { get; set;}

    #region properties
    /// <summary>
    /// Comparisons are exact and case-sensitive against the trimmed type field.
    /// </summary>
    public bool IsError { get { return Type=="ERROR"; } }
    public bool IsWarning { get { return Type=="WARNING"; } }
    public bool IsTrace { get { return Type=="TRACE"; } }
    public bool IsDebug { get { return Type=="DEBUG"; } }
    public bool IsException { get { return Type=="EXCEPTION"; } }
    #endregion
    public string Text { get;set; }
  }
}
