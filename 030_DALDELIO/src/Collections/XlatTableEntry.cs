namespace DALDELIO.Collections
{
    /// <summary>
    /// One entry of a translation table: a character and the name it translates to.
    /// </summary>
    public class XlatTableEntry : NamedObject
    {
        private char m_char;

        public char Char
        {
            get { return m_char; }
        }

        public XlatTableEntry(char c, string name) : base(name)
        {
            m_char = c;
        }
    }
}
