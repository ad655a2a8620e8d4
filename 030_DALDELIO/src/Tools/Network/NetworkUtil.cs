/*
 * Static network helpers: machine identity properties that fall back to defaults instead of
 * throwing, and a simple length-prefixed ASCII protocol over TCP. On the client side, TCPSend
 * writes a ten-digit decimal length followed by the data, then polls for a reply expected to hold
 * that same length. On the receiving side, TCPRecv reads through Recv in header mode, checks the
 * prefix against the body length and returns the body, and TCPAnswer sends the length back. Recv
 * polls DataAvailable, sleeping between checks, until its idle budget runs out or, in header mode,
 * the whole announced message has arrived.
 */
using System;
using System.Net;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Globalization;

namespace DALDELIO.Tools.Network
{
	/// <summary>
    /// contains methods for network interface get variaous system network and user data.
	/// </summary>
	public static class NetworkUtil
	{
		/// computer (a.k.a. host) name for lan.

        public static string ComputerName
        {
            // Any failure reading the machine name yields an empty string.
            get
            {
                try
                {
                    return Environment.MachineName;
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }

		/// ip address

        public static IPAddress CurrentIP
        {
            // Uses the first entry of the host's DNS address list, so whether it is IPv4 or IPv6
            // depends on resolver ordering.
            get
            {
                try
                {
                    return Dns.GetHostEntry(Dns.GetHostName()).AddressList[0];
                }
                catch (Exception)
                {
                    /// since we can't find our address return loopback address

                    byte[] bytes = { 127,0,0,1 };
                    // Any resolution failure yields the loopback address rather than an exception.
                    return new IPAddress( bytes );
                }
            }
        }

		/// get user identity being used by editor

        public static string UserId
        {
            get
            {
                try
                {
                    return System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                }
                catch (Exception)
                {
                    try
                    {
                        return Environment.UserDomainName + '\\' + Environment.UserName;
                    }
                    catch (Exception)
                    {
                        return "";
                    }
                }
            }
        }

        /// <summary>
        /// @brief sends message to server.
        ///
        /// data is prefixed by a ten digit length field holding the data length
        /// (prefix excluded).
        ///
        /// [ outgoing message format ]
        ///   0000001148<data>
        ///
        /// communication waits for remote answer holding the data length.
        ///
        /// </summary>
        /// <param name="data">data to send</param>
        /// <param name="hostname">remote host machine</param>
        /// <param name="port">remote listener port</param>
        /// <param name="delay">wait ms between send and reply checks</param>
        /// <returns></returns>

        public static bool TCPSend( string data, string hostname, int port, int delay )
        {
            // The result is true only when the server's reply parses to exactly the sent length.
            bool result = false;

            TcpClient client = null;

            try
            {
                // The constructor connects synchronously; an unreachable host is logged and yields
                // false.
                client = new TcpClient(hostname, port);
            }
            catch (Exception ex)
            {
                Shared.Tracer.Error(ex, "NetworkUtil: TCPSend: error creating tcp client for hostname name '{0}', port {1}", hostname, port);
                return false;
            }

            NetworkStream stream = client.GetStream();

            if ( !stream.CanWrite )
            {
                Shared.Tracer.Error("NetworkUtil: TCPSend: cannot write to stream for hostname name '{0}', port {1}", hostname, port);
                client.Close();
                return false;
            }

            if ( !stream.CanRead )
            {
                Shared.Tracer.Error("NetworkUtil: TCPSend: cannot read from stream for hostname name '{0}', port {1}", hostname, port);
                client.Close();
                return false;
            }

            // Counts characters; ASCII encoding turns each character into one byte, with non-ASCII
            // characters replaced by '?', so the prefix also equals the body's byte count.
            int dlen = data.Length;

            // For example, "hello" is sent as "0000000005hello"; an int never needs more than ten
            // digits.
            data = String.Format("{0:0000000000}{1}", dlen, data );

            Shared.Tracer.Debug("NetworkUtil: TCPSend: sending '{0}'", data);

            byte[] wbuf = Encoding.ASCII.GetBytes( data );
            stream.Write( wbuf, 0, wbuf.Length );

            // Checks every 500 ms for up to delay ms. For example, delay 1200 allows checks at
            // roughly 0, 500 and 1000 ms, and a delay of 0 or less returns false right after
            // sending.
            int timeout = delay;
            bool done = false;

            while ( timeout > 0 && !done )
            {
                if ( stream.DataAvailable )
                {
                    byte[] rbuf = new byte[ client.ReceiveBufferSize ];

                    int rlen = stream.Read( rbuf, 0, rbuf.Length );

                    if ( rlen > 0 )
                    {
                        string answer = Encoding.ASCII.GetString( rbuf );

                        try
                        {
                            if ( dlen == Int32.Parse(answer, CultureInfo.InvariantCulture) )
                            {
                                result = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Shared.Tracer.Error(ex, "NetworkUtil: TCPSend: error response from server: '{0}'", answer);
                        }
                    }

                    // A single read is taken as the whole answer, whether or not it parsed.
                    done = true;
                    break;
                }

                timeout -= 500;
                Thread.Sleep(500);
            }

            stream.Close();
            client.Close();

            return result;
        }

        /// <summary>
        ///  [ incoming message format ]
        ///   10 digits number - length of string to recv
        ///   numbert of bytes to receive
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>

        public static string TCPRecv( NetworkStream stream, int timeout, int sleep )
        {
            // Header mode lets Recv return as soon as the announced length has arrived, instead of
            // waiting out the timeout; checks happen every 100 ms.
            string body = Recv( stream, true, timeout, 100 );

            if ( StdLib.IsNullOrEmpty( body ) )
            {
                return "";
            }

            // Fewer than ten characters cannot hold the length prefix.
            if ( body.Length < 10 )
            {
                Shared.Tracer.Error("NetworkUtil: TCPRecv: invalid message format: missing length: '{0}'", body );
                return "";
            }

            string header = body.Substring(0, 10);
            string content = body.Substring(10);

            try
            {
                int length = Int32.Parse( header, CultureInfo.InvariantCulture );

                // For example, "0000000005hello" returns "hello", while "0000000005hi" is logged
                // and yields an empty string, the same result as a timeout.
                if ( length != content.Length )
                {
                    Shared.Tracer.Error("NetworkUtil: TCPRecv: invalid message format: indicated length {0} does not match message tail length {1}. Message is '{2}'", length, content.Length, content );
                    return "";
                }
            }
            catch (Exception ex)
            {
                Shared.Tracer.Error( ex, "NetworkUtil: TCPRecv: invalid message format: invalid length: '{0}'. Message tail is '{1}'", header, content );
                return "";
            }

            return content;
        }

        /// sends back client request confirmation

        public static bool TCPAnswer(NetworkStream stream, int len)
        {
            // Invariant decimal text such as "5", which is the form TCPSend parses.
            return TCPAnswer( stream, len.ToString( CultureInfo.InvariantCulture ) );
        }

        /// sends back client request confirmation

        public static bool TCPAnswer(NetworkStream stream, string answer )
        {
            // Returns false on a write error; the stream is left open for the caller.
            try
            {
                byte[] response = Encoding.ASCII.GetBytes(answer);
                stream.Write(response, 0, response.Length);
            }
            catch (Exception ex)
            {
                Shared.Tracer.Error(ex, "NetworkUtil: TCPAnswer: exception occured whilst sendin back answer string '{0}'", answer);
                return false;
            }

            return true;
        }

        /// recv

        // limit message receive to timeout / sleep ammount of attempts

        public static string Recv(NetworkStream stream, int timeout)
        {
            // In non-header mode, reading stops only after timeout ms of accumulated idle waiting
            // in 100 ms steps.
            return Recv(stream, false, timeout, 100);
        }

        // limit message receive to timeout / sleep ammount of attempts

        public static string Recv(NetworkStream stream, int timeout, int sleep )
        {
            return Recv(stream, false, timeout, sleep);
        }

        // limit message receive to timeout / sleep ammount of attempts

        public static string Recv(NetworkStream stream, bool header, int timeout, int sleep )
        {
            // Only idle waits reduce timeout; time spent reading does not, so steady traffic keeps
            // the loop running. For example, timeout 1000 with sleep 100 allows ten empty checks
            // in total.
            StringBuilder resp = new StringBuilder();

            // Each chunk of up to 1024 bytes is decoded separately, which is safe because ASCII
            // uses one byte per character.
            byte[] rbuf = new byte[1024];

            while ( timeout > 0 )
            {
                if ( !stream.DataAvailable )
                {
                    Shared.Tracer.Debug( "NetworkUtil: Recv: DataAvailable is false, waiting {0}ms...", sleep );
                    Thread.Sleep( sleep );
                    timeout -= sleep;
                }
                else
                {
                    int rlen = stream.Read( rbuf, 0, rbuf.Length );

                    // A zero-length read is logged and polling continues without using up any of
                    // the timeout.
                    if( rlen < 1 )
                    {
                        Shared.Tracer.Write( "NetworkUtil: Recv: DataAvailable was true but read returned {0}", rlen );
                    }
                    else
                    {
                        string str = Encoding.ASCII.GetString(rbuf, 0, rlen );
                        Shared.Tracer.Debug( "NetworkUtil: received '{0}'", str );
                        resp.Append(str);

                        // The header check runs after every chunk, since DataAvailable may be
                        // false between the header and the rest of the message.
                        if ( header && resp.Length >= 10 )
                        {
                            // check that entire message has been received (if only header received NetworkStream.DataAvailable could be false)

                            try
                            {
                                int msgLen = Int32.Parse( resp.ToString( 0, 10 ), CultureInfo.InvariantCulture );
                                // For example, "0000000005hel" followed by "lo" gives 15 - 10 = 5
                                // and stops. If more data than announced arrives, it never matches
                                // and reading continues until the timeout.
                                if ( msgLen == resp.Length - 10 )
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Shared.Tracer.Error( ex, "NetworkUtil: Recv: invalid message format: invalid length for data : '{0}'", resp );
                                // With an unparseable prefix, the text received so far is
                                // returned, and TCPRecv then rejects it through its own parse.
                                return resp.ToString();
                            }
                        }
                    }
                }
            }

            // On timeout this may be a partial message; TCPRecv's length check detects that.
            return resp.ToString();
        }

    }
}
