/*
 * Opens and maintains Jet database files through OLE DB. GetConnectionString builds the provider
 * string from a file name plus optional name/value pairs, which the Open overloads feed into a
 * connection opened after closing any previous one. CompactDatabase compacts a file into a fresh
 * temporary file through a COM automation object, then moves the result back over the original,
 * reporting each failing step as false instead of throwing.
 */
using System;
using System.IO;
using System.Data.OleDb;

using DALDELIO.IO;
using static DALDELIO.Shared;
using DALDELIO.Tools;

namespace DALDELIO.Mado
{
	public class MyAccessDatabase : MyMadoDatabase
	{
	    private const string CONN_STR_FMT = @"Data Source=""{0}"";Provider=""Microsoft.Jet.OLEDB.4.0"";Extended Properties=;Jet OLEDB:Engine Type=5";
		private const string PROGID_JET   = "JRO.JetEngine";

		// Database
		public static string GetConnectionString(string fname)
		{
			return GetConnectionString(fname, new string[0]);
		}

		/// <summary>
		/// args are read as name/value pairs, so their count must be even; with none, an empty User
		/// ID is appended instead. Example: {"User ID", "", "Jet OLEDB:Database Password", "pw"}
		/// appends ";User ID=;Jet OLEDB:Database Password=pw".
		/// </summary>
		public static string GetConnectionString(string fname, params string[] args)
		{
			string s=string.Format(CONN_STR_FMT, fname);

			if (args == null  ||  args.Length == 0)
			{
				s+=";User ID=";
			}
			else 
			{
				for(int i=0; i < args.Length; i+=2)
				{
					s+=string.Format(";{0}={1}", args[i], args[i+1]);
				}
			}
			return s;
		}
		
		public static bool CompactDatabase(string filename)
		{
           return CompactDatabase(filename, false, "");
		}
		
		public static bool CompactDatabase(string filename, string pswd)
		{
			return CompactDatabase(filename, false, pswd);
		}
		
		
        public static bool CompactDatabase(string filename, bool backup)
        {
        	return CompactDatabase(filename, backup, "");
        }
        	
        
        /// <summary>
        /// backup is passed to FileLib.SafeMoveFiles when the original is replaced; an empty pswd
        /// still adds an empty password entry to both connection strings.
        /// </summary>
        public static bool CompactDatabase(string filename, bool backup, string pswd)
        {
			Tracer.Debug("MyAccessDatabase: compacting database: filename='{0}'", filename);

			IDispatch jro;
			try 
			{
				jro  = new IDispatch(PROGID_JET);
			}
			catch(Exception x) 
			{
				Tracer.Write(x, "MyAccessDatabase: error creating Jet engine COM object '{0}'", PROGID_JET);
				return false;
			}

			string tmpfilename = Path.GetTempFileName();
			try 
			{
				Tracer.Debug("MyAccessDatabase: compacting database: tempfile='{0}'", tmpfilename);
				// GetTempFileName creates an empty file; it is deleted so the compaction can
				// create the target itself.
				File.Delete(tmpfilename);   // to compact database
			}
			catch(Exception x) 
			{
				Tracer.Write(x, "MyAccessDatabase: error deleting temporary target file '{0}'", tmpfilename);
				return false;
			}

			string[] cnstr;
			try 
			{
				cnstr = new string[]
				{
				GetConnectionString(filename, new string[] {
					"Jet OLEDB:Database Password", pswd
				}), 
				
				GetConnectionString(tmpfilename, new string[] {
					"Jet OLEDB:Database Password", pswd
				})
				};
		
				Tracer.Debug("MyAccessDatabase: compacting database: filename='{0}' tempfile='{1}'", 
			               filename, tmpfilename);
				// Source first, target second: the original is read and the compacted copy is
				// written to the temporary path.
				jro.Invoke("CompactDatabase", cnstr[0], cnstr[1]);
			}
			catch(Exception x) 
			{
				Tracer.Write(x, "MyAccessDatabase: error compacting database '{0}' to '{1}'", 
				               filename, tmpfilename);
				return false;
			}

			try 
			{
				Tracer.Debug("MyAccessDatabase: compacting database: moving '{0}' to '{1}'", 
				               tmpfilename, filename);
				// The temporary file replaces the original only after the compaction has
				// succeeded.
				FileLib.SafeMoveFiles(tmpfilename, filename, backup);
			}
			catch(Exception x)
			{
				Tracer.Write(x, "MyAccessDatabase: error copying compacted database '{0}' to '{1}'",
				               tmpfilename, filename);
				return false;
			}

			Tracer.Debug("MyAccessDatabase: compacting database: done!");
			return true;
		}
        
        
        public MyAccessDatabase()
        {
        }
        
		public MyAccessDatabase(string fname) : this()
		{
			Open(fname);
		}

		public MyAccessDatabase(string fname, string pswd) : this()
		{
			Open(fname, pswd);
		}

		public MyAccessDatabase(string fname, params string[] args) : this()
		{
			Open(fname, args);
		}

        public virtual void Open(string fname)
        {
        	CreateConnection(fname, new string[0]);
        }
        
        public virtual void Open(string fname, string pswd)
        {
        	CreateConnection(fname, pswd);
        }

        public virtual void Open(string fname, params string[] args)
        {
        	CreateConnection(fname, args);
        }
        
        private void CreateConnection(string fname, string pswd)
        {
        	// User ID is set empty alongside the password, matching the default string built when
        	// no args are given.
        	CreateConnection(fname, new string[]
        	{
        		"User ID", "", 
        		"Jet OLEDB:Database Password", pswd
        	});
        }
        
        private void CreateConnection(string fname, params string[] args)
        {
			// Any open connection is closed first, so one instance holds at most one connection.
			Close();
			string cnf = GetConnectionString(fname, args);
			Connection      = JetEngine.CreateConnection(fname, cnf);
			Connection.Open();
        }
	} // class MyAccessDatabase
} // namespace DALDELIO.Mado
