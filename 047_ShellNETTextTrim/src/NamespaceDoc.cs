namespace Shell.NET.TextTrim {
    /// <summary>
    /// Contains the main entry point of the TextTrim tool
    /// </summary>
    class NamespaceDoc {
    }
}
