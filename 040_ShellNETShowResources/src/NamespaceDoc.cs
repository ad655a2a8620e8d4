namespace Shell.NET.ShowResources {
	/// <summary>
	/// The <see cref="Shell.NET.ShowResources"/> namespace contains the
	/// ShowResources utility.
	/// </summary>
	class NamespaceDoc {
		}
	}
