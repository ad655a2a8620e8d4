namespace Shell.NET.EFract
{
  /// <summary>
  /// Demonstration of various algorithms for Egyptian fraction decompostions.
  /// </summary>
  class NamespaceDoc
  {
  }
}
