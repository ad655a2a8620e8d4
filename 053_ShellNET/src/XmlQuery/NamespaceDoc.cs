/*
 * Declares an internal class that has only an empty constructor.
 */
namespace Shell.NET.XmlQuery
{
	class NamespaceDoc
	{
		public NamespaceDoc()
		{
		}
	}
}
