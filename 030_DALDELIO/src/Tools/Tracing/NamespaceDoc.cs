namespace DALDELIO.Tools.Tracing
{
	/// <summary>
	/// This namespace provides DALDELIO tracing feature
	/// </summary>

	class NamespaceDoc
	{
	}
}
