/*
 * Empty internal class with no members that only occupies this namespace.
 */
namespace DALDELIO.Drawing.Imaging.TiffTags
{
	internal class NamespaceDoc
	{
	}
}
