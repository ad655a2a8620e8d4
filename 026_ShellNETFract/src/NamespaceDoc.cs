namespace Shell.NET.Fract {
	/// <title>An improper continued-fractions calculator.</title>
	internal class NamespaceDoc {
	}
}
