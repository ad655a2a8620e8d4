/*
 * Declares an empty internal class, with no members, in this namespace.
 */
namespace DALDELIO.Mathematics.NumberTheory {

	class NamespaceDoc
	{
	}
}
