namespace Shell.NET.Base64 {
	// NamespaceDoc
	//
	/// <exclude/>
	internal class NamespaceDoc {
	}
}
