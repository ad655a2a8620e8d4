namespace DALDELIO.Win32 {
    /// <summary>
    /// Column (X) and row (Y) of a character cell in a console screen buffer, two signed 16-bit
    /// values, as the Win32 COORD structure holds them.
    /// </summary>
    public struct COORD {
        public short X;
        public short Y;
    }
}
