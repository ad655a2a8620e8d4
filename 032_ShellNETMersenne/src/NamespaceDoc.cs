namespace Shell.NET.Mersenne
{
	/// <summary>
	/// The Mersenne project is a mathematical program used to represent the Mersenne Numbers.
	/// </summary>
	class NamespaceDoc
	{
		/// <summary>
		/// Reserved.
		/// </summary>
		public NamespaceDoc()
		{
		}
	}
}
