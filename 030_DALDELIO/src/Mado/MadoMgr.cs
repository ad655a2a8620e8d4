/*
 * Central registry that loads connection pools and datastores from XML configuration and routes
 * queries to them. A configuration file goes through Project.Load with LoadConfig as the callback;
 * each /database element adds connectors from connections/connection and datastores from
 * datastores/datastore, keyed by name so later entries replace earlier ones. Execute looks a
 * datastore up by name and lets it run the named query, while ExecuteDirect builds a one-off
 * MadoQuery over raw sql. Global parameters are a plain name-to-value map kept alongside.
 */
using System;
using System.Xml;

using System.Data;

using static DALDELIO.Shared;
using DALDELIO.IO;
using DALDELIO.Tools;
using DALDELIO.Xml;

using DALDELIO.Mado;
using DALDELIO.Mado.Config;
using System.Collections.Generic;

namespace DALDELIO.Mado
{
    #region MadoMgr
    public sealed class MadoMgr
    {
        // connections
        private Dictionary<String, MadoConnector> Connections = null;

        public string DefaultConnectionName { get; set; }

        public MadoCnx DefaultConnection 
        { 
            get 
            {
                // The named default connection wins; Connection returns null only when no
                // connector has that name.
                MadoCnx cnx = Connection(DefaultConnectionName);
                if (cnx != null) return cnx;

                // Falls back to the first connector in dictionary order; since Connect waits
                // rather than returning null, this returns that connector's connection or blocks,
                // and yields null only when no connectors exist.
                foreach (MadoConnector connector in Connections.Values)
                {
                    cnx = connector.Connect();
                    if (cnx != null) return cnx;
                }
                return null;
            }
        }

        // parameters
        private Dictionary<String, String> GlobalParams = new Dictionary<String, String>();

        // datastores
        private Dictionary<String, MadoDatastore> Datastores = null;

        // constructors
        public MadoMgr()
        {
            // "default" is used until a connections element names another default.
            DefaultConnectionName = "default";
            Connections           = new Dictionary<String, MadoConnector>();
            Datastores            = new Dictionary<String, MadoDatastore>();
        }

        public MadoMgr(string fname) : this()
        {
            Append(fname);
        }
        
        public MadoMgr(XmlNode root) : this()
        {
            LoadConfig(root);
        }

        // public functions
        public void Append(string fname)
        {
			Tracer.Debug("MadoMgr: loading data from {0}", fname);
			Project project = new Project();
			project.Load(fname, LoadConfig);
        }
        
        // connections
        public MadoCnx Connection(string name)
        {
            if (!Connections.ContainsKey(name))
                return null;

            MadoConnector mcnx = Connections[name];

            // Blocks until this pool has a free connection.
            return mcnx.Connect();
        }

        public void ResetParameters()
        {
            GlobalParams.Clear();
        }

        public void AddParameter(string name, string value)
        {
            GlobalParams[name] = value;
        }

        public string GetParameter(string name)
        {
            if (!GlobalParams.ContainsKey(name))
                return null;

            return GlobalParams[name];
        }

        /// <summary>
        /// Returns the live dictionary, so a caller's changes affect later parameter lookups.
        /// </summary>
        public Dictionary<String, String> GetParameters()
        {
            return GlobalParams;
        }

        // queries
        public IDataReader Execute(string datastore, string query, params object[] parameters)
        {
            Tracer.Debug("Mado.DBMgr: executing {0}.{1}", datastore, query);
            // Unknown datastore names throw, unlike Connection, which returns null for unknown
            // names.
            if (!Datastores.ContainsKey(datastore))
                throw new MadoxNoDatastore(datastore);

            MadoDatastore mds = Datastores[datastore];
            return mds.Execute(query, parameters);
        }

        // direct execute
        public IDataReader ExecuteDirect(MadoCnx cnx, string sql)
        {
        	// The sql runs as a select on the given connection, and the reader goes back to the
        	// caller to close.
        	MadoQuery qry = new MadoQuery(this, MadoSqlTypes.Select, sql);
            return qry.Execute(cnx);
        }

        public IDataReader ExecuteDirect(string sql)
        {
        	return ExecuteDirect(DefaultConnection, sql);
        }

        public void ExecuteDirectNonQuery(MadoCnx cnx, string sql)
        {
        	// Same path as ExecuteDirect but typed as a statement without rows; any result is
        	// discarded.
        	MadoQuery qry = new MadoQuery(this, MadoSqlTypes.Execute, sql);
        	qry.Execute(cnx);
        }
        
