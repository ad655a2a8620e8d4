namespace DALDELIO.Tools {
	#region Definition of delegates
	/// <summary>
	/// Manage exceptions delegated
	/// </summary>
	public delegate void AnonymousCB();
	/// <summary>
	/// Callbacks taking one integer or one string argument.
	/// </summary>
	public delegate void AnonymousCBi(int i);
	public delegate void AnonymousCBs(string s);
	#endregion
}
