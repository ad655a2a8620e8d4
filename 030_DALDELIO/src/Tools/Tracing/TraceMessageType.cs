namespace DALDELIO.Tools.Tracing {
	/// <summary>
	/// An enumeration that describes the types of messages
	/// </summary>
	public enum TraceMessageType {
		/// <summary>
		/// This level indicates a serious error
		/// </summary>
		Error,

		/// <summary>
		/// <p>This level indicates a potential error or impending problem.</p>
		/// <p>Priority is below Error</p>
		/// </summary>
		Warning,

		/// <summary>
		/// Level for trace messages.
		/// <p>This clasification is made on user programming.</p>
		/// <p>Priority is below Warning</p>
		/// </summary>
		Trace,

		/// <summary>
		/// Level for debug messages
		/// <p>This is a debug system level</p>
		/// <p>Priority is below Trace</p>
		/// </summary>
		Debug,

		/// <summary>
		/// Level for debug messages
		/// <p>Logged only if Diagnostic flag is set at application startup</p>
		/// <p>Priority is below Debug</p>
		/// </summary>
		Diagnostic,
	}
}
