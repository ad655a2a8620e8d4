namespace Shell.NET.PerfCounters
{
	/// <summary>
	/// Library implementing .NET framework support for performance counter classes.
	/// </summary>
	/// <remarks>
	/// This internal class is used to attach a documentation comment to
	/// the namespace.
	/// </remarks>
	class NamespaceDoc
	{
	}
}
