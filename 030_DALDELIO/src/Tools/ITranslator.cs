namespace DALDELIO.Tools {
	/// <summary>
	/// ITranslator interface defines a translator
	/// </summary>
	public interface ITranslator {
		string Translate(string text);
		/// <summary>
		/// The format overload takes arguments to be filled in.
		/// </summary>
		string Translate(string format, params object[] args);
	}
}
