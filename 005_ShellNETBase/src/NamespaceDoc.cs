namespace Shell.NET.Base {

// ---- Class: NamespaceDoc -- 

internal class NamespaceDoc {
	/// <summary>
	/// Empty constructor; the class carries no state or behavior itself.
	/// </summary>
	public NamespaceDoc                                     ( ) {
	}

}

} // namespace Shell.NET.Base
