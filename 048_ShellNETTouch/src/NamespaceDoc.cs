namespace Shell.NET.Touch
{
	/// <summary>
	/// Documentation holder for the namespace.
	/// </summary>
	class NamespaceDoc
	{
		/// <summary>
		/// Does nothing; the class holds no state or behaviour.
		/// </summary>
		public NamespaceDoc()
		{
		}
	}
}
