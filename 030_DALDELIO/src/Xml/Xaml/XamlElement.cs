/*
 * An element whose NameOf maps the ids "id" and "name" to "ID" and "Name", and leaves every other
 * id to the base naming.
 */
using DALDELIO.Xml.Xxx;


namespace DALDELIO.Xml.Xaml
{
	/// <summary>
	/// Summary description for XamlElement.
	/// </summary>
	public class XamlElement : XxxElement
	{
		// Constructor
		public XamlElement( string tag ) : base( tag ) 
		{
		}

		protected override string NameOf( string id )
		{
			switch( id )
			{
				case "id":
					return "ID";
				case "name":
					return "Name";
				default:
					return base.NameOf ( id );
			}
		}
	}
}
