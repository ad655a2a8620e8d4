using System;
using System.Collections;
using System.Runtime.InteropServices;
namespace DALDELIO.Win32.Networking
{
	/// <summary>
	/// Wrapper for a collection of Servers
	/// The ServerType and domain can be provided in the constructor.
	/// </summary>
	public class Servers : System.Collections.ReadOnlyCollectionBase
	{
		/// <summary>
		/// The type and domain are kept so the collection reports what it was enumerated with; the
		/// constructor fills the list once and it is never refreshed afterwards.
		/// </summary>
		private ServerType type;
		private String domain;
		
        /// <summary>
        /// Gets the ServerType that defines the enumerator.
        /// </summary>
        [CLSCompliant(false)] 
        public ServerType ServerType
        {
			get
			{
				return this.type;
			}
		}
		/// <summary>
		/// Gets the domain that these servers have been enumerated from.
		/// </summary>
        public string Domain
        {
			get
			{
				return this.domain;
			}
		}
		/// <summary>
		/// Gets a reference to the server at a specific index.
		/// </summary>
		/// <param name="index">Index of the server.</param>
		/// <returns>Reference to the server object.</returns>
		public Server this[int index]
		{
			get
			{
				return ( (Server)InnerList[index] );
			}
		}
		/// <summary>
		/// Gets a reference to a server by its name.
		/// </summary>
		/// <param name="name">The name of the server.</param>
		/// <returns>Reference to a server object. Null if unmatched.</returns>
		public Server this[string name]
		{
			get
			{
				// Null or empty names return null without scanning the list.
				if ( StdLib.IsNullOrEmpty( name ) ) {
					return null;
				}

				// Search through all the servers.
				foreach( Server item in InnerList ) {
					// String.Equals is ordinal and case-sensitive, so "SERVER1" does not match
					// "server1".
					if( item.Name.Equals( name ) ) {
						return item;
					}
				}

				// No match found...
				return null;
			}
		}

        /// <summary>
        /// Overloaded constructor, this enumerates the servers defined by the ServerTyep and domain.
        /// The constructor accepts a ServerType and domain.
        /// </summary>
        /// <param name="type">A bitwise combination of ServerType values indicating the servers you want to enumerate.</param>
        /// <param name="domain">The domain names of the servers that you want to list. On computers that are not members of a domain, specify NULL or use one of the programmatical constants to acquire the primary and backup domain controllers.</param>
        /// <returns>Collection of servers with reference to these properties.</returns>
        [CLSCompliant(false)]
        public Servers(ServerType type, String domain){

            this.type = type;
            this.domain = domain;
            // The collection is filled here; if NetServerEnum fails, WinErr propagates out of the
            // constructor and no collection is returned.
            EnumerateServers(this.type, this.domain, this);
        }

		/// <summary>
		/// Adds a server object to the collection.
		/// </summary>
		/// <param name="server">The current server.</param>
		protected void Add( Server server ) 
        {
			this.InnerList.Add( server );
		}

		/// <summary>
		/// Adds the constituent parts of the server object to the collection, rather than creating the object.
		/// </summary>
		[CLSCompliant(false)]
        protected void Add( String name, ServerType type, int platformId, int vmajor, int vminor, string comment )
			
		{
			// The version is stored as text joined with a dot, e.g. major 6 and minor 1 give
			// "6.1".
			Add( new Server( name, platformId, type, ( vmajor + "." + vminor ), comment ) );
		}

		/// <summary>
		/// Creates an instance of the servers collection for the desired type
		/// of servers.
		/// This default overload enumerates all the servers on the network.
		/// </summary>
		[CLSCompliant(false)]
        public static Servers GetServers( ServerType type, String domain ) 
        {
			return new Servers( type, domain );
		}

		/// <summary>
		/// Returns a collection of servers representing the domains that are available at the current time.
		/// </summary>
		/// <returns>Collection of servers that are defined as domains.</returns>
		public static Servers GetDomains()
		{
			// DomainEnum with a null domain lists the domains themselves rather than the servers
			// inside one.
			return new Servers( ServerType.DomainEnum, null );
		}

        /// <summary>
        /// Method that executes the appropriate invokation of NetServerEnum.
        /// This will enumerate the available servers on the network setting any error info if
        /// required.
        /// </summary>
        /// <param name="type">Bitwise collection of the types of servers you're after.</param>
        /// <param name="domain">The network domain being enumerated.</param>
        /// <param name="servers">Collection of servers defined by the parameters in the previous paragraphs.</param>
        private static void EnumerateServers( ServerType type, String domain, Servers servers )
        {
			uint entriesRead = 0, totalEntries = 0;
			IntPtr buffer = IntPtr.Zero;
			// Stride between entries in the returned buffer; entry i starts at the buffer start
			// plus i times this size.
			int serverInfo101Length = Marshal.SizeOf( typeof( NetAPI.SERVER_INFO_101 ) );

			try 
            {
				// Passing uint.MaxValue as the preferred length asks for all entries in a single
				// buffer.
				int retCode = NetAPI.NetServerEnum( IntPtr.Zero /* servername local */,
                                                    101 /* servers Info level */,
                                                    ref buffer /* returned buffer */,
                                                    uint.MaxValue /* prefheader: maximum */,
                                                    ref entriesRead /* number of entries read returned */,
                                                    ref totalEntries /* total number of entries that could have been read */,
                                                    (uint)type,
                                                    domain,
                                                    IntPtr.Zero /* server handle: NULL */ 
                                                    );

				//Make sure no errors have occured or data not available on this particular server completely or partially!
				switch( retCode ) 
                {
					case NetAPI.NERR_Success:
					// ERROR_MORE_DATA still leaves entriesRead valid entries in the buffer, so
					// they are read the same way; entries past entriesRead are not fetched.
					case NetAPI.ERROR_MORE_DATA:
						int i = 0;
						long offset = buffer.ToInt64();
						while( i < entriesRead ) 
                        {
							IntPtr ptr = new IntPtr( offset );
							NetAPI.SERVER_INFO_101 si101 = (NetAPI.SERVER_INFO_101)Marshal.PtrToStructure( ptr, typeof( NetAPI.SERVER_INFO_101 ) );
													
							//Add the new server to the collection only if it was sucessfully queried
							servers.Add( si101.lpszServerName, si101.dwType, (int)si101.dwPlatformID, si101.dwVersionMajor, si101.dwVersionMinor, si101.lpszComment );
							i++;
							// Worked example: if the size is 24 bytes, the third entry (i = 2)
							// starts 48 bytes past the buffer start.
							offset += serverInfo101Length;
						}
						break;
					default:
						throw new WinErr( retCode, "NetServerEnum" );
				}
			}
			finally
			{
				// The buffer is freed even when reading throws or WinErr is raised; the strings
				// were already marshalled into managed strings, so the servers stay usable.
				if ( buffer != IntPtr.Zero )
					NetAPI.NetApiBufferFree( buffer );
			}
		}
	}
}
