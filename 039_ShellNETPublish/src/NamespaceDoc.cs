namespace Shell.NET.Publish
{
	/// <summary>
	/// The Publish namespace provides support for copying files from one directories
	/// to another using pattern matching. Publish also keeps
	/// source files for some days available before deleting them.
	/// </summary>
	internal class NamespaceDoc
	{
	}
}
