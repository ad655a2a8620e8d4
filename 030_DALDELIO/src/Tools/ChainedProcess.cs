using System;
using System.Diagnostics;

namespace DALDELIO.Tools {
  /// <summary>Utility class to setup a chained process, i.e. a process
  ///   who's stdout can be read asynchronously via the
  ///   <see cref="System.Diagnostics.Process.StandardOutput"/> property of
  ///   the <see cref="System.Diagnostics.Process"/> object, and who's stdin
  ///   can be written to by writing to the 
  ///   <see cref="System.Diagnostics.Process.StandardInput"/> property of the
  ///   <see cref="System.Diagnostics.Process"/> object.</summary>
  /// <remarks>
  ///   <para>
  ///   Normally, a <see cref="System.Diagnostics.Process"/> object requires
  ///   a command line passed to the <see cref="System.Diagnostics.ProcessStartInfo"/> property of the <see cref="System.Diagnostics.Process"/> object.
  ///   This command is typically a shell command, allowing multiple commands
  ///   to be chained with  the shell command line delimiters of `|' or
  ///   `&gt;&gt;', for example. This class allows for setting up a process
  ///   over which the gives control by splitting the processes stdin and
  ///   stouto to stream based asynchronous outputs.
  ///   </para>
  /// </remarks>
  public class ChainedProcess {

    #region Events
    /// <summary>
    /// Delegate to process stdout data.
    /// </summary>
    /// <param name="p">The chained process</param>
    /// <param name="c">the character being received on stdout.</param>
    public delegate void StdOutEventHandler(ChainedProcess p, char c);
    /// <summary>
    /// Delegate to process 'chained' process exits.
    /// </summary>
    public delegate void ExitedEventHandler(ChainedProcess p, int code);

    /// <summary>
    /// Chained process object data received event.
    /// </summary>
    public event StdOutEventHandler StdOut;
    /// <summary>
    /// Event indicating that the chained process has exited.
    /// </summary>
    public event ExitedEventHandler Exited;
    #endregion

    #region Construction and properties
    private Process m_process;

    // Before Start no process stands behind m_process, and HasExited throws.
    public bool IsRunning { get { try { return  m_process != null &&
        !m_process.HasExited; } catch (InvalidOperationException) { return false; } } }

    bool m_notifyOnExit = true;
    /// <summary>
    /// Creates a chained process object.
    /// </summary>
    /// <param name="cmd">The command, including its arguments</param>
    public ChainedProcess(string cmd) {
      string file_name = null;
      string file_args = "";

      // Splits only at the first space, so a program path containing spaces cannot be given here.
      // Use the two-argument constructor for that.
      int x = cmd.IndexOf(' ');
      if (x < 0) file_name = cmd;
      else {
        file_name = cmd.Substring(0,x);
        file_args = cmd.Substring(x).Trim();
      }
      CreateProcess(file_name, file_args);
    }
    /// <summary>
    /// Creates a chained process object
    /// </summary>
    /// <param name="fname">The file name of the executable</param>
    /// <param name="args">The arguments to the program</param>
    public ChainedProcess(string fname, string args) {
      CreateProcess(fname, args);
    }
    /// <summary>
    /// Write a character to the process standard input.
    /// If the given character is -1, then the standard input file is closed
    /// which will EOF the input of the commands.
    /// </summary>
    /// <param name="c">The character</param>
    public void Write(int c) {
      // Passing -1 closes stdin so the child sees end of input. Any later Write throws, because
      // the stream is closed.
      if (c == -1) {
        m_process.StandardInput.Flush();
        m_process.StandardInput.Close();
        return;
      }
      m_process.StandardInput.Write((char)c);
    }
    /// <summary>
    /// Start the process and records that events are accepted.
    /// </summary>
    public bool Start() {
      // Locked so that the exit handler of a quick process waits until its streams are set up.
      lock (this) {
        bool b;
        // A program that can't be started (not found, not executable) throws; it is not started.
        try { b = m_process.Start(); } catch (System.ComponentModel.Win32Exception) { m_process = null; return false; }
        if (!b) return false;
        m_process.BeginErrorReadLine();
        // Stdout is drained on a separate thread so a child that fills its output pipe does not
        // block the caller.
        ThreadUtil.CreateAndStartThread(ReadOutput);
        return true;
      }
    }
    /// <summary>
    /// Stop the process, kill it
    /// </summary>
    /// <param name="notify">Whether to notify the calling object about the exit,
    /// if this can't be guaranteed, then specify true to be guaranteed that
    /// no notification is done.</param>
    public void Stop(bool notify) {
      if (m_process != null) {
        // Clearing the flag before Kill suppresses the Exited event whatever notify is. m_process
        // stays set until the exit handler runs.
        m_notifyOnExit = false;
        m_process.Kill();
      }
    }
    #endregion

    #region Private Methods
    private void CreateProcess(string fname, string args) {
      m_process = new Process();
      m_process.StartInfo.FileName               = fname;
      m_process.StartInfo.Arguments              = args;
      m_process.StartInfo.WorkingDirectory       = System.Environment.CurrentDirectory;
      m_process.StartInfo.UseShellExecute        = false;
      m_process.StartInfo.CreateNoWindow         = true;
      m_process.StartInfo.RedirectStandardInput  = true;
      // Stderr is redirected and drained unread once started, so a child that writes a lot to it
      // does not block.
      m_process.StartInfo.RedirectStandardError  = true;
      m_process.StartInfo.RedirectStandardOutput = true;
      m_process.EnableRaisingEvents              = true;
      m_process.Exited                          += ProcessExited;
    }

    private void ProcessExited(object sender, EventArgs e) {
      // The lock keeps the reader thread out of the stream (which is not thread-safe) until done.
      lock (this) {
        if (m_process == null) return;

        if (StdOut != null) {
          int x;
          // Whatever is still buffered is delivered before Exited fires.
          while ((x = m_process.StandardOutput.Read()) != -1)
            StdOut(this, (char)x);
        }

        if (Exited != null && m_notifyOnExit) { Exited(this, m_process.ExitCode); }
      
        // Clearing the field ends ReadOutput's loop and makes IsRunning false.
        m_process = null;
      }
    }
    private void ReadOutput() {
      while (true) {
        // HasExited may raise the exit handler, which takes this lock under the process's own:
        // asked under this lock, the reader and the exit handler could wait for each other.
        Process p = m_process;
        if (p == null || p.HasExited) break;
        lock (this) {
          if (m_process == null) break;
          // Read blocks until a character or end of stream arrives. The loop exits only once the
          // process has exited or the exit handler has cleared the field.
          int c  = m_process.StandardOutput.Read();

          if (c != -1) {
            if (StdOut != null) StdOut(this, (char)c);
          }
        }
      }
    }
    #endregion
  }
}
