// this is a source only namespace
namespace Shell.NET.BaseW
{
	internal class NamespaceDoc
	{
		/// <summary>
		/// Holds no state; the constructor does nothing.
		/// </summary>
		public NamespaceDoc()
		{
		}
	}
}
