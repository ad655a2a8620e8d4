namespace DALDELIO.Xml.Svg
{
	/// <summary>
	/// Empty class for documentation
	/// </summary>
	class NamespaceDoc
	{
	}
}
