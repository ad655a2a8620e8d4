/*
 * Wraps one lazily opened database connection, built through a factory from a stored connection
 * string, with at most one open transaction and a record of the last reader handed out. ExecuteSql
 * and FetchData both open the connection on first use, bind the current transaction and attach
 * values as parameters named by ParameterMarker. IsAvailable is what a pool asks before reuse: it
 * may reopen a closed or broken connection, and it reports busy while a command runs or the last
 * reader is still open. BeginTransaction must precede commands that should share a transaction,
 * and EndTransaction clears it whether or not the commit or rollback succeeds.
 */
using System;

using System.Data;

using static DALDELIO.Shared;
using DALDELIO.IO;

using DALDELIO.Mado.Factory;
using DALDELIO.Xml;

namespace DALDELIO.Mado
{
    #region MadoCnx
    public class MadoCnx
    {
        // private properties
        private string                    m_string  = null;     // connection string
        private IDbConnection             m_cnx     = null;     // connection
        private IDbTransaction            m_trx     = null;     // transaction
        private IMadoFactory              m_factory = null;     // factory
        /// <summary>
        /// Last reader returned by FetchData; CheckState treats the connection as busy until this
        /// reader is closed.
        /// </summary>
        private IDataReader               m_reader  = null;     // reader

       // public properties
        public bool IsAvailable
        {
            get
            {
                // A connection not yet opened counts as free, because it is opened on the first
                // command.
                if (m_cnx == null)
                    return true;

                return CheckState();
            }
        }

        // constructors
        internal MadoCnx(IMadoFactory factory, string cnx)
        {
            m_factory      = factory;
            m_string       = cnx;
        }

        // public interface
        public void ExecuteSql(string sql, params object[] values)
        {
            Tracer.Debug("MadoCnx.ExecuteSql: '{0}'", sql);
            IDbConnection cnx = Connect(false);
            IDbCommand stmt   = cnx.CreateCommand();
            stmt.Transaction = m_trx;
            stmt.CommandText = sql;
            stmt.CommandType = CommandType.Text;
            AddParameters(stmt, values);

            stmt.ExecuteNonQuery();

            // Forgets any tracked reader, so the connection is no longer reported busy because of
            // it.
            m_reader = null;
        }

        public IDataReader FetchData(string sql, CommandType type, params object[] values)
        {
            Tracer.Debug("MadoCnx.FetchData: '{0}'", sql);
            IDbConnection cnx = Connect(false);
            IDbCommand stmt   = cnx.CreateCommand();
            stmt.Transaction = m_trx;
            stmt.CommandText = sql;
            stmt.CommandType = type;
            AddParameters(stmt, values);

            // The caller owns this reader and must close it, otherwise IsAvailable stays false for
            // this connection.
            m_reader = stmt.ExecuteReader();

            return m_reader;
        }

        // transaction management
        public bool BeginTransaction()
        {
            // A second call while a transaction is open reuses that transaction rather than
            // nesting a new one.
            if (m_trx != null)
                return true;

            IDbConnection cnx = Connect(false);
            m_trx       = cnx.BeginTransaction();

            return true;
        }

        public bool EndTransaction(bool commit)
        {
            if (m_trx == null)
                return true;

            try
            {
                if (commit)
                    m_trx.Commit();
                else
                    m_trx.Rollback();
            }
            catch(Exception)
            {
                // A failed commit or rollback returns false, yet the finally block still clears
                // the transaction, so the next BeginTransaction starts a fresh one.
                return false;
            }
            finally
            {
                m_trx = null;
            }

            return true;
        }

        public bool CommitTransaction()
        {
            return EndTransaction(true);
        }

        public bool RollbackTransaction()
        {
            return EndTransaction(false);
        }

        // Marker of the n-th command parameter in the sql text; ODBC only knows positional ones
        public string ParameterMarker(int n)
        {
            // Example: n = 2 gives "@p2" for most factories but "?" for ODBC, where only the order
            // in which parameters are added matters.
            return (m_factory is MadoFactoryOdbc) ? "?" : "@p" + n;
        }

        // private helper functions
        private void AddParameters(IDbCommand stmt, object[] values)
        {
            for (int i=0; i<values.Length; ++i)
            {
                IDbDataParameter p = stmt.CreateParameter();
                // Values are numbered from zero, so the first value binds to @p0 and the sql text
                // must use its markers in the same order.
                p.ParameterName = ParameterMarker(i);
                p.Value = values[i];
                stmt.Parameters.Add(p);
            }
        }

        private IDbConnection Connect(bool force)
        {
            // force builds and opens a fresh connection object even when one exists; CheckState
            // uses this to recover from closed or broken connections.
            if (m_cnx == null  ||  force)
            {
                m_cnx    = m_factory.CreateConnection(m_string);
                try {
                m_cnx.Open();
                }
                catch (Exception x) 
                {
                    Tracer.Error(x, "Database open failed.");
                    // Cleared before rethrowing so the next call tries to open again instead of
                    // reusing a connection that never opened.
                    m_cnx = null;
                    throw x;
                }
                m_reader = null;
            }

            return m_cnx;
        }

        private bool CheckState()
        {
            if (m_cnx == null  &&  Connect(true) == null)
                return false;

            ConnectionState state = m_cnx.State;

            if (state == ConnectionState.Closed)
                return (Connect(true) != null);

            // State is a flags value, so Broken, Executing and Fetching are tested by masking.
            if ((state & ConnectionState.Broken) == ConnectionState.Broken)
                return (Connect(true) != null);

            if ((m_cnx.State & ConnectionState.Executing) == ConnectionState.Executing)
                return false;

            if ((m_cnx.State & ConnectionState.Fetching) == ConnectionState.Fetching)
                return false;

            if (m_reader != null)
            {
                if (!m_reader.IsClosed) 
                {
					Tracer.Write("Mado.MadoCnx: connection is busy with another reader.");
                    return false;
                }
                m_reader = null;
            }

            return true;
        }
    } // class MadoCnx
    #endregion
} // namespace DALDELIO.Mado
