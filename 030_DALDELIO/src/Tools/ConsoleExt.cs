using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DALDELIO.Tools
{
	/// <summary>
	/// A console writer with colours. The base keeps the colour state and, in record mode, records
	/// the lines written, each prefixed by its background and foreground colours as two chars (the
	/// console mode of the result lists); subclasses do the real output after calling the base.
	/// </summary>
	public abstract class ConsoleExt : TextWriter
	{
		public ConsoleColor DefaultBackground = ConsoleColor.Black;
		public ConsoleColor DefaultForeground = ConsoleColor.Gray;

		protected ConsoleColor m_bgColor = ConsoleColor.Black;
		protected ConsoleColor m_fgColor = ConsoleColor.Gray;

		public abstract void SetCursorLocation(short x, short y);

		public abstract void GetCursorLocation(out short x, out short y);

		public virtual void SetColor(ConsoleColor bgColor, ConsoleColor fgColor)
		{
			m_bgColor = bgColor;
			m_fgColor = fgColor;
		}

		/// <summary>
		/// Back to the default colours.
		/// </summary>
		public void SetColor()
		{
			SetColor(DefaultBackground, DefaultForeground);
		}

		public void SetForeground(ConsoleColor fgColor)
		{
			SetColor(m_bgColor, fgColor);
		}

		/// <summary>
		/// From now on the lines written are kept in RecordedLines.
		/// </summary>
		public void RecordMode()
		{
			m_recorded = new List<string>();
			m_line = null;
		}

		/// <summary>
		/// The recorded lines (the last one even if unfinished), or null outside record mode.
		/// </summary>
		public string[] RecordedLines
		{
			get
			{
				if (m_recorded == null)
					return null;
				List<string> lines = new List<string>(m_recorded);
				if (m_line != null)
					lines.Add(m_line.ToString());
				return lines.ToArray();
			}
		}

		public override void Write(char c)
		{
			Record(c.ToString());
		}

		public override void Write(string s)
		{
			Record(s);
		}

		public override void WriteLine(string line)
		{
			Record(line);
			Record("\n");
		}

		public void Write(ConsoleColor fgColor, string format, params object[] args)
		{
			Write(m_bgColor, fgColor, format, args);
		}

		public void Write(ConsoleColor bgColor, ConsoleColor fgColor, string format, params object[] args)
		{
			ConsoleColor bg = m_bgColor, fg = m_fgColor;
			SetColor(bgColor, fgColor);
			Write(format, args);
			SetColor(bg, fg);
		}

		public void WriteLine(ConsoleColor fgColor, string format, params object[] args)
		{
			WriteLine(m_bgColor, fgColor, format, args);
		}

		public void WriteLine(ConsoleColor bgColor, ConsoleColor fgColor, string format, params object[] args)
		{
			Write(bgColor, fgColor, format, args);
			WriteLine();
		}

		private void Record(string s)
		{
			if (m_recorded == null || s == null)
				return;
			foreach (char c in s)
			{
				if (m_line == null)
					m_line = new StringBuilder().Append((char)m_bgColor).Append((char)m_fgColor);
				if (c == '\n')
				{
					m_recorded.Add(m_line.ToString());
					m_line = null;
				}
				else if (c != '\r')
					m_line.Append(c);
			}
		}

		private List<string> m_recorded;
		private StringBuilder m_line;
	}
}
