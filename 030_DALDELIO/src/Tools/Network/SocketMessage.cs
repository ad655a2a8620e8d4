using System;
using System.Net;

namespace DALDELIO.Tools.Network
{
	/// <summary>
	/// One datagram received by a <see cref="UdpListener"/>: its bytes, who sent it and when.
	/// </summary>
	public class SocketMessage
	{
		public readonly byte[] Data;
		public readonly IPAddress Sender;
		public readonly DateTime Date = DateTime.Now;

		public SocketMessage(byte[] data, IPAddress sender)
		{
			Data = data;
			Sender = sender;
		}
	}
}
