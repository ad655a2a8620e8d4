/*
 * Holds an empty class that documents the DBExport namespace.
 */
namespace Shell.NET.DBExport {
  class NamespaceDoc {}
}
