/*
 * An empty partial class with only a public parameterless constructor.
 */
namespace DALDELIO
{
	partial class NamespaceDoc
	{
		public NamespaceDoc()
		{
		}
	}
}
