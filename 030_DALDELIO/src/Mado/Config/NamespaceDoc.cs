namespace DALDELIO.Mado.Config
{
	/// <summary>
	/// Namespace documentation
	/// </summary>
	[CompilerServices.NamespaceDoc]
	class NamespaceDoc
	{
	}
}
