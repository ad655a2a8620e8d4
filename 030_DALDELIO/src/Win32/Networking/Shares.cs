using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace DALDELIO.Win32.Networking
{
	/// <summary>
	/// Wrapper for the collection of shares of one server, enumerated once through NetShareEnum.
	/// </summary>
	public class Shares : ReadOnlyCollectionBase
	{
		/// <summary>
		/// Gets the shares of the local machine.
		/// </summary>
		public static Shares LocalShares
		{
			get
			{
				return new Shares( null );
			}
		}

		/// <summary>
		/// Gets the share whose local path holds the given file path; the deepest one when several
		/// do. Null if unmatched.
		/// </summary>
		public Share this[string path]
		{
			get
			{
				Share found = null;
				foreach( Share item in InnerList ) {
					if( item.MatchesPath( path ) && ( found == null || item.Path.Length > found.Path.Length ) ) {
						found = item;
					}
				}
				return found;
			}
		}

		/// <summary>
		/// Returns the shares of the named server; null or empty means the local machine.
		/// </summary>
		public static Shares GetShares( string server )
		{
			return new Shares( server );
		}

		private Shares( string server )
		{
			uint entriesRead = 0, totalEntries = 0;
			IntPtr buffer = IntPtr.Zero;
			int shareInfo2Length = Marshal.SizeOf( typeof( NetAPI.SHARE_INFO_2 ) );

			try
			{
				int retCode = NetAPI.NetShareEnum( server, 2, ref buffer, uint.MaxValue,
				                                   ref entriesRead, ref totalEntries, IntPtr.Zero );
				if( retCode != NetAPI.NERR_Success && retCode != NetAPI.ERROR_MORE_DATA )
					throw new WinErr( retCode, "NetShareEnum" );

				for( int i = 0; i < entriesRead; i++ ) {
					NetAPI.SHARE_INFO_2 si2 = (NetAPI.SHARE_INFO_2)Marshal.PtrToStructure(
						new IntPtr( buffer.ToInt64() + i * shareInfo2Length ), typeof( NetAPI.SHARE_INFO_2 ) );
					InnerList.Add( new Share( server, si2.shi2_netname, si2.shi2_path, si2.shi2_type, si2.shi2_remark ) );
				}
			}
			finally
			{
				if( buffer != IntPtr.Zero )
					NetAPI.NetApiBufferFree( buffer );
			}
		}
	}
}
