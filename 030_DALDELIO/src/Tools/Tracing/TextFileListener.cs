/*
 * Appends one timestamped line per message to a text file, opening and closing the file for every
 * line. Each method maps to a tag (TRACE, ERROR, WARNING, DEBUG), and exception overloads add a
 * second line tagged EXCEPTION holding the exception's text. The file name and an optional prefix
 * come from the constructors, or from the "fname" and "prefix" options when built from
 * configuration.
 */
using System;
using System.IO;


namespace DALDELIO.Tools.Tracing
{
	public class TextFileListener : TracerListener
	{
		/// <summary>
		/// A relative name is resolved against the current directory at each write.
		/// </summary>
		private string m_fname = "TRACES.log";
		private string m_prefix = "";

		public TextFileListener()
		{
		}

		public TextFileListener(string fname)
		{
			m_fname = fname;
		}

		public TextFileListener(string fname, string prefix)
			:this(fname)
		{
			m_prefix = prefix;
		}
		
		public TextFileListener(Options options) 
		{ 
			m_fname = options.Get("fname", "TRACES.log");
			m_prefix = options.Get("prefix", "");
		}

		public void Write(string msg)
		{				
			WriteLine("TRACE", msg);
		}

		public void Write(Exception e, string msg)
		{
			if (e == null)
			{
				WriteLine("TRACE", msg);
			}
			else
			{
				WriteLine("TRACE", msg);
				WriteLine("EXCEPTION", e);
			}
		}

		public void Error(string msg)
		{		
			WriteLine("ERROR", msg);
		}

		public void Error(Exception e, string msg)
		{
			// Unlike Write and Debug, a null exception here still writes an EXCEPTION line, with
			// nothing after the tag.
			WriteLine("ERROR", msg);
			WriteLine("EXCEPTION", e);			
		}

		public void Warning(string msg)
		{				
			WriteLine("WARNING", msg);
		}

		public void Warning(Exception e, string msg)
		{
			WriteLine("WARNING", msg);
			WriteLine("EXCEPTION", e);				
		}

		public void Debug(string msg)
		{
			WriteLine("DEBUG", msg);
		}

		public void Debug(Exception e, string msg)
		{
			if (e == null)
			{
				WriteLine("DEBUG", msg);
			}
			else
			{
				WriteLine("DEBUG", msg);
				WriteLine("EXCEPTION", e);
			}
		}

/*--------------------------------------------------------------------*/

		private void WriteLine(string type, object args)
		{	
			// An empty or null file name makes the listener write nothing.
			if (m_fname == null || m_fname.Length == 0)
				return;
		
			// The "u" pattern prints the local time in sortable form with a trailing Z; the tag is
			// left-aligned in 10 characters, so ERROR becomes "ERROR" plus five spaces, and a
			// prefix is padded to 20.
			if (m_prefix != null && m_prefix.Length > 0)
				args = string.Format("{0,-12:u} {1,-20} {2,-10} {3}", DateTime.Now, m_prefix, type, args);
			else
				args = string.Format("{0,-12:u} {1,-10} {2}", DateTime.Now, type, args);

			
			FileInfo logFile = new FileInfo(m_fname);
			StreamWriter sw = null;

			try
			{
			// An existing file is appended to; otherwise a new one is created.
			if (logFile.Exists)
				sw = logFile.AppendText();
			else
				sw = logFile.CreateText();
			}
			catch (Exception e)
			{
				// If the file cannot be opened the error goes to standard error and the message is
				// dropped; the placeholders put the file name before the exception.
				Console.Error.WriteLine("Exception occured in '{1}': {0}", e, m_fname);
				return;
			}
				
			// The using block disposes the writer even when WriteLine throws.
			using (sw)
			{
				try
				{				
					sw.WriteLine(args);

					sw.Flush();
					sw.Close();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("Exception occured in '{1}': {0}", e, m_fname);
				}
			}
									
		}
	}
}
