/*
 * Menus are virtual-key tables built from "menuitem" XML nodes, where each item's 1-based index
 * attribute sets its zero-based row in column 0.
 */
using System;
using System.Xml;

using DALDELIO.Xml;

namespace DALDELIO.Windows.Components
{
	public class VKMenu: VKTable
	{
		public VKMenu( string name ): base( name ) {
		}

		public VKMenu(XmlNode node) : this("") {
			XmlNodeList nlist	= node.SelectNodes( "menuitem" );
			if( nlist != null ) {
				foreach (XmlNode n in nlist) {
					Add( new VKMenuItem(n) );
				}
			}
		}

		public new VKMenuItem this[int i]{
			get {
				return	(VKMenuItem)base[i];
			}
		}
	}

	public class VKMenuItem: VKey
	{
		public int		Index	= 0;

		public VKMenuItem() {}
		public VKMenuItem(XmlNode node) : base(node) {
			m_events	= false;
			// The index attribute is 1-based and defaults to 1, so index="3" gives Index 2 and Row
			// 2.
			Index	= XmlLib.GetAttr( node, "index", 1 ) - 1;
			Col		= 0;
			Row		= Index;
			m_events	= true;
		}
	}
}
