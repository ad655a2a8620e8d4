/*
 * Reads JavaScript text from the files matched by the trailing command-line patterns, or from
 * standard input when there are none, strips comments and surplus whitespace, and writes the
 * result to standard output or to a file. Main depends on the output path, append flag and
 * encoding that AdjustCmdLineOptions stores in fields. Each input goes through Compress, then
 * Adjust, then RemoveComments, which asks InString whether a comment marker lies inside a quoted
 * literal.
 */
namespace Shell.NET.JSCompress
{
	using System;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;

	using DALDELIO.IO;

	public class App : DALDELIO.App.CmdLineApp
	{
		[STAThread]
		static void Main(string[] args)
		{
			DALDELIO.App.CmdLineApp app = new App();
			Environment.Exit(app.Enter(args));
		} // method

		protected override string[] UsageLines
		{
			get
			{
				string[] lines = {
					"usage: JSCompress [options] filepattern*"
 				};
				return lines;
			}
		}

		protected override string[] UsageLinesAfter
		{
			get
			{
				string[] lines = {
					"Notes:",
					"------",
					" * stdout is assumed when the -o option is missing.",
					"",
					" * The output encoding type can be any of the .NET supported encoding,",
					"   including default, ascii, utf-7, utf-8, and utf-16."
				};
				return lines;
			}
		}

		private string m_sOutput = String.Empty;
		private Encoding m_dstEncoding = Encoding.UTF8;
		private bool m_dstAppend;

		private TextWriter m_output;

		protected App()
		{
			AddCmdLineOption("encoding", 'e', true, false, "ascii", "-e type", "encoding type of the output.");
			AddCmdLineOption("output", 'o', true, false, "", "-o file", "output file.");
			AddCmdLineOption("overwrite", 'w', false, false, "", "-w", "overwrite output file.");
		}

		protected override bool AdjustCmdLineOptions()
		{
			if (!base.AdjustCmdLineOptions())
				return false;

			// Without -w an existing output file is appended to rather than replaced.
			m_dstAppend = !IsOptionSet('w');
			m_sOutput = GetOption('o').Trim();
			try
			{
				// "default" selects the system default encoding; any other name goes to
				// Encoding.GetEncoding, which throws on unknown names.
				string sDestEncoding = GetOption('e').ToLower();
				if (sDestEncoding == "default")
					m_dstEncoding = Encoding.Default;
				else
					m_dstEncoding = Encoding.GetEncoding(sDestEncoding);
			}
			catch (Exception e)
			{
				Fatal(e, "Invalid encoding type {0}", GetOption('e'));
			}
			return true;
		}

		protected override int Main()
		{
			if (m_sOutput == "")
				m_output = StdOut;
			else
				m_output = new StreamWriter(m_sOutput, m_dstAppend, m_dstEncoding);

			if (m_opttail != null && m_opttail.Length > 0)
			{
				DirectoryScanner ds = new DirectoryScanner(m_opttail);
				foreach (string sfilename in ds.FileNames)
					Compress(FileLib.ReadFile(sfilename));
			}
			else
				Compress(StdIn.ReadToEnd());

			// Standard output is left open; only a writer opened on a file is flushed and closed.
			if (m_output != StdOut)
			{
				m_output.Flush();
				m_output.Close();
			}
			return 0;
		}

		/// <summary>
		/// Input that reduces to nothing writes no line at all, not even a blank one.
		/// </summary>
		void Compress(string text)
		{
			text = Adjust(text);

			// write.

			if (text != "")
				m_output.WriteLine(text);
		}

		string Adjust(string text)
		{
			// A "\r\n" pair becomes two newlines; the blank line this makes is removed by the
			// leading-whitespace pattern below.
			text = text.Replace('\r', '\n');
			text = RemoveComments(text);
			// In multiline mode ^\s+ also consumes newlines, so indentation and blank lines
			// vanish, while the trailing class omits \n so line breaks survive.
			text = Regex.Replace(text, @"^[\s]+|[ \f\r\t\v]+$", "", RegexOptions.Multiline);
			return text;
		}

		string RemoveComments(string text)
		{
			// i moves forward only past a marker inside a string; after a removal it stays put
			// because the text has shrunk.
			for (int i = 0; i < text.Length; )
			{
				int blockcommentpos = text.IndexOf("/*", i);
				int linecommentpos = text.IndexOf("//", i);
				if (blockcommentpos == -1 && linecommentpos == -1)
					return text;

				// verify that they are not in string
				int blockstart = blockcommentpos;
				if (InString(text, blockcommentpos))
					blockstart = -1;
				int linestart = linecommentpos;
				if (InString(text, linecommentpos))
					linestart = -1;
				// The earlier marker decides: one inside a string is passed before the later one is looked at.
				if (linestart == -1 && linecommentpos != -1 && linecommentpos < blockcommentpos)
					blockstart = -1;
				if (blockstart == -1 && blockcommentpos != -1 && blockcommentpos < linecommentpos)
					linestart = -1;

				if (blockstart == -1 && linestart == -1)
				{
					// The earlier marker lies inside a string, so resume two characters past it.
					if (blockcommentpos == -1)
						i = linecommentpos + 2;
					else if (linecommentpos == -1)
						i = blockcommentpos + 2;
					else
						i = Math.Min(blockcommentpos, linecommentpos) + 2;
					continue;
				}

				if (blockstart != -1 && (linestart == -1 || linestart > blockstart))
				{
					int blockend = text.IndexOf("*/", blockstart);
					// An unterminated block comment leaves the rest of the text unchanged.
					if (blockend == -1)
						return text;
					text = text.Remove(blockstart, blockend - blockstart + 2);
					i = blockstart;
					continue;
				}
				else
				{
					// The newline is kept so the following line stays separate; with no newline
					// after the marker, everything from it to the end is cut.
					int lineend = text.IndexOf('\n', linestart);
					if (lineend == -1)
						return text.Substring(0, linestart);
					text = text.Remove(linestart, lineend - linestart);
					i = linestart;
				}
			}

			return text;
		}

		/// <summary>
		/// Pairs quotes from the start of pos's line; true when a quote before pos has no closing
		/// quote before pos. For x = "a//b" with pos 6, the quote at 4 closes at 9, so the result
		/// is true.
		/// </summary>
		bool InString(string text, int pos)
		{
			if (pos >= text.Length)
				pos = text.Length - 1;
			// A missing marker (-1) or one at position 0 counts as outside any string.
			if (pos <= 0)
				return false;

			int start = pos;
			for (; start >= 0 && text[start] != '\n'; start--)
				;
			if (start == -1)
				start = 0;

			for (;;)
			{
				if (start >= pos)
					return false;

				// find start of string.
				int strstart = text.IndexOfAny(new char[] { '\'', '"' }, start);
				if (strstart == -1 || strstart >= pos)
					return false;
				char strq = text[strstart];

				// find end of string
				int strend = 0;
				for (;;)
				{
					strend = text.IndexOf(strq, strstart + 1);
					if (strend == -1 || strend >= pos)
						return true;

					// A backslash before the quote means it does not close, so the search resumes
					// after it.
					if (text[strend - 1] != '\\')
						break;
					strstart = strend;
				}

				start = strend + 1;
			}
		}
	} // class App

	class NamespaceDoc {}
} // namespace
