using System;

namespace DALDELIO.Tools.Tracing {
	/// <summary>
	/// A delegate destination for trace messages.
	/// </summary>
	public interface TracerListener {
		/// <summary>
		/// Intended as a direct logging method outside of the tracing hierarchy,
		/// and for forwarding messages coming from a different tracing framework.
		/// 
		/// All messages are logged, including 
		/// Diagnostic and Debug messages in both Debug and Release
		/// builds
		/// 
		/// <param name="msg">The message to log.</param>
		/// </summary>

		void Write(string msg);

		/// <summary>
		/// Each level has an overload that carries an exception.
		/// </summary>
		void Write(Exception e, string msg);

		void Error(string msg);

		void Error(Exception e, string msg);

		void Warning(string msg);

		void Warning(Exception e, string msg);

		void Debug(string msg);

		void Debug(Exception e, string msg);
	}
}
