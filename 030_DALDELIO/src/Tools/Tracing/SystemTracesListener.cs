/*
 * Listener whose methods and constructors all have empty bodies, so anything sent to it is
 * dropped; Tracer keeps one as its fallback for an empty listener list, and its Options
 * constructor lets a configuration entry create it too.
 */
using System;


namespace DALDELIO.Tools.Tracing
{
	public class SystemTracesListener : TracerListener
	{
		public SystemTracesListener() {}

		public SystemTracesListener(Options options) { }

		public void Write(string msg)
		{						
		}

		public void Write(Exception e, string msg)
		{
			try
			{
			}
			catch { }
		}

		public void Error(string msg)
		{									
		}

		public void Error(Exception e, string msg)
		{
		}

		public void Warning(string msg)
		{									
		}

		public void Warning(Exception e, string msg)
		{
		}

		public void Debug(string msg)
		{						
		}

		public void Debug(Exception e, string msg)
		{
			try
			{
			}
			catch { }
		}
	}
}
