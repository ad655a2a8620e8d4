namespace DALDELIO.Tools {
	/// <summary>
	/// Marks a control that sets its own texts: the localizer does not look its text up by name.
	/// </summary>
	public interface IExplicitLocalizable {
	}
}
