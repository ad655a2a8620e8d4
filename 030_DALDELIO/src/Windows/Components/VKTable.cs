/*
 * Holds a named list of virtual keys, filled by Add or from an XML node's "vkey" children; the
 * indexer and enumerator return the keys in insertion order.
 */
using System;
using System.Collections;
using System.Xml;

using static DALDELIO.Shared;
using DALDELIO.Xml;
using DALDELIO.Tools;

namespace DALDELIO.Windows.Components
{
	public class VKTable {
		private ArrayList		m_vkeys		= new ArrayList();
		public readonly string 	Name		= "";

		public VKTable( string name ) {
			Name			= name;
		}

		public VKTable( XmlNode node ) {
			Name			= XmlLib.GetAttr( node, "name" );

			XmlNodeList nlist	= node.SelectNodes( "vkey" );
			// A node without vkey children still gives a table with its name, but with no keys.
			if( nlist == null || nlist.Count < 1 ) {
				Tracer.Write( "VKTable(): no VKey found for VKTable '{0}'.", Name );
				return;
			}
			foreach( XmlNode n in nlist ) {
				Add( new VKey( n ) );
			}
		}

		public void Add( VKey vkey ) {
			m_vkeys.Add( vkey );
		}

		public VKey this[int i]{
			get {
				// An out-of-range index returns null instead of throwing.
				if( i < 0 || i >= m_vkeys.Count ) {
					return null;
				}
				return (VKey) m_vkeys[i];
			}
		}

		public IEnumerator GetEnumerator() {
			return m_vkeys.GetEnumerator();
		}

		public int Count {
			get {
				return m_vkeys.Count;
			}
		}
	}
}
