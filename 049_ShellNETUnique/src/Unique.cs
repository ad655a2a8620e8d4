using System;
using System.IO;
using System.Text;

using DALDELIO;
using DALDELIO.App;
using DALDELIO.Text;

namespace Shell.NET.Unique
{

	/// <summary>
	/// The command line application.
	/// </summary>
	public class App : CmdLineApp
	{
		[STAThread]
		static void Main(string[] args)
		{
			CmdLineApp app = new App();

			// The value from Enter becomes the process exit code.
			Environment.Exit(app.Enter(args));
		}

		/// <summary>
		/// Initialize a new instance of the command line application.
		/// </summary>
		protected App()
		{
			AddCmdLineOption("ignore-case", 'C', false, false, "false", "-C"
			, "ignore case.");
			AddCmdLineOption("trim", 'b', false, false, "false", "-b"
			, "ignore leading and trailing whitespaces.");
			AddCmdLineOption("repeat-count", 'c', false, false, "false", "-c"
			, "prefix lines with repeat count.");
			AddCmdLineOption("o-repeat", 'd', false, false, "false", "-d"
			, "output only repeated lines.");
			AddCmdLineOption("encoding", 'e', true, false, "ascii", "-e type"
			, "encoding type of the output.");
			AddCmdLineOption("output", 'o', true, false, "", "-o file"
			, "output file.");
			AddCmdLineOption("ignore-spaces", 's', false, false, "false", "-s"
			, "ignore whitespaces.");
			AddCmdLineOption("o-uniq", 'u', false, false, "false", "-u"
			, "output only non repeated lines.");
			AddCmdLineOption("overwrite", 'w', false, false, "", "-w"
			, "overwrite output file.");
			AddCmdLineOption("skip-fields", '-', true, false, "0", "-number"
			, "skip number fields.");
			AddCmdLineOption("skip-chars", '+', true, false, "0", "+number"
			, "skip number chars.");
		}

		/// <summary>
		/// Describes the command line application.
		/// </summary>
		protected override string[] UsageLines {
			get	{
				return new string[] {
					"usage: Unique [options] [input [output]]",
					};
			}
		}

		/// <summary>
		/// Describes the command line application, after the options details.
		/// </summary>
		protected override string[] UsageLinesAfter {
			get	{
				return new string[] {
					"Notes:",
					"------",
					" * stdout is assumed when both -o file and output options are missing.",
					"",
					" * The output encoding type can be any of the .NET supported encoding,",
					"   including default, ascii, utf-7, utf-8, and utf-16.",
					};
			}
		}

		#region overridable functions --------------------------------

		/// <summary>
		/// Called to ensure that all the options are consistent with each other.
		/// </summary>
		/// <returns>true if the options are all set correctly</returns>
		protected override bool AdjustCmdLineOptions()
		{
			// The base options must be valid before they are read below.
			if(!base.AdjustCmdLineOptions())
			{
				return false;
			}

			m_comparer.IgnoreCase
				= IsOptionSet('C')
				;
			m_comparer.Trim
				= IsOptionSet('b')
				;
			m_comparer.IgnoreSpaces
				= IsOptionSet('s')
				;
			m_optShowRepeatCount
				= IsOptionSet('c')
				;
			m_optRepeatedOnly
				= IsOptionSet('d')
				;
			m_optUniqueOnly
				= IsOptionSet('u')
				;
			// This value is StreamWriter's append argument, so output is appended unless -w is
			// given, in which case the file is truncated.
			m_optOverwrite
				= !IsOptionSet('w')
				;
			m_dstEncoding
				= GetEncoding('e')
				;

			// A second positional argument takes precedence over -o.
			if(m_opttail != null && m_opttail.Length > 1)
			{
				m_sOutput = m_opttail[1];
			}
			else
			{
				// Trimmed so that a whitespace-only -o value still selects stdout.
				m_sOutput = GetOption('o').Trim();
			}

			// int.Parse throws on a non-numeric count, so a bad +number or -number stops the run
			// here.
			m_comparer.SkipChars
				= int.Parse(GetOption('+'))
				;
			m_comparer.SkipFields
				= int.Parse(GetOption('-'))
				;

			return true;
		}

