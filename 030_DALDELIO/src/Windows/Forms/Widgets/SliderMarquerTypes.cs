namespace DALDELIO.Windows.Forms.Widgets
{
	/// <summary>
	/// Shape of the marquer a Slider draws at its value.
	/// </summary>
	public enum SliderMarquerTypes
	{
		Circle,
		Triangle,
		Square
	}
}
