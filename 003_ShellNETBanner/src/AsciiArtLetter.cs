namespace Shell.NET.Banner
{
	//
	// Summary:
	//     The class represents an ASCII art letter with the character itself and the
	//     character represented as an array of strings.
	public class AsciiArtLetter
	{
		//
		// Summary:
		//     The character.
		public readonly char Letter;
		//
		// Summary:
		//     The ASCII art representaion as an array of strings.
		public readonly string[] Lines;
		//
		// Summary:
		//     Initializes a new instance of the Banner.AsciiArtLetter class.
		public AsciiArtLetter(char letter, string[] lines)
		{
			Letter = letter;
			// The array is kept by reference, not copied, so later changes to it change this
			// letter.
			Lines = lines;
		}
	}
}
