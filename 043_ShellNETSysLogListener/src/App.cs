/*
 * Reads a client address and UDP port from the command line, starts a UDP listener whose data
 * handler queues each received message and signals an auto-reset event, then loops on the main
 * thread printing queued messages decoded as syslog. The queue is the state shared by the handler
 * and the display loop, and both touch it only under its lock.
 */
using System;
using System.Net;
using System.Threading;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;

using DALDELIO.App;

using DALDELIO.Tools;
using DALDELIO.Tools.Tracing;
using DALDELIO.Tools.Network;

namespace Shell.NET.SysLogListener {
	public class App : CmdLineApp {
		// Attributes
		// ======================================
		int						ServerPort			= 514;
		IPAddress				ClientAddress		= IPAddress.Any;
		UdpListener				Listener;
		Queue					Messages			= new Queue(200);
		AutoResetEvent			WaitEvent			= new AutoResetEvent(false);
		Thread					MessagesThread;

		// Construction
		// ======================================
		[STAThread] static void Main(String[] args) {
			App thisApp = new Shell.NET.SysLogListener.App();
			Environment.Exit(thisApp.Enter(args));
		}
		protected App() {
			AddCmdLineOption("client",		'c',	true,	false,	"any",		"-c addr",		"syslog clients to listen to");
			AddCmdLineOption("port",		'p',	true,	false,	"514",		"-p port",		"syslog port to listen to");
		}

		// Overrides
		// ======================================
		protected override string[] UsageLines {
			get {
				return new String[] { "usage: SysLogListener [options]"
									};
			}
		}
		protected override bool AdjustCmdLineOptions() {
			if (!base.AdjustCmdLineOptions()) {
				return false;
			}
			try {
				if (IsOptionPresent("client")) {
					string locAddrStr = GetOption("client").ToLower();

					// The option is lowercased first, so "LocalHost" and "LOOPBACK" both select
					// the loopback address.
					switch(locAddrStr) {
						case "any":		ClientAddress = IPAddress.Any;									break;
						case "localhost":
						case "loopback":ClientAddress = IPAddress.Loopback;								break;
						// Any other text must parse as an IP address; a parse failure is caught
						// below and makes option handling fail.
						default:		ClientAddress = IPAddress.Parse(locAddrStr);					break;
					}
				}
			} catch {
				return false;
			}
			try {
				if (IsOptionPresent("port")) {
					// The option is read with a long default of 514 and narrowed to int.
					ServerPort = (int)GetOption("port",514L);
				}
			} catch {
				return false;
			}
			return true;
		}
		protected override int Main() {
			StartListening();
			DisplayMsgLoop();
			return 0;
		}

		// Implementation
		// ======================================
		void StartListening() {
			Listener					= new UdpListener();
			Listener.ClientAddress	= ClientAddress;
			Listener.ServerPort		= ServerPort;
			Listener.Data += new UdpListener.DataEventHandler(DataReceived);

			Listener.Listen();
		}
		void DataReceived(UdpListener listener, SocketMessage msg) {
			lock(Messages) {
				Messages.Enqueue(msg);
			}
			// Setting the event after the enqueue wakes the display loop; a set that arrives while
			// the loop is draining stays pending, so the next wait returns at once.
			WaitEvent.Set();
		}
		void StartDisplaying() {
			if (MessagesThread == null) {
				ThreadStart mInst = new ThreadStart(DisplayMsgLoop);
				MessagesThread = new Thread(mInst);
				MessagesThread.Start();
			}
		}
		void DisplayMessage(SocketMessage msg) {
			SysLog.Level		level;
			SysLog.Facility		facility;
			string readableMsg = SysLog.Instance.Decode(msg.Data,out level,out facility);

			// The sender column is printed only when all clients are accepted, since a single
			// configured client makes it redundant.
			if (ClientAddress == IPAddress.Any) {
				StdOut.WriteLine("[{0,-10}][{1,-10}][{2}]{3}", facility, level, msg.Sender, readableMsg);
			} else {
				StdOut.WriteLine("[{0,-10}][{1,-10}]{2}", facility, level, readableMsg);
			}
		}
		void DisplayMsgLoop() {
			while(true) {
				WaitEvent.WaitOne();

				while(true) {
					SocketMessage msg;
					// Must lock message queue here!!!
					lock(Messages) {
						// An empty queue ends the drain and returns the loop to waiting on the
						// event.
						if (Messages.Count == 0) break;
						msg = Messages.Dequeue() as SocketMessage;
						if (msg == null) break;
						
						DisplayMessage(msg);
					}
					// Yields the rest of the time slice between messages so the data handler can
					// take the lock.
					Thread.Sleep(0);
				}
			}
		}
	}
}
