namespace Shell.NET.SysLogWriter
{
	/// <docgroup category="SysLogWriter">
	/// <summary>
	/// overview of namespace Shell.NET
	/// </summary>
	/// </docgroup>
	class NamespaceDoc
	{
	}

}
