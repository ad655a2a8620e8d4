namespace Shell.NET.TailW {
    internal class TailedFile {
        public string Name;
        public long LastLength;
        /// <summary>Lines begun so far, and the last character read.</summary>
        public long LineNo;
        public int LastChar;

        /// <summary>
        /// Without a known length, the last-seen size starts at zero.
        /// </summary>
        public TailedFile (string fname)
            : this (fname, 0)
        {
        }

        public TailedFile (string fname, long length)
        {
            Name = fname;
            LastLength = length;
        }
    }
}
