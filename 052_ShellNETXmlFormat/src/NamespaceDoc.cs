/*
 * Holds a class named NamespaceDoc with an empty constructor.
 */
namespace Shell.NET.XmlFormat
{
	class NamespaceDoc
	{
		public NamespaceDoc()
		{
		}
	}
}
