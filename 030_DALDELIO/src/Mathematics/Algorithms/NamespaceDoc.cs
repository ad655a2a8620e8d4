/*
 * Declares an empty class with an empty constructor in the algorithms namespace.
 */
namespace DALDELIO.Mathematics.Algorithms {
	class NamespaceDoc {
		public NamespaceDoc() {
		}
	}
}
