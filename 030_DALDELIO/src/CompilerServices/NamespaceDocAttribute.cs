using System;

namespace DALDELIO.CompilerServices
{
	/// <summary>
	/// Marks the class that documents its namespace.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal class NamespaceDocAttribute : Attribute
	{
	}
}
