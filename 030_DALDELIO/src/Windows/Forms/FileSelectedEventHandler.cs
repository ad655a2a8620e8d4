namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Raised by FilenameTextBox when a file name is chosen or typed.
	/// </summary>
	public delegate void FileSelectedEventHandler(object sender, string filename);
}
