/*
 * Delegate types for double-valued functions of one to four doubles, or a params array.
 */
namespace DALDELIO.Mathematics {
	public delegate double RealFunction(double x);
	/// <summary>
	/// Same one-argument shape as RealFunction.
	/// </summary>
	public delegate double RealFunction2D(double x);
	public delegate double RealFunction3D(double x, double y);
	public delegate double RealFunction4D(double x, double y, double z);
	public delegate double RealFunction5D(double x, double y, double z, double t);
	public delegate double RealFunctionND(params double[] args);
}
