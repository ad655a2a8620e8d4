/*
 * Declares a disposable updater exposing a DataTable and its rows, opened from SQL text with
 * arguments and written back through Update().
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace DALDELIO.Mado {
    public interface IMadoDatabaseUpdater : IDisposable {
		OleDbCommandBuilder CommandBuilder { get; set; }
		DataRow this[int index] { get; }

		void Open(string sql, params object[] args);
		void Close();

		DataRow NewRow();
		void AddRow(DataRow row);
		DataRow Row { get; }

		DataRow AddNewRow();
		DataRow GetOrAddNewRow();

		DataTable Table { get; }
		void Update();
	}
}
