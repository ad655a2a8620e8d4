namespace Shell.NET.NetShares
{
	/// <summary>
	///		Shell.NET.NetShares namespace
	/// <para />
	///		Contains the NetShares command line application.
	/// </summary>
	class NamespaceDoc
	{ }
}
