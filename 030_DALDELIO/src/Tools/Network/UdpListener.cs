using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DALDELIO.Tools.Network
{
	/// <summary>
	/// Receives UDP datagrams on ServerPort on a background thread and raises Data for each one
	/// sent from ClientAddress (from anyone when it is IPAddress.Any).
	/// </summary>
	public class UdpListener
	{
		public delegate void DataEventHandler(UdpListener listener, SocketMessage msg);
		public event DataEventHandler Data;

		public IPAddress ClientAddress = IPAddress.Any;
		public int ServerPort = 514;

		UdpClient m_client;

		/// <summary>
		/// Binds the port (a failure throws here) and starts the receiving thread.
		/// </summary>
		public void Listen()
		{
			m_client = new UdpClient(ServerPort);
			Thread thread = new Thread(new ThreadStart(ReceiveLoop));
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Frees the port; the receiving thread ends.
		/// </summary>
		public void Close()
		{
			if (m_client != null)
				m_client.Close();
		}

		void ReceiveLoop()
		{
			UdpClient client = m_client;
			try
			{
				while (true)
				{
					IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
					byte[] bytes = client.Receive(ref from);
					DataEventHandler handler = Data;
					if (handler != null && (ClientAddress.Equals(IPAddress.Any) || ClientAddress.Equals(from.Address)))
						handler(this, new SocketMessage(bytes, from.Address));
				}
			}
			catch (SocketException) {}
			catch (ObjectDisposedException) {}
		}
	}
}
