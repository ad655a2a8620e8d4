/*
 * Declares an empty internal class holding only a parameterless constructor.
 */
using System.Resources;

namespace Shell.NET.AppDomainInfo
{
	internal class NamespaceDoc
	{
		public NamespaceDoc() {}
	}
}