		/// <summary>
		/// Execute the main functionality of the command line application.
		/// </summary>
		/// <returns>The exit code of the application</returns>
		protected override int Main()
		{
			if(m_opttail != null && m_opttail.Length > 0)
			{
				using(StreamReader reader = new StreamReader(m_opttail[0]))
				{
					Unique(reader);
				}
			}
			else
			{
				Unique(StdIn);
			}
			return 0;
		}

		#endregion

		#region private area -----------------------------------------

		/// <summary>
		/// Comparator to use.
		/// </summary>
		private LineCompare m_comparer = new LineCompare();

		/// <summary>
		/// Show the number of repeated lines.
		/// </summary>
		private bool m_optShowRepeatCount;

		/// <summary>
		/// True to append to the output file, if it exists.
		/// </summary>
		private bool m_optOverwrite = true;

		/// <summary>
		/// Show only repeated lines.
		/// </summary>
		private bool m_optRepeatedOnly;

		/// <summary>
		/// Show only non duplicated lines.
		/// </summary>
		private bool m_optUniqueOnly;

		/// <summary>
		/// The output file name or empty if output is to stdout.
		/// </summary>
		private string m_sOutput = String.Empty;

		/// <summary>
		/// Output encoding.
		/// </summary>
		private Encoding m_dstEncoding = Encoding.UTF8;

		/// <summary>
		/// Filter source to destination.
		/// </summary>
		/// <param name="reader">The source reader</param>
		private void Unique(TextReader reader)
		{
			// The -e encoding only applies to file output; stdout keeps its own encoding.
			if(m_sOutput == String.Empty)
			{
				Unique(reader, (TextWriter) StdOut);
			}
			else
			{
				using(StreamWriter writer = new StreamWriter(
					m_sOutput, m_optOverwrite, m_dstEncoding))
				{
					Unique(reader, writer);
				}
			}
		}

		/// <summary>
		/// Filter source to destination.
		/// </summary>
		/// <param name="reader">The source reader</param>
		/// <param name="writer">The destination writer</param>
		private void Unique(TextReader reader, TextWriter writer)
		{
			string line = null, last = null;
			int count = 0;

			while ((line = reader.ReadLine()) != null)
			{
				// last keeps the first line of the current run, so that line's spelling is what
				// gets written when case or spaces are ignored.
				if (m_comparer.SameLine(line, last))
				{
					count++;
				}
				else
				{
					// On the first line there is no previous run to flush.
					if (last != null)
					{
						WriteLine(writer, last, count);
					}
					last = line;
					// A new run starts with this line as its only member.
					count = 1;
				}
			}
			// Flushes the final run, which the loop never writes; on empty input last is null and
			// nothing is written.
			WriteLine(writer, last, count);
		}

		/// <summary>
		/// Write a line to te outout, possibly with duplicated count.
		/// </summary>
		private void WriteLine(TextWriter writer, string line, int dups)
		{
			if (line == null)
			{
				return;
			}
			// A count other than 1 means the line was repeated; with both -d and -u set, every run
			// is dropped.
			if (dups != 1)
			{
				if (m_optUniqueOnly)
				{
					return;
				}
			}
			else
			{
				if (m_optRepeatedOnly)
				{
					return;
				}
			}
			if (m_optShowRepeatCount)
			{
				// The count is padded to 8 columns before the line, e.g. a run of 3 gives "3" in
				// an 8-wide field.
				writer.Write("{0}", StdLib.Padded(dups + "", 8));
			}
			writer.WriteLine("{0}", line);
		}
		#endregion
	}

	/// <summary>
	/// Created only to hold the namespace documentation
	/// </summary>
	class NamespaceDoc
	{
		// Created only to hold the namespace documentation
	}

}
