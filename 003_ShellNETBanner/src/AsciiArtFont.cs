/*
 * Renders a string as multi-row text art by placing per-character glyphs side by side. Subclasses
 * supply each glyph through the char indexer and set the gap between glyphs. DrawText walks the
 * text and pads every row before each glyph after the first. AddCharacter then appends each glyph
 * row to the matching output row, growing the row list as needed. Asterisks in glyph rows are
 * rewritten as either the drawn character or the Dot character.
 */
using System;
using System.Collections;

namespace Shell.NET.Banner
{
    public abstract class AsciiArtFont
    {
        #region Private Properties
        /// <summary>
        /// Supplies the glyph for a character; a null result makes that character add nothing to
        /// the rows.
        /// </summary>
        protected abstract AsciiArtLetter this[char c]
        {    get;
        }
        protected abstract int InterCharacterWidth
        {    get;
        }
        private bool _UseCharAsDot = false;
        private char _Dot = '*';
        private char _UnknownChar = '?';

        #endregion

        #region Public Properties
        public bool UseCharAsDot
        { get { return _UseCharAsDot; } 
          set { _UseCharAsDot = value; }
        }
        public char Dot
        {
            get { return _Dot; }
            set { _Dot = value; }
        }
        public char UnknownChar
        { get { return _UnknownChar; }
          set { _UnknownChar = value; }
        }

        #endregion

        #region Constructor
        public AsciiArtFont()
        {

        }
        #endregion

        #region Public Methods
        public string[] DrawText( string text )
        {
            ArrayList lines = new ArrayList();
            for (int i = 0; i < text.Length; i++)
            {
                // The gap is added only between characters, never before the first, and only to
                // rows that already exist; e.g. a width of 1 with "AB" pads each row once, after
                // A's glyph.
                if (i > 0 && InterCharacterWidth > 0)
                {
                    for (int c = 0; c < lines.Count; c++)
                    {
                        lines[c] = (string)lines[c] + DALDELIO.StdLib.Space(InterCharacterWidth);
                    }
                }
                AddCharacter(lines, text[i]);
            }

            // Empty text gives an empty array, since no rows are ever added.
            return (string[])lines.ToArray(typeof(string));
        }

        /// <summary>
        /// A null glyph is skipped, but any gap padding DrawText added before it stays in the rows.
        /// </summary>
        private void AddCharacter(ArrayList lines, char c)
        {
            AsciiArtLetter letter = this[c];
            if (letter == null)
            {
                return;
            }
            for (int i = 0; i < letter.Lines.Length; i++)
            {
                AddCharacterLine(lines, i, c, letter.Lines);
            }
        }

        private void AddCharacterLine(ArrayList lines, int i, char c, string[] data)
        {
            // Adds empty rows until index i exists, so the first glyph drawn sets how many rows
            // there are.
            if (i >= lines.Count)
            {
                while (i >= lines.Count)
                {
                    lines.Add("");
                }
            }

            string val = data[i];

            // Each '*' becomes the drawn character itself, e.g. an 'H' glyph made of H's, or else
            // the Dot character, which is '*' unless changed.
            if (UseCharAsDot)
            {
                val = val.Replace("*", c.ToString());
            }
            else
            {
                val = val.Replace("*", Dot.ToString());
            }
            lines[i] = (string)lines[i] + val;
        }
        #endregion
    }
}
