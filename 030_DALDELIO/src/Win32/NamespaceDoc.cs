/*
 * Empty internal class in DALDELIO.Win32 with no members or behavior.
 */
namespace DALDELIO.Win32 {
    internal class NamespaceDoc { // dok
    }
}
