using System;
using System.Collections;			// ListIterator
using System.Diagnostics;			// Debug, GetCurrentProcess, ...
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;			// Type.InvokeMember, ...
using System.Text;


namespace DALDELIO.Tools.Tracing
{	
	/// <summary>
	/// Description of SysLog.
	/// </summary>
	public sealed class SysLog
	{
		/// <summary>
		/// Severity
		/// </summary>
		public enum Level : int
		{
			Emergency         = 0, // System is unusable					
			Alert             = 1, // Should be corrected immediately
			Critical          = 2, // Critical conditions
			Error             = 3, // Error conditions
			Warning           = 4, // May indicate that an error will occur if action is not taken
			Notice            = 5, // Events that are unusual, but not error conditions
			Informational     = 6, // Normal operational messages that require no action
			Debug             = 7, // Information useful to developers for debugging the application
		}

		/// <summary>
		/// Program source.
		/// </summary>
		public enum Facility : int
		{
			Unknown        = 0,
			Kernel         = 0,
			User           = 1*8,
			Mail           = 2*8,
			Daemon         = 3*8,
			Auth           = 4*8,
			SysLog         = 5*8,
			Lpr            = 6*8,
			News           = 7*8,
			Uucp           = 8*8,
			Cron           = 9*8,
			InternalSysUse0   = 10*8,
			InternalSysUse1   = 11*8,
			InternalSysUse2   = 12*8,
			InternalSysUse3   = 13*8,
			InternalSysUse4   = 14*8,
			InternalSysUse5   = 15*8,
			LocalUse0      = 16*8,
			LocalUse1      = 17*8,
			LocalUse2      = 18*8,
			LocalUse3      = 19*8,
			LocalUse4      = 20*8,
			LocalUse5      = 21*8,
			LocalUse6      = 22*8,
			LocalUse7      = 23*8,
		}

		
		public static SysLog Instance	{ get { return _Instance; } }

		private static readonly SysLog _Instance = new SysLog();

		public byte[] Encode(Level level, Facility facility, string msg)
		{
			// Facility values are already multiplied by 8, so adding gives the priority; e.g.
			// Warning (4) + User (8) gives "<12>".
			int priority = (int)level + (int)facility;
			string data = string.Format(CultureInfo.InvariantCulture, "<{0}>{1}", priority, msg);
			
			// Characters outside ASCII become '?' in the datagram.
			return Encoding.ASCII.GetBytes(data);
		}

		public string Decode(byte[] bytes, out Level level, out Facility facility)
		{
			// These defaults are returned when the text has no "<n>" prefix or the number does not
			// parse.
			level = Level.Error;
			facility = Facility.Unknown;
			
			string data = Encoding.ASCII.GetString(bytes);
			
			// Parse pri
			if (data.StartsWith("<"))
			{				
				// "<>abc" gives priend 1 and an empty number, which fails to parse and keeps the
				// defaults, but the text still becomes "abc".
				int priend = data.IndexOf(">");
				
				if (priend > 0)
				{
					string pristr = "";
					if (priend > 1)
						pristr = data.Substring(1, priend-1);
					
					if (priend+1 < data.Length)
						data = data.Substring(priend+1);
					else
						data = "";
					
					try
					{
						int priority = int.Parse(pristr, CultureInfo.InvariantCulture);
						// The Priority value is calculated by first multiplying the Facility
						// number by 8 and then adding the numerical value of the Level
						level = (Level)(priority & 0x07);
						// Clearing the low three bits keeps facility*8; e.g. 12 gives Warning (4)
						// and User (8).
						facility = (Facility)(priority >> 3 << 3);
					}
					catch
					{
						// bad priority value, ignore it
					}
				}
			}
			
			return data;
		}

		private SysLog()
		{
		}

	}

	/// <summary>
	/// Tracer listener sending messages to a syslog server.
	/// </summary>
	public class SysLogListener : TracerListener
	{
		public SysLogListener()
		{
			m_writer = new SysLogWriter();
		}

		public SysLogListener(string servername)
		{
			CreateWriter(servername);
		}

		/// <summary>
		/// Reads the "server" option; empty means the loopback address.
		/// </summary>
		public SysLogListener(Options options)
		{
			CreateWriter(options.Get("server", ""));
		}

		public void Write(string msg)
		{
			LogData(SysLog.Level.Informational, "{0}", msg);
		}

		public void Write(Exception e, string msg)
		{
			if (e == null)
				LogData(SysLog.Level.Informational, "{0}", msg);
			else
				LogData(SysLog.Level.Informational, "{0}, Exception: {1}", msg, e);
		}

		public void Error(string msg)
		{
			LogData(SysLog.Level.Error, "{0}", msg);
		}

		public void Error(Exception e, string msg)
		{
			if (e == null)
				LogData(SysLog.Level.Error, "{0}", msg);
			else
				LogData(SysLog.Level.Error, "{0}, Exception: {1}", msg, e);
		}

		public void Warning(string msg)
		{
			LogData(SysLog.Level.Warning, "{0}", msg);
		}

		public void Warning(Exception e, string msg)
		{
			if (e == null)
				LogData(SysLog.Level.Warning, "{0}", msg);
			else
				LogData(SysLog.Level.Warning, "{0}, Exception: {1}", msg, e);

		}

		public void Debug(string msg)
		{
			LogData(SysLog.Level.Debug, "{0}", msg);
		}

		public void Debug(Exception e, string msg)
		{
			if (e == null)
				LogData(SysLog.Level.Debug, "{0}", msg);
			else
				LogData(SysLog.Level.Debug, "{0}, Exception: {1}", msg, e);
		}

/*--------------------------------------------------------------------*/

		private void CreateWriter(string servername)
		{
			// No server name means the writer's default target, the local machine on port 514.
			if (StdLib.IsNullOrEmpty(servername))
			{
				m_writer = new SysLogWriter();
				return;
			}
			
			try
			{
				// try to parse ip address
				m_writer = new SysLogWriter(IPAddress.Parse(servername));
			}
			catch
			{
				// get ip address
				m_writer = new SysLogWriter(Dns.GetHostEntry(servername).AddressList[0]);			
			}
		}

		/// <summary>
		/// On a format failure the user gets a message box and the error text is what gets sent.
		/// </summary>
		private void LogData(SysLog.Level level, string format, params object[] args)
		{
			string msg;
			try
			{
				msg = string.Format(format, args);
			}
			catch (System.Exception)
			{
				if (args == null)
					msg = string.Format("Error formatting, no args, format='{0}'", format);
				else
					msg = string.Format("Error formatting, args len = {0}, format='{1}'", args.Length, format);
				
				DALDELIO.Windows.Forms.MsgBox.Error(msg);
			}
			
			try
			{
				// Network failures are swallowed so tracing never throws to the caller.
				m_writer.Log(level, msg);
			}
			catch (System.Exception) // SecurityException & SocketException
			{
			}
		}
/*--------------------------------------------------------------------*/
		
		SysLogWriter m_writer;		
	}	
}
