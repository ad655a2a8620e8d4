namespace DALDELIO.Tools {
	/// <summary>
	/// An interface that allow instances to localize all forein strings
	/// </summary>
	public interface ILocalizable {
		/// <summary>
		/// Localize strings
		/// </summary>
		void Localize();
	}
}
