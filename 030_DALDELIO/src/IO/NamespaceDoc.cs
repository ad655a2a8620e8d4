namespace DALDELIO.IO
{
	/// <summary>
	/// Namespace documentation
	/// </summary>
	[CompilerServices.NamespaceDoc]
	class NamespaceDoc
	{
	}
}