        public void ExecuteDirectNonQuery(string sql)
        {
        	ExecuteDirectNonQuery(DefaultConnection, sql);
        }
        
        // configuration files
        private void LoadConfig(Project project, string fname)
        {
            Tracer.Debug("MadoMgr: Appending data from {0}", fname);

            XmlDocument doc;
            try {
                doc = XmlLib.LoadFile(fname);
            } catch (Exception x) {
                Tracer.Error(x, "Mado.DBMgr: Exception in LoadConfig('{0}')", fname);
                // An unreadable file is logged and skipped, so whatever was loaded before stays in
                // place.
                return;
            }
            foreach(XmlNode node in doc.SelectNodes("/database"))
            {
                LoadConfig(node);
            }
        }

        private void LoadConfig(XmlNode root)
        {
            LoadConnections(root.SelectNodes("connections"));
            LoadDatastores(root.SelectNodes("datastores/datastore"));
        }

        // LoadConnections
        private void LoadConnections(XmlNodeList connections)
        {
			Tracer.Debug("MadoMgr: LoadConnections");

            if (connections == null)
			{
				Tracer.Debug("MadoMgr: LoadConnections: list is null!");
				return;
			}

            foreach(XmlNode node in connections)
            {
				Tracer.Debug("MadoMgr: LoadConnections: processing connections node");

                // Each connections element may reset the default name; the last non-empty one read
                // wins.
                string defnm = XmlLib.GetAttr(node, "default", "");
                if (!StdLib.IsNullOrEmpty(defnm))
                {
                    Tracer.Debug("MadoMgr: setting default connection name to '{0}'", defnm);
                    DefaultConnectionName = defnm;
                }

                XmlNodeList cnxs = node.SelectNodes("connection");
                if (cnxs == null) 
				{
					Tracer.Debug("MadoMgr: LoadConnections: no connections/connection node found [null list]");
					continue;
				}
                    
                if (cnxs.Count < 1)
				{
					Tracer.Debug("MadoMgr: LoadConnections: no connections/connection node found [empty list]");
					continue;
				}

                foreach(XmlNode cnx in cnxs)
                {
                    LoadConnection(cnx);
                }
            }
        }

        private void LoadConnection(XmlNode connection)
        {
			Tracer.Debug("MadoMgr: LoadConnection");

            if (connection == null)
			{
				Tracer.Debug("MadoMgr: LoadConnections: connection node is null!");
				return;
			}

            // A connection without a name or connect-str is logged and skipped rather than raising
            // an error.
            string  cnm = XmlLib.GetAttr(connection, "name",        "" );
            if (StdLib.IsNullOrEmpty(cnm))
			{
				Tracer.Debug("MadoMgr: LoadConnections: connection name is empty!");
				return;
			}

            string cstr = XmlLib.GetAttr(connection, "connect-str", "" );
            if (StdLib.IsNullOrEmpty(cstr))
			{
				Tracer.Debug("MadoMgr: LoadConnections: connection string is empty!");
				return;
			}

            // Pool size defaults to 5 and is raised to at least 1, so a missing, zero or negative
            // attribute still gives a usable pool.
            int     psz = XmlLib.GetAttr(connection, "pool-size",   5  );
            if (psz < 1)  psz = 1;

            string type = XmlLib.GetAttr(connection, "type", "");

			Tracer.Debug("MadoMgr: adding connector named '{0}'", cnm);
            Add(cnm, new MadoConnector(type, cstr, psz));
        }

        private void Add(string name, MadoConnector conn)
        {
            // An existing name is overwritten, so a later file can redefine a connection.
            if (name != null  &&  conn != null)
                Connections[name] = conn;
        }

        // LoadDatastores
        private void LoadDatastores(XmlNodeList datastores)
        {
            if (datastores == null)
                return;

            foreach(XmlNode node in datastores)
            {
                // A datastore with no name attribute is still added, under the empty string.
                string nm = XmlLib.GetAttr(node, "name", "");
                Tracer.Debug("MadoMgr: adding datastore named '{0}'", nm);
                Add(nm, new MadoDatastore(this, node));
            }
        }

        private void Add(string name, MadoDatastore ds)
        {
            if (name != null  &&  ds != null)
                Datastores[name] = ds;
        }
    } // class MadoMgr
    #endregion // MadoMgr
} // namespace DALDELIO.Mado
