namespace DALDELIO.Tools.Printing {
	/// <summary>
	/// Specifies the position of the page number
	/// </summary>
	public enum PageNumberPositions {
		/// <summary>
		/// None is zero, so no page number is the default.
		/// </summary>
		None = 0,
		TopLeft = 1,
		TopCenter = 2,
		TopRight = 3,
		BottomLeft = 4,
		BottomCenter = 5,
		BottomRight = 6
	}
}
