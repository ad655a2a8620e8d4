using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class SyslogTests
	{
		[Fact]
		public void SysLogWriterSendsEachTextWithItsPriority()
		{
			using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 5514)))
			{
				server.Client.ReceiveTimeout = 20000;
				Assert.Equal("", Run.Program("SysLogWriter", "-p", "5514", "-f", "Daemon", "-l", "Warning", "hello world"));
				Run.Program("SysLogWriter", "-p", "5514", "-f", "localuse7", "-l", "debug", "x");
				var from = new IPEndPoint(IPAddress.Any, 0);
				Assert.Equal("<28>hello world", Encoding.ASCII.GetString(server.Receive(ref from)));
				Assert.Equal("<191>x", Encoding.ASCII.GetString(server.Receive(ref from)));
			}
		}

		[Fact]
		public void SysLogListenerPrintsMessagesFromItsClientsOnly()
		{
			Process all = Listen("SysLogListener", 5515), one = Listen("SysLogListener", 5516, "-c", "127.0.0.2");
			try
			{
				Run.Program("SysLogWriter", "-p", "5515", "-f", "Daemon", "-l", "Warning", "hello world");
				Assert.Equal("[Daemon    ][Warning   ][127.0.0.1]hello world", ReadLine(all));
				Run.Program("SysLogWriter", "-p", "5516", "dropped");
				using (var other = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0)))
					other.Send(Encoding.ASCII.GetBytes("<13>kept"), 8, new IPEndPoint(IPAddress.Loopback, 5516));
				Assert.Equal("[User      ][Notice    ]kept", ReadLine(one));
			}
			finally { all.Kill(); one.Kill(); }
		}

		/// <summary>Starts a program that listens on a UDP port and waits until the port is bound (Linux).</summary>
		internal static Process Listen(string name, int port, params string[] args)
		{
			var psi = new ProcessStartInfo("mono", "\"" + Run.Bin(name) + "\" -p " + port + " " + string.Join(" ", args)) {
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
			var p = Process.Start(psi);
			for (int i = 0; i < 300; i++)
			{
				if (System.IO.File.ReadAllText("/proc/net/udp").Contains(":" + port.ToString("X4") + " ")) return p;
				Thread.Sleep(100);
			}
			p.Kill();
			throw new TimeoutException(name);
		}

		static string ReadLine(Process p)
		{
			var line = p.StandardOutput.ReadLineAsync();
			return line.Wait(20000) ? line.Result : null;
		}
	}
}
