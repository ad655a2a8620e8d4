/*
 * Holds one trace entry: its type, an optional exception and the message text. The two-argument
 * constructor leaves Exception null.
 */
using System;

namespace DALDELIO.Tools.Tracing
{
  public class TraceMessage
  {
    public TraceMessage(TraceMessageType type, System.Exception ex, string msg) { 
      Type=type;Exception=ex;Message=msg;    
    }
    public TraceMessage(TraceMessageType type, string msg) {
      Type=type;Exception=null;Message=msg;    
    }
    public TraceMessageType Type;
    public System.Exception Exception;
    public string Message;
  }
}
