/*
 * Empty class placed in the Shell.NET.Lucas namespace, holding no members.
 */
using DALDELIO.App;
using DALDELIO.IO;
using DALDELIO.Mathematics.NumberTheory;

namespace Shell.NET.Lucas
{
    class NamespaceDoc
    {
    }
}
