using System;
using System.Threading;

namespace DALDELIO {
  /// <summary>
  /// Thread helpers.
  /// </summary>
  public static class ThreadUtil {
    /// <summary>
    /// Starts a background thread, so that it never keeps the process alive.
    /// </summary>
    public static Thread CreateAndStartThread(ThreadStart start) {
      Thread thread = new Thread(start);
      thread.IsBackground = true;
      thread.Start();
      return thread;
    }
  }
}
