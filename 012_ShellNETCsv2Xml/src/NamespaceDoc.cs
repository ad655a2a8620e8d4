namespace Shell.NET.Csv2Xml
{
    /// <summary>
    /// Namespace documentation for Csv2Xml.
    /// </summary>
    class NamespaceDoc
    {
    }
}
