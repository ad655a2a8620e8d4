/*
 * An empty internal class with only a public parameterless constructor.
 */
namespace DALDELIO.Xml
{
	class NamespaceDoc
	{
		public NamespaceDoc()
		{
		}
	}
}
