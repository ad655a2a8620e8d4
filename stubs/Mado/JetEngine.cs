// Stand-in for the Microsoft Jet OLE DB engine (Microsoft.Jet.OLEDB.4.0), which Mono lacks (its
// OleDbConnection throws NotImplementedException): on Mono the database file is opened as an
// SQLite database through Mono.Data.Sqlite, which comes with Mono; a missing file fails as Jet's
// does. Elsewhere the OLE DB connection to the Jet engine is made as before.
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace DALDELIO.Mado
{
	internal static class JetEngine
	{
		private const string SQLITE_CONNECTION = "Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756";

		public static IDbConnection CreateConnection(string fname, string connectionString)
		{
			if (Type.GetType("Mono.Runtime") == null)
				return new OleDbConnection(connectionString);

			DbConnectionStringBuilder sqlite = new DbConnectionStringBuilder();
			sqlite["Data Source"]   = fname;
			sqlite["FailIfMissing"] = "True";
			return (IDbConnection)Activator.CreateInstance(Type.GetType(SQLITE_CONNECTION, true), sqlite.ConnectionString);
		}
	}
}
