namespace DALDELIO.Windows.Components {
    /// <summary>
    /// How a ResultList shows the text of its ResultListData lines.
    /// </summary>
    public enum ItemModes {
        /// <summary>The whole line is shown as text.</summary>
        All,
        /// <summary>Chars 0 and 1 of the line are the background and foreground ConsoleColor
        /// (as chars); the rest is the text.</summary>
        ItemModeConsole
    }
}
