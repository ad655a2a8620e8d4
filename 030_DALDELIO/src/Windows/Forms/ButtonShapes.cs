namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Shape of an EnhButton (and of the virtual keys); Rectangle paints as a plain button.
	/// </summary>
	public enum ButtonShapes
	{
		Standard,
		Rectangle,
		Ellipse
	}
}
