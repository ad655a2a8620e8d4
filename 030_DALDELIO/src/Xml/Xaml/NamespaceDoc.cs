namespace DALDELIO.Xml.Xaml
{
	/// <summary>
	/// Empty class for documentation
	/// </summary>
	class NamespaceDoc
	{
	}
}
