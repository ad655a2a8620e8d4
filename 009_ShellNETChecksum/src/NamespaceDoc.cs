/*
 * Declares an empty class in the Shell.NET.Checksum namespace, with no members.
 */
using DALDELIO.IO;

namespace Shell.NET.Checksum {
  class NamespaceDoc {
  }
}
