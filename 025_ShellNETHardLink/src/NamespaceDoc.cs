namespace Shell.NET.HardLink {
   /// <summary>
   /// The &lt;see cref="Shell.NET.HardLink"/&gt; namespace provides classes that support a new Windows hardlink executable.
   /// </summary>
   class NamespaceDoc{}
}
