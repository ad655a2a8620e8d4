using System;
using System.Xml;
using System.Xml.Xsl;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Diagnostics;

using static DALDELIO.Shared;
using DALDELIO.Xml;

namespace DALDELIO.Mado.Config
{
	// Datastore working with in-memory defined queries
	public class MadoDatastore
	{
		// Parent=database manager
		public MadoMgr Parent { get; private set; }

		// Queries
		private Dictionary<string, MadoQuery> Queries = new Dictionary<string, MadoQuery>();

		// Constructors
 		public MadoDatastore(MadoMgr dbmgr)
		{
			Parent = dbmgr;
		}

		public MadoDatastore(MadoMgr dbmgr, XmlNode node)
			: this(dbmgr)
		{
			// Query nodes
			XmlNodeList nodes = node.SelectNodes("query");
			if (nodes != null) {
				foreach (XmlNode qnode in nodes) {
					// Queries without a name are skipped. With a duplicate name, the later query
					// replaces the earlier one through Add.
					string name = XmlLib.GetAttr(qnode, "name", "");
					if (!StdLib.IsNullOrEmpty(name)) {
						Add(name, new MadoQuery(this, qnode));
					}
				}
			}
		}

		//	Add query to datastore
		public void Add(string name, MadoQuery query)
		{
			if (name != null && query != null) {
				// Overwrites any query of the same name. A null name or query is ignored without
				// error.
				Queries[name] = query;
			}
		}

		//	Execute a transactional query
		//	parameters List each parameter as name followed by value
		public IDataReader Execute(string name, params object[] parameters)
		{
			Tracer.Debug("Mado.DBMgr: executing {0}", name);

			// Check if query is defined
			if (!Queries.ContainsKey(name)) {
				throw new MadoxNoQuery(name);
			}

			// Execute query
			MadoQuery query = Queries[name];
			// Always runs on the manager's default connection.
			MadoCnx cnx = Parent.DefaultConnection;

			// Commit ?
			bool ok = true;
			// Transactional?
			if (query.IsTransactional) {
				// MadoQuery.IsTransactional always returns false, so this branch and the one in
				// finally do not run for MadoQuery.
				cnx.BeginTransaction();
			}
			try {
				// Execute
				IDataReader rdr = query.Execute(cnx, parameters);

				// If select, return reader (and let someone else close it)
				switch (query.Type) {
					case MadoSqlTypes.Select:
						// The caller owns the returned reader and must close it.
						return rdr;

					case MadoSqlTypes.Execute:
						// If any non select is done, we must close the reader
						// in any case otherwise we get a connection error on
						// recordset still being open
						if (rdr != null) {
							rdr.Close();
						}
						break;
				}
			} catch (Exception) {
				// If exception is thrown we rollback the transaction
				ok = false;
				// ok=false is what the finally block passes to EndTransaction when the query
				// threw.
				throw;
			} finally {
				// Transaction ?
				if (query.IsTransactional) {
					cnx.EndTransaction(ok);
				}
			}
			// Execute-type queries return null.
			return null;
		}
	}
}
