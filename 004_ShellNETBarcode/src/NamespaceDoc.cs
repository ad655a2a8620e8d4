namespace Shell.NET.Barcode {
  /// <exclude/>
  class NamespaceDoc {
    // doc compiler
  }
}
