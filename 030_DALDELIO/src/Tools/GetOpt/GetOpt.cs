using System;
using System.Collections;
using System.Collections.Generic;

namespace DALDELIO.Tools.GetOpt
{
	/// <summary>
	/// Parses command-line options the POSIX way: clustered letters (-ab), arguments attached or
	/// following (-ofile, -o file), long names (--name, --name=value) mapped to letters, "-@ file",
	/// and the letters '-' and '+' for numbers (-12, +12) where they are registered. Parsing stops
	/// at the first non-option or at "--". In the option string a letter followed by ':' or '*'
	/// takes an argument.
	/// </summary>
	public class GetOpt
	{
		public GetOpt(string[] args, string optstr) : this(args, optstr, null) {}

		public GetOpt(string[] args, string optstr, Hashtable names)
		{
			m_args = args ?? new string[0];
			m_optstr = optstr ?? "";
			m_names = names ?? new Hashtable();
		}

		/// <summary>
		/// Returns the next option letter, or -1 once the options are over.
		/// </summary>
		public int GetOption()
		{
			m_optarg = null;
			if (m_cluster != null)
				return NextInCluster();
			if (m_index >= m_args.Length)
				return -1;
			string arg = m_args[m_index];
			if (arg == "--")
			{
				m_index++;
				return -1;
			}
			if (arg.StartsWith("--"))
			{
				m_index++;
				return LongOption(arg.Substring(2));
			}
			if (arg.Length > 1 && (arg[0] == '-' || arg[0] == '+') && char.IsDigit(arg[1])
				&& (arg[0] == '+' || m_optstr.IndexOf(arg[1]) < 0))
			{
				// "-12" is the option '-' with the argument 12 where '-' is registered, else a number;
				// "-2" is the option '2' where the digit itself is registered.
				if (!HasArg(arg[0]))
					return -1;
				m_index++;
				m_optarg = arg.Substring(1);
				return arg[0];
			}
			if (arg.Length < 2 || arg[0] != '-')
				return -1;
			m_index++;
			m_cluster = arg;
			m_pos = 1;
			return NextInCluster();
		}

		/// <summary>
		/// The argument of the last option, null when it takes none.
		/// </summary>
		public string GetOptionArg()
		{
			return m_optarg;
		}

		/// <summary>
		/// The arguments left after the options; never null.
		/// </summary>
		public string[] GetArgs()
		{
			List<string> rest = new List<string>();
			for (int i = m_index; i < m_args.Length; i++)
				rest.Add(m_args[i]);
			return rest.ToArray();
		}

		private int NextInCluster()
		{
			char c = m_cluster[m_pos++];
			string rest = m_cluster.Substring(m_pos);
			m_cluster = m_pos < m_cluster.Length ? m_cluster : null;
			if (c == '?')
				throw new HelpOptionException();
			if (c != '@' && (c == ':' || c == '*' || m_optstr.IndexOf(c) < 0))
				throw new IllegalOptionException(string.Format("illegal option -- {0}", c));
			if (HasArg(c))
			{
				m_cluster = null;
				m_optarg = rest.Length > 0 ? rest : NextArg(c.ToString());
			}
			return c;
		}

		private int LongOption(string name)
		{
			string value = null;
			int eq = name.IndexOf('=');
			if (eq >= 0)
			{
				value = name.Substring(eq + 1);
				name = name.Substring(0, eq);
			}
			if (name == "help")
				throw new HelpOptionException();
			if (!m_names.ContainsKey(name))
				throw new IllegalOptionException(string.Format("illegal option -- {0}", name));
			char c = (char)m_names[name];
			if (HasArg(c))
				m_optarg = value ?? NextArg(name);
			else if (value != null)
				throw new InvalidOptionArgumentException(string.Format("option --{0} takes no argument", name));
			return c;
		}

		private string NextArg(string name)
		{
			if (m_index >= m_args.Length)
				throw new MissingOptionArgumentException(string.Format("option requires an argument -- {0}", name));
			return m_args[m_index++];
		}

		private bool HasArg(char c)
		{
			if (c == '@')
				return true;
			int i = m_optstr.IndexOf(c);
			return i >= 0 && i + 1 < m_optstr.Length && (m_optstr[i + 1] == ':' || m_optstr[i + 1] == '*');
		}

		private readonly string[] m_args;
		private readonly string m_optstr;
		private readonly Hashtable m_names;
		private int m_index;
		private string m_cluster;
		private int m_pos;
		private string m_optarg;
	}

	/// <summary>Raised by -? and --help.</summary>
	public class HelpOptionException : Exception
	{
		public HelpOptionException() : base("help requested") {}
	}

	/// <summary>Raised by an option letter or name that is not in the option string.</summary>
	public class IllegalOptionException : Exception
	{
		public IllegalOptionException(string message) : base(message) {}
	}

	/// <summary>Raised when the last option lacks its argument.</summary>
	public class MissingOptionArgumentException : Exception
	{
		public MissingOptionArgumentException(string message) : base(message) {}
	}

	/// <summary>Raised by --name=value on an option that takes no argument.</summary>
	public class InvalidOptionArgumentException : Exception
	{
		public InvalidOptionArgumentException(string message) : base(message) {}
	}
}
