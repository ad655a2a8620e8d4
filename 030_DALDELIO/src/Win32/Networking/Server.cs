/*
 * Read-only record of a network server's name, platform id, type, version and comment, all set
 * once through the internal constructor. A null or empty name is replaced with the local machine
 * name, so Name never returns empty.
 */
using System;


namespace DALDELIO.Win32.Networking
{
	/// <summary>
	/// Summary description for NetServer.
	/// </summary>
	public class Server
	{
		public  string Name					{get { return name; }}
		
		public  int PlatformId				{get { return platformId; }}
		
		public  string Version				{get { return version; }}
		
		[CLSCompliant(false)]
		public  ServerType Type				{get { return type; }}

		public  string Comment				{get { return comment; }}

/*---------------------------------------------------------------------------*/		

		#region public stuff

		internal Server(string name, int platformId, ServerType type, string version, string comment)
		{
			if (StdLib.IsNullOrEmpty(name))
				name = Environment.MachineName;

			this.name = name;
			this.platformId = platformId;			
			this.version = version;
			this.type = type;
			this.comment = comment;			
		}

		#endregion

/*---------------------------------------------------------------------------*/		
		#region private stuff

		private string name;
		private int platformId;
		private string version;		
		private ServerType type;
		private string comment;
	
		#endregion
	}
}
