namespace DALDELIO.Tools.Codes {
	/// <summary>
	/// Types of check digits
	/// </summary>
	public enum CheckDigitType {
		/// <summary>
		/// Unknown is zero, so an unset value reads as Unknown rather than None.
		/// </summary>
		Unknown = 0,
		None = 1,
		Modulus = 2,
		EAN13 = 100,
		EAN8 = 101,
		UPCA = 102,
		UPCE = 103,
		ISBN = 110,
		Zero = 999,
		CreditCard = 1000,
	}
}
