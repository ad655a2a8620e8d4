/*
 * Sends syslog messages as UDP datagrams to one server, which is the loopback address on port 514
 * unless changed. The Log overloads fill in defaults (User facility, Informational level), format
 * their arguments only when some are given, and all end in the three-argument Log, which encodes
 * through SysLog.Instance and sends on the shared UdpClient. Setting ServerAddress or ServerPort
 * rebuilds that client, so the target can be changed between calls.
 */
using System;
using System.Collections;			// ListIterator
using System.Diagnostics;			// Debug, GetCurrentProcess, ...
using System.Net;
using System.Net.Sockets;
using System.Reflection;			// Type.InvokeMember, ...


namespace DALDELIO.Tools.Tracing
{	
	/// <summary>
	/// Summary description for SysLogWriter.
	/// </summary>
	public class SysLogWriter
	{
		IPAddress _ServerAddress = IPAddress.Loopback;
		public IPAddress ServerAddress
		{
			get { return _ServerAddress; }
			set 
			{ 
				_ServerAddress = value;
				// Initialize closes the current client and creates one aimed at the new address
				// and the current port.
				Initialize();
			}
		}

		int _ServerPort = 514;
		public int ServerPort
		{
			get { return _ServerPort; }
			set 
			{ 
				_ServerPort = value;
				Initialize();
			}
		}

		public SysLogWriter()
		{
			Initialize();
		}

		public SysLogWriter(IPAddress server)
		{
			// Going through the property rather than the field makes Initialize run, which creates
			// the client.
			ServerAddress = server;
		}

		public void Log(SysLog.Level level, SysLog.Facility facility, string msg)
		{
			byte[] syslogBytes = SysLog.Instance.Encode(level, facility, msg);
			
			// The client was constructed with a host and port, so Send without an endpoint goes to
			// that default remote host.
			UdpClient.Send(syslogBytes, syslogBytes.Length);
		}
				
		public void Log(SysLog.Level level, SysLog.Facility facility, string format, params object[] args)
		{
			// Formatting is skipped when there are no arguments, so Log("a {b}") sends "a {b}" as
			// it stands instead of throwing FormatException.
			if ((args != null) && (args.Length > 0))
				format = string.Format(format, args);
			Log(level, facility, format);
		}
				
		public void Log(SysLog.Level level, string format, params object[] args)
		{
			Log(level, SysLog.Facility.User, format, args);
		}
				
		public void Log(SysLog.Facility facility, string format, params object[] args)
		{
			Log(SysLog.Level.Informational, facility, format, args);
		}
				
		public void Log(string format, params object[] args)
		{
			Log(SysLog.Level.Informational, SysLog.Facility.User, format, args);
		}

		public void Log(SysLog.Level level, SysLog.Facility facility, Exception e, string format, params object[] args)
		{
			// The exception details are appended to the message text in the datagram.
			if ((args != null) && (args.Length > 0))
				format = string.Format(format, args);
			if (e != null)
				format = format + " " + e.ToString();
			Log(level, facility, format);
		}

		public void Log(SysLog.Level level, Exception e, string format, params object[] args)
		{
			Log(level, SysLog.Facility.User, e, format, args);
		}

		public void Log(SysLog.Facility facility, Exception e, string format, params object[] args)
		{
			Log(SysLog.Level.Informational, facility, e, format, args);
		}

		public void Log(Exception e, string format, params object[] args)
		{
			Log(SysLog.Level.Informational, SysLog.Facility.User, e, format, args);
		}		

		/*-------------------------------------------------------------*/


		UdpClient UdpClient;

		private void Initialize()
		{
			if (UdpClient != null)
				UdpClient.Close();

			// The address is turned back into text because this constructor takes a host name,
			// which it resolves and connects to.
			UdpClient = new UdpClient(ServerAddress.ToString(), ServerPort);
		}
	}
}
