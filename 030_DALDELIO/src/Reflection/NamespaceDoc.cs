namespace DALDELIO.Reflection
{
	/// <summary>
	/// This namespace provides DALDELIO additional reflexing feature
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
