using System;
using System.Reflection;
using System.Text;

namespace DALDELIO.Tools.Tracing
{
	/// <summary>
	/// Formats an exception for the error outputs: the caller's assembly, then each exception of
	/// the inner chain with its type, message and stack trace.
	/// </summary>
	public class ErrFormatter
	{
		public static readonly ErrFormatter Instance = new ErrFormatter();

		public string FormatException(Assembly assembly, Exception e)
		{
			StringBuilder sb = new StringBuilder();
			if (assembly != null)
				sb.AppendFormat("Assembly: {0}", assembly.FullName).AppendLine();
			for (; e != null; e = e.InnerException)
			{
				sb.AppendFormat("{0}: {1}", e.GetType().FullName, e.Message).AppendLine();
				if (e.StackTrace != null)
					sb.AppendLine(e.StackTrace);
			}
			return sb.ToString();
		}
	}
}
