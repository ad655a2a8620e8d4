namespace Shell.NET.SysLogListenerW
{
	/// <summary>A Windows app that acts as a UDP syslog server.
	/// </summary> 
	class NamespaceDoc
	{
	}
}
