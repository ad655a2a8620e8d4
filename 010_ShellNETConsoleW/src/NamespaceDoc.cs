namespace Shell.NET.ConsoleW {

	/// <summary>
	/// ConsoleW
	/// </summary>
	internal class NamespaceDoc {
	}

}
