namespace DALDELIO.Mathematics.Algebra
{
	/// <summary>
	/// Raised when an operation valid only for square matrices meets another shape.
	/// </summary>
	public class SquareMatrixException : AlgebricException
	{
		public SquareMatrixException(string message)
			: base(message)
		{ }
	}
}
