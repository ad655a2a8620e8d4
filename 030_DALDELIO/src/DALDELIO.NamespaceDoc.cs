using System.Net.Mail;



namespace DALDELIO
{
	/// <summary>
	/// This namespace provides DALDELIO library
	/// </summary>
	/// 
	/// <remarks>
	/// <para>
	/// The DALDELIO namespace provides all DALDELIO feature, that are currently, Settings management, GUI, 
	/// Skin, etc...
	/// </para>	
	/// </remarks>

	partial class NamespaceDoc
	{
	}
}
