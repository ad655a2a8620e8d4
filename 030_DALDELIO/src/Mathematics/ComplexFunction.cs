/*
 * Delegate types for Complex-valued functions of one to four Complex arguments, or a params array.
 */
namespace DALDELIO.Mathematics {
	public delegate Complex ComplexFunction(Complex x);
	/// <summary>
	/// Each nD name takes n-1 arguments.
	/// </summary>
	public delegate Complex ComplexFunction2D(Complex x);
	public delegate Complex ComplexFunction3D(Complex x, Complex y);
	public delegate Complex ComplexFunction4D(Complex x, Complex y, Complex z);
	public delegate Complex ComplexFunction5D(Complex x, Complex y, Complex z, Complex t);
	public delegate Complex ComplexFunctionND(params Complex[] args);
}
