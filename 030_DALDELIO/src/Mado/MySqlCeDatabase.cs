/*
 * Opens an embedded SQL Server Compact database file through OLE DB, building the connection
 * string from the file name plus optional name/value settings such as a password.
 */
using System.Data.OleDb;

namespace DALDELIO.Mado
{
	//
	//	Implementation for embedded SqlServerCe databases
	//
	public class MySqlCeDatabase : MyMadoDatabase
	{
		//
		//	Connection strings
		//
		private const string CONN_STR_FMT = "Provider=Microsoft.SQLSERVER.CE.OLEDB.3.5;Data Source=\"{0}\";";

		public static string GetConnectionString(string fname)
		{
			return GetConnectionString(fname, new string[0]);
		}

		public static string GetConnectionString(string fname, params string[] args)
		{
			string conn = string.Format(CONN_STR_FMT, fname);
			if (args != null && args.Length > 0) {
				for (int i = 0; i < args.Length; i += 2) {
					// Extra arguments are read as name/value pairs, so an even count is needed;
					// "SSCE:Database Password", "x" appends ";SSCE:Database Password=x".
					conn += string.Format(";{0}={1}", args[i], args[i + 1]);
				}
			}
			return conn;
		}

		//
		//	Constructor
		//
		public MySqlCeDatabase()
			: base()
		{
		}

		public MySqlCeDatabase(string fname)
			: this()
		{
			Open(fname);
		}

		public MySqlCeDatabase(string fname, string pswd)
			: this()
		{
			Open(fname, pswd);
		}

		//
		//	Database functions
		//
		public virtual void Open(string fname)
		{
			CreateConnection(fname);
		}

		public virtual void Open(string fname, string pswd)
		{
			CreateConnection(fname, pswd);
		}

		//
		//	Create SqlCe connection
		//
		private void CreateConnection(string fname, string pswd)
		{
			CreateConnection(fname, "SSCE:Database Password", pswd);
		}

		private void CreateConnection(string fname, params string[] args)
		{
			// Any connection already held is closed before the new one replaces it, so Open can be
			// called again on the same object.
			Close();
			string conn = GetConnectionString(fname, args);
			Connection = new OleDbConnection(conn);
			Connection.Open();
		}
	}
}
