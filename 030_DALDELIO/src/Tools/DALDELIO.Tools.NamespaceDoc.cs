namespace DALDELIO.Tools
{
	/// <summary>
	/// This namespace provides DALDELIO additional feature, that can be disabled on the user building application.	
	/// </summary>
	/// 
	/// <remarks>
	/// <para>
	/// This DALDELIO library is almost dependent on both DALDELIO.Tools and DALDELIO.Windows namespaces 
	/// that everyone should have the namespace ready to compile and work in.
	/// </para>
	/// </remarks>

	class NamespaceDoc
	{
	}
}
