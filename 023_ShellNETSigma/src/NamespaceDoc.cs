/*
 * Declares an empty class inside the Shell.NET.Sigma namespace.
 */
using DALDELIO.Mathematics;

namespace Shell.NET.Sigma {
    class NamespaceDoc { }
}
