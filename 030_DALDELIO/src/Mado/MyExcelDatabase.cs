/*
 * Opens an Excel workbook as a database through the Jet OLE DB provider, closing any connection
 * the instance already held.
 */
using System.Data.OleDb;

namespace DALDELIO.Mado
{
	public class MyExcelDatabase : MyMadoDatabase
	{
	    /// <summary>
	    /// HDR=Yes makes the first worksheet row supply column names rather than data.
	    /// </summary>
	    new private const string CONN_STR_FMT = @"Data Source=""{0}"";Provider=""Microsoft.Jet.OLEDB.4.0"";Extended Properties=""Excel 8.0;HDR=Yes""";
		
		public static string GetConnectionString(string fname)
		{
			return string.Format(CONN_STR_FMT, fname);
		}
		
		public MyExcelDatabase() :
			base()
		{}

		public MyExcelDatabase(string fname) : this()
		{
			Open(fname);
		}

		public virtual void Open(string fname)
		{
			CreateConnection(fname);
		}

		private void CreateConnection(string fname)
		{
			Close();	// drops previous pending connection!
			
			string cnf = GetConnectionString(fname);
			Connection      = new OleDbConnection(cnf);
			Connection.Open();
		}
	} // class MyExcelDatabase
} // namespace DALDELIO.Mado
