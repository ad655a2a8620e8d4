using System;


namespace DALDELIO.Tools.Tracing
{
	/// <summary>
	/// Writes the traced messages to the standard error stream, one line each with its level.
	/// </summary>
	public class ConsoleListener : TracerListener
	{
		private string m_prefix = "";

		public ConsoleListener() {}

		public ConsoleListener(Options options)
		{
			// The prefix is written as given, with no separator added.
			m_prefix = options.Get("prefix", "");
		}

		public void Write(string msg)					{ WriteLine("TRACE", msg, null); }
		public void Write(Exception e, string msg)		{ WriteLine("TRACE", msg, e); }
		public void Error(string msg)					{ WriteLine("ERROR", msg, null); }
		public void Error(Exception e, string msg)		{ WriteLine("ERROR", msg, e); }
		public void Warning(string msg)					{ WriteLine("WARNING", msg, null); }
		public void Warning(Exception e, string msg)	{ WriteLine("WARNING", msg, e); }
		public void Debug(string msg)					{ WriteLine("DEBUG", msg, null); }
		public void Debug(Exception e, string msg)		{ WriteLine("DEBUG", msg, e); }

		private void WriteLine(string level, string msg, Exception e)
		{
			// Messages go to standard error and do not mix with standard output.
			Console.Error.WriteLine("{0}{1}: {2}", m_prefix, level, msg);
			if (e != null)
				Console.Error.WriteLine("{0}{1}: {2}", m_prefix, "EXCEPTION", e);
		}
	}
}
