using System;
using System.Collections;

namespace DALDELIO.Tools.Codes {
	/// <summary>
	/// Defines a check digit algorithm
	/// </summary>
	public interface CheckDigit {
		CheckDigitType Type { get; }
		string Name { get; }

		/// <summary>
		/// Compute returns the check digit for the data.
		/// </summary>
		int Compute(string data);
		/// <summary>
		/// Returns the data with its check digit attached.
		/// </summary>
		string GetCheckDigited(string data);
		bool IsValid(string data);
		IDictionary Properties(string data);
	}
}
