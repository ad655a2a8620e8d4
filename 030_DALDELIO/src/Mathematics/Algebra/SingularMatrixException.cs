#region Using Statements


#endregion

namespace DALDELIO.Mathematics.Algebra
{
	/// <summary>
	/// Represents an error that can be raised when manipulating singular matrices.
	/// </summary>
	public class SingularMatrixException : AlgebricException
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SingularMatrixException"/> class.
        /// </summary>
		public SingularMatrixException()
			: this("Matrix is singular.")
		{ }

        /// <summary>
        /// Initializes a new instance of the <see cref="SingularMatrixException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SingularMatrixException(string message)
            : base(message)
        { }
	}
}
