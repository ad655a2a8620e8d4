using System.Data;
using System.Data.OleDb;

using MySql.Data;
using MySql.Data.MySqlClient;

using static DALDELIO.Shared;
using DALDELIO.IO;

namespace DALDELIO.Mado.Factory
{
    #region MadoFactoryMySql
    /// <summary>
    /// Creates MySQL connections; the string is handed to the connector unchanged and the
    /// connection is returned unopened.
    /// </summary>
    public class MadoFactoryMySql : IMadoFactory
    {
        public MadoFactoryMySql()
        {}

        public virtual IDbConnection CreateConnection(string conn)
        {
            return new MySqlConnection(conn);
        }
    } // class MadoFactoryMySql
    #endregion // MadoFactoryMySql


    #region MadoFactoryOdbc
    /// <summary>
    /// Creates ODBC connections, returned unopened, for a connector whose type is "odbc".
    /// </summary>
    public class MadoFactoryOdbc : IMadoFactory
    {
        public MadoFactoryOdbc()
        {}

        public virtual IDbConnection CreateConnection(string conn)
        {
            return new System.Data.Odbc.OdbcConnection(conn);
        }
    } // class MadoFactoryOdbc
    #endregion // MadoFactoryOdbc


    #region MadoFactoryOleDb
    /// <summary>
    /// Creates OLE DB connections, returned unopened, for a connector whose type is "oledb" or
    /// "ole-db".
    /// </summary>
    public class MadoFactoryOleDb : IMadoFactory
    {
        public MadoFactoryOleDb()
        {}

        public virtual IDbConnection CreateConnection(string conn)
        {
            return new OleDbConnection(conn);
        }
    } // class MadoFactoryOleDb
    #endregion // MadoFactoryOleDb


    #region MadoFactorySql
    /// <summary>
    /// Creates SQL Server connections; MadoConnector also falls back to this factory for any
    /// unknown or missing type.
    /// </summary>
    public class MadoFactorySql : IMadoFactory
    {
        public MadoFactorySql()
        {}

        public virtual IDbConnection CreateConnection(string conn)
        {
            return new System.Data.SqlClient.SqlConnection(conn);
        }
    } // class MadoFactorySql
    #endregion // MadoFactorySql
} // namespace DALDELIO.Mado.Factory


namespace DALDELIO.Mado.Factory
{
    #region NamespaceDoc
    class NamespaceDoc {}
    #endregion // NamespaceDoc
} // namespace DALDELIO.Mado.Factory
