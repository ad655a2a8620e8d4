using DALDELIO.Xml;

namespace DALDELIO.Xml.Xaml
{
	/// <summary>
	/// Summary description for XamlException.
	/// </summary>
	public class XamlException : XxxException
	{
		// Constructor
		public XamlException() {}

		// Constructor
		public XamlException( string msg ) : base( msg ) {}

		// Formatted constructor
		public XamlException( string format, params object[] args ) : base( format, args ) {}
	}
}
