/*
 * Declares an empty class with no members in this namespace.
 */
using DALDELIO.Mathematics;

namespace Shell.NET.Primes
{
class NamespaceDoc
{
}
}
