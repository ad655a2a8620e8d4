/*
 * Edits query results in memory and writes them back. Open fetches rows into a DataSet through an
 * adapter made by the database and attaches a command builder, which derives insert, update and
 * delete commands from the select; rows are then added or changed through Table, Row and the row
 * helpers, and Update sends the changes back. Open must come first: before it, Table and Row
 * return null and the row helpers fail.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace DALDELIO.Mado
{
    public class MyMadoDatabaseUpdater : IMadoDatabaseUpdater, IDisposable
    {
        private MyMadoDatabase    Database;
        private OleDbDataAdapter  DataAdapter;
        private DataSet           DataSet;

        public OleDbCommandBuilder CommandBuilder { get; set; }

        // return the row or nth row
        public DataRow this[int index] { get { return Table.Rows[index]; } }
        
        // return the datatable or null
        public DataTable Table 
        {
            get 
            {
                DataSet ds = DataSet;
                // The first table holds the select's result; null is returned instead of throwing
                // when nothing was loaded.
                if (ds == null || ds.Tables == null || ds.Tables.Count <= 0) return null;

                return ds.Tables[0];
            }
        }

        // return the first row
        public DataRow Row 
        {
            get 
            {
                DataTable dt = Table;
                if (dt == null || dt.Rows == null || dt.Rows.Count <= 0) return null;

                return dt.Rows[0];
            }
        }

        public MyMadoDatabaseUpdater(MyMadoDatabase database)
        {
            Database     = database;
        }

        public void Open(string sql, params Object[] args)
        {
            DataAdapter = Database.CreateDataAdapter(sql, args);

            CommandBuilder = new OleDbCommandBuilder(DataAdapter);
            DataSet        = new DataSet();

            DataAdapter.Fill(DataSet);
        }

        public void Close()
        {
            Dispose();
        }

        public DataRow NewRow()
        {
            return Table.NewRow();
        }

        public void AddRow(DataRow row)
        {
            Table.Rows.Add(row);
        }

        public DataRow AddNewRow()
        {
            DataRow row = Table.NewRow();

            AddRow(row);

            return row;
        }

        public DataRow GetOrAddNewRow()
        {
            // Reuses the first row if the query found one, otherwise adds an empty row, which
            // suits editing a single record.
            DataRow row = Row;
            if (row == null)
            {
                row = AddNewRow();
            }
            
            return row;
        }

        public void Update()
        {
            DataAdapter.Update(DataSet); // returns # of records updated
        }

        // implement IDisposable interface
        public void Dispose()
        {
            // Only the adapter is released; the loaded DataSet stays readable, but Update fails
            // until Open is called again.
            if (DataAdapter != null)
            {
                DataAdapter.Dispose();
                DataAdapter = null;
            }
        }
    } // class MyMadoDatabaseUpdater
} // namespace DALDELIO.Mado
