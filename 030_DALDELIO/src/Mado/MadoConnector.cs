/*
 * Holds a fixed pool of MadoCnx objects that share one factory and connection string, choosing the
 * factory from a provider name. Connect scans the pool under a lock and hands back the first
 * connection that reports itself available, waiting a second and rescanning while none is. Nothing
 * marks a returned connection as taken; availability comes only from each connection's own state.
 */
using System;

using MySql.Data;
using MySql.Data.MySqlClient;

using static DALDELIO.Shared;
using DALDELIO.Mado.Factory;

namespace DALDELIO.Mado
{
    #region MadoConnector
    public class MadoConnector
    {
        // properties
        private MadoCnx[]    Connections = null; // Connections

        // constructor
        internal MadoConnector(IMadoFactory factory, string cnx, int psize)
        {
            Initialize(factory, cnx, psize);
        }

        public MadoConnector(string type, string cnx) : this(type, cnx, 1)
        {
        }

        public MadoConnector(string type, string cnx, int psize)
        {
            Tracer.Debug("MadoConnector: creating connector: type='{0}', psize={1}",
                           type, psize);

            // Matching ignores case; a null type, like any unrecognised name, falls through to the
            // SQL factory below.
            if (type == null) 
                type = "";
            else
                type = type.ToLowerInvariant();

            if (type.Equals("odbc"))
            {
                Initialize(new MadoFactoryOdbc(), cnx, psize);
            }
            else if (type.Equals("oledb")  ||  type.Equals("ole-db"))
            {
                Initialize(new MadoFactoryOleDb(), cnx, psize);
            }
            else if (type.Equals("mysql")  ||  type.Equals("my-sql"))
            {
                Initialize(new MadoFactoryMySql(), cnx, psize);
            }
            else
            {   
                Initialize(new MadoFactorySql(), cnx, psize);
            }
        }

        // interface
        public MadoCnx Connect()
        {
            // Never returns null: while every connection is busy, or when the pool is empty, the
            // loop keeps waiting.
            while (true) 
            {
                int i;
                lock(Connections) 
                {
                    for(i=0; i<Connections.Length; ++i)
                    {
                        if (!Connections[i].IsAvailable)
                            continue;

                        return Connections[i];
                    }
                } // lock

                try
                {
                    System.Threading.Thread.Sleep(1000);
                }
                catch(Exception) {}
            }

            // no return ... see above
        }

        // create connections
        private void Initialize(IMadoFactory factory, string cnx, int psize)
        {
            // psize sets the pool size; zero gives an empty pool, so Connect would wait forever.
            Connections = new MadoCnx[psize];

            for(int i=0; i<Connections.Length; ++i)
            {
                Connections[i] = new MadoCnx(factory, cnx);
            }
        }
    } // class MadoConnector
    #endregion // class MadoConnector
} // namespace DALDELIO.Mado
