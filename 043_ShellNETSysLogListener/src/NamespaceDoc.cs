namespace Shell.NET.SysLogListener {
	/// <summary>
	/// The Syslog listener
	/// </summary>
	/// <remarks><para>
	/// A Syslog listener is a command line tool that can
	/// receive Syslog messages from a remote application.
	/// </para></remarks>
	class NamespaceDoc {
	
	}
}
