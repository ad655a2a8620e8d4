/*
 * Console writer that sends output to the process's standard output or standard error, chosen once
 * at construction, and passes colour and cursor changes on to System.Console. Each write first
 * calls the base ConsoleExt method and then writes the same text to the chosen writer; Encoding,
 * NewLine, Flush and Close go straight to that writer. Default colours are read from the console
 * unless given explicitly.
 */
using System;
using System.IO;
using System.Text;

using DALDELIO;
using DALDELIO.Win32;



namespace DALDELIO.Tools
{
	public class WinConsole : ConsoleExt
	{	
		public WinConsole() : this(ConsoleType.StdOut) {}
		
		public WinConsole(ConsoleType type)
		{			
			// Any type other than StdErr, StdIn included, writes to Console.Out.
			SetConsoleType(type);

			// Colours are read only for output consoles; a StdIn console keeps the base defaults, as
			// does one without a terminal, which Mono reports as black on black.
			if (type != ConsoleType.StdIn && Console.BackgroundColor != Console.ForegroundColor)
			{
				DefaultBackground = Console.BackgroundColor;
				DefaultForeground = Console.ForegroundColor;
				m_bgColor = DefaultBackground;
				m_fgColor = DefaultForeground;
			}
		}

		/// <summary>
		/// The chained constructor runs first, so the colours given here replace any read from the
		/// console.
		/// </summary>
		public WinConsole(ConsoleType type, ConsoleColor bgColor, ConsoleColor fgColor) : this(type)
		{
			DefaultBackground = bgColor;
			DefaultForeground = fgColor;
			m_bgColor = DefaultBackground;
			m_fgColor = DefaultForeground;
		}		

		public override void SetCursorLocation(short x, short y)
		{			
			Console.CursorLeft = x;
			Console.CursorTop = y;
		}

		public override void GetCursorLocation(out short x, out short y)
		{			
			// The casts to short wrap for positions above 32767.
			x = (short)Console.CursorLeft;
			y = (short)Console.CursorTop;
		}

		public override void SetColor(ConsoleColor bgColor, ConsoleColor fgColor)
		{			
			// The base class records the colours first; the Console properties then change the
			// colours of the whole process console, not only this writer's text.
			base.SetColor(bgColor, fgColor);

			Console.ForegroundColor = fgColor;
			Console.BackgroundColor = bgColor;
		}

		public override void WriteLine(string line)
		{
			base.WriteLine(line);

			m_writer.WriteLine(line);
		}
		
		public override void Write(char c)
		{			
			base.Write(c);

			m_writer.Write(c);
		}

		public override void Write(string s)
		{			
			base.Write(s);

			m_writer.Write(s);
		}

		#region control data on the console

		public override System.Text.Encoding Encoding
		{
			get { return m_writer.Encoding; }
		}

		public override string NewLine
		{
			get { return m_writer.NewLine; }
			set { m_writer.NewLine = value; }
		}
		
		public override void Close()
		{
			// This closes the shared Console.Out or Console.Error writer, not a private copy.
			m_writer.Close();
		}

		public override void Flush()
		{
			m_writer.Flush();
		}

		#endregion

/*---------------------------------------------------------------------------*/		

		private void SetConsoleType(ConsoleType type)
		{			
			switch (type)
			{
				case ConsoleType.StdErr:
					m_writer = Console.Error;
					break;
				default:
					m_writer = Console.Out;
					break;
			}
		}			

		#region private fields
		private TextWriter	m_writer;
		#endregion
	}
}
