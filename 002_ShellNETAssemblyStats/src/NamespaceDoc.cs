namespace Shell.NET.AssemblyStats {
	/// <summary>
	/// The namespace <c>Shell.NET.AssemblyStats</c> implements tools to get statistical information
	/// about the types and the members of such types provided by
	/// Common Language Infrastructure (CLI) assemblies.
	/// </summary>
	class NamespaceDoc {
	}

}
