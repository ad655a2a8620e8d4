using System.Collections;

namespace Shell.NET.Banner
{
    /// <summary>
    /// The banner font: a five-row glyph for each letter (both cases share it), digit,
    /// ASCII punctuation mark and the space. A character without a glyph is drawn with the
    /// glyph of UnknownChar.
    /// </summary>
    public class AsciiArtFont1 : AsciiArtFont
    {
        #region Private Properties
        /// <summary>
        /// Each entry is the character, a '|', then the glyph rows separated by '|'.
        /// </summary>
        private static readonly string[] Glyphs = new string[] {
            "A| *** |*   *|*****|*   *|*   *",
            "B|**** |*   *|**** |*   *|**** ",
            "C| ****|*    |*    |*    | ****",
            "D|**** |*   *|*   *|*   *|**** ",
            "E|*****|*    |**** |*    |*****",
            "F|*****|*    |**** |*    |*    ",
            "G| ****|*    |*  **|*   *| ****",
            "H|*   *|*   *|*****|*   *|*   *",
            "I|***| * | * | * |***",
            "J|  ***|    *|    *|*   *| *** ",
            "K|*   *|*  * |***  |*  * |*   *",
            "L|*    |*    |*    |*    |*****",
            "M|*   *|** **|* * *|*   *|*   *",
            "N|*   *|**  *|* * *|*  **|*   *",
            "O| *** |*   *|*   *|*   *| *** ",
            "P|**** |*   *|**** |*    |*    ",
            "Q| *** |*   *|* * *|*  * | ** *",
            "R|**** |*   *|**** |*  * |*   *",
            "S| ****|*    | *** |    *|**** ",
            "T|*****|  *  |  *  |  *  |  *  ",
            "U|*   *|*   *|*   *|*   *| *** ",
            "V|*   *|*   *|*   *| * * |  *  ",
            "W|*   *|*   *|* * *|** **|*   *",
            "X|*   *| * * |  *  | * * |*   *",
            "Y|*   *| * * |  *  |  *  |  *  ",
            "Z|*****|   * |  *  | *   |*****",
            "0| *** |*  **|* * *|**  *| *** ",
            "1| * |** | * | * |***",
            "2| *** |*   *|   * |  *  |*****",
            "3|**** |    *| *** |    *|**** ",
            "4|*   *|*   *|*****|    *|    *",
            "5|*****|*    |**** |    *|**** ",
            "6| *** |*    |**** |*   *| *** ",
            "7|*****|    *|   * |  *  |  *  ",
            "8| *** |*   *| *** |*   *| *** ",
            "9| *** |*   *| ****|    *| *** ",
            " |   |   |   |   |   ",
            "!|*|*|*| |*",
            "\"|* *|* *|   |   |   ",
            "#| * * |*****| * * |*****| * * ",
            "$| ****|* *  | *** |  * *|**** ",
            "%|*   *|   * |  *  | *   |*   *",
            "&| **  |*  * | **  |*  * | ** *",
            "'|*|*| | | ",
            "(| *|* |* |* | *",
            ")|* | *| *| *|* ",
            "*|     |* * *| *** |* * *|     ",
            "+|     |  *  |*****|  *  |     ",
            ",|  |  |  | *|* ",
            "-|     |     |*****|     |     ",
            ".| | | | |*",
            "/|    *|   * |  *  | *   |*    ",
            ":| |*| |*| ",
            ";|  | *|  | *|* ",
            "<|   *|  * |*   |  * |   *",
            "=|    |****|    |****|    ",
            ">|*   | *  |   *| *  |*   ",
            "?| *** |*   *|   * |     |  *  ",
            "@| *** |*   *|* ***|*    | ****",
            "[|**|* |* |* |**",
            "\\|*    | *   |  *  |   * |    *",
            "]|**| *| *| *|**",
            "^|  *  | * * |*   *|     |     ",
            "_|     |     |     |     |*****",
            "`|* | *|  |  |  ",
            "{| **| * |*  | * | **",
            "||*|*|*|*|*",
            "}|** | * |  *| * |** ",
            "~|     | *   |* * *|   * |     "
        };

        /// <summary>
        /// Keyed by the glyph character and filled once by the static constructor; a Hashtable
        /// gives null for a missing key, which the indexer relies on.
        /// </summary>
        private static readonly Hashtable Letters = new Hashtable();

        protected override AsciiArtLetter this[char c]
        {
            get
            {
                // Only upper-case letters are stored, so lower-case letters use the same glyphs;
                // other characters are unchanged by ToUpperInvariant.
                AsciiArtLetter letter = (AsciiArtLetter)Letters[char.ToUpperInvariant(c)];
                if (letter == null)
                {
                    // If UnknownChar has no glyph either, the indexer returns null.
                    letter = (AsciiArtLetter)Letters[char.ToUpperInvariant(UnknownChar)];
                }
                return letter;
            }
        }

        protected override int InterCharacterWidth
        {
            get { return 1; }
        }
        #endregion

        #region Constructor
        static AsciiArtFont1()
        {
            foreach (string glyph in Glyphs)
            {
                // Substring(2) drops the character and the '|' after it, so "I|***| * | * | *
                // |***" gives five rows three wide. The '|' entry works too, since only index 1 is
                // taken as its separator. Glyph widths differ, and an entry repeating a character
                // would replace the earlier one.
                Letters[glyph[0]] = new AsciiArtLetter(glyph[0], glyph.Substring(2).Split('|'));
            }
        }
        #endregion
    }
}
