using System;
using System.Collections;
using System.Xml;

using static DALDELIO.Shared;
using DALDELIO.Xml;
using DALDELIO.Tools;

namespace DALDELIO.Windows.Components
{
	public class VKTables {
		private Hashtable		m_tables	= new Hashtable();

		public VKTables() {
		}

		public VKTables( string fname ): this() {
			LoadFromFile( fname );
		}

		/// <summary>
		/// Loads tables through a Project, which is given LoadTablesFromFile as its file-loader
		/// callback; each call parses one file and merges its tables into the shared hashtable.
		/// </summary>
		public void LoadFromFile( string fname ) {
			Project		prj	= new Project();
			prj.Load( fname, new Project.FileLoaderEventHandler(this.LoadTablesFromFile) );
		}

		private void LoadTablesFromFile( Project project, string fname ) {
			XmlDocument doc;
			try {
				doc	= XmlLib.LoadFile( fname );
			}
			catch( Exception err )
			{
				// If a file fails to load, the error is traced and the file is skipped; tables
				// already held are kept.
				Tracer.Error( err, "Exception occured whilst loading xml data from {0}!", fname );
				return;
			}

			XmlNodeList nlist	= doc.SelectNodes( "/vktables/vktable" );
			if( nlist == null || nlist.Count < 1 ) {
				Tracer.Write( "LoadTablesFromFile(): no VKTable found in {0}.", fname );
				return;
			}

			foreach( XmlNode n in nlist ) {
				VKTable		table	= new VKTable( n );
				// A Hashtable can't take a null key, so unnamed tables are dropped; a repeated
				// name replaces the earlier table.
				if( table.Name != null ) {
					m_tables[table.Name]	= table;
				}
			}
		}

		public VKTable this[string name]{
			get {
				// An unknown name gives null rather than an exception.
				return (VKTable) m_tables[name];
			}
			set {
				m_tables[name]	= value;
			}
		}

		public IEnumerator GetEnumerator() {
			return m_tables.GetEnumerator();
		}

		public int Count {
			get {
				return m_tables.Count;
			}
		}
	}
}
