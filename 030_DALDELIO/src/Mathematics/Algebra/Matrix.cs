/*
 * Math: Matrix
 * v 1.1.1704.0
 * 
 * --- --- --- --- --- --- --- --- --- ---
 * 
 * Changes 1.1.1704.0
 *  + added: Matrix.M, Matrix.N
 *  * changed: complex matrix product
 *  
 * --- --- --- --- --- --- --- --- --- ---
 * 
 * Changes 1.1.1704.00001:
 *  + impr: inverse matrix algorithm (using ortogonality of the matrix).
 *  
 *  
 * --- --- --- --- --- --- --- --- --- ---
 * 
 * Changes 1.0.1603.0:
 *  + Added Operations 
 *      +, - unary and binary
 *      *
 *      / matrix by a scalar
 *  
 *  + Added description of structure and origin of the matrix
 * 
 * */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALDELIO.Mathematics.Algebra
{
    /// <summary>
    /// Represents a mathematical matrix.
    /// </summary>
    public class Matrix : IEquatable<Matrix>
    {
        /**************************************************
         *                                                *
         *                    Data                        *
         *                                                *
         **************************************************/
        /// <summary>
        /// The data of the matrix.
        /// </summary>
        protected double[,] m_data;

        /// <summary>
        /// Builds a 1 x Length row matrix and copies the array into row 0, so the result does not
        /// share storage with the array. For example, {1, 2, 3} becomes a 1x3 matrix; an empty
        /// array gives a 1x0 matrix.
        /// </summary>
        public static Matrix FromRow(double[] data)
        {
            Matrix result = new Matrix(1, data.Length);

            for (int col = 0; col < data.Length; ++col)
            {
                result[0, col] = data[col];
            }

            return result;
        }

        /// <summary>
        /// Delegates to the double[] constructor, which lays the values out as a Length x 1 column,
        /// the opposite orientation to FromRow.
        /// </summary>
        public static Matrix FromCol(double[] data)
        {
            return new Matrix(data);
        }

        /// <summary>
        /// The conversion goes through the double[,] constructor, which keeps the array reference
        /// instead of copying it, so later writes to the array show up in the matrix and the
        /// reverse.
        /// </summary>
        public static implicit operator Matrix(double[,] data)
        {
            return new Matrix(data);
        }

        /**************************************************
         *                                                *
         *                   Operations                   *
         *                                                *
         **************************************************/
        public static bool operator ==(Matrix x, Matrix y)
        {
            // Two null operands compare equal and one null compares unequal; otherwise equality is
            // decided by Equals, which uses an element tolerance rather than exact comparison.
            if (x is null)
                return y is null;
            return x.Equals(y);
        }

        public static bool operator !=(Matrix x, Matrix y)
        {
            if (x is null)
                return !(y is null);
            return !x.Equals(y);
        }

        /// <summary>
        /// Negation is Transform(-1, 0), which maps every element x to -x in a new matrix and
        /// leaves the operand unchanged.
        /// </summary>
        public static Matrix operator -(Matrix x)
        {
            return x.Transform(-1, 0);
        }

        /// <summary>
        /// The sizes are not compared: the result takes x's shape and y is read at the same
        /// indices, so y must have at least as many rows and columns as x.
        /// </summary>
        public static Matrix operator +(Matrix x, Matrix y)
        {
            Matrix result = new Matrix(x.M, x.N);

            for (int row = 0; row < x.M; row++)
            {
                for (int col = 0; col < x.N; col++)
                {
                    result.m_data[row, col] = x.m_data[row, col] + y.m_data[row, col];
                }
            }

            return result;
        }

        /// <summary>
        /// The scalar is added to every element, not only to the diagonal. For example, [[1, 2]] +
        /// 3 gives [[4, 5]]; the reversed operand order below gives the same result.
        /// </summary>
        public static Matrix operator +(Matrix x, double b)
        {
            return x.Transform(1, b);
        }

        public static Matrix operator +(double b, Matrix x)
        {
            return x.Transform(1, b);
        }

        /// <summary>
        /// As with addition, the result takes x's shape and y is indexed with x's bounds.
        /// </summary>
        public static Matrix operator -(Matrix x, Matrix y)
        {
            Matrix result = new Matrix(x.M, x.N);

            for (int row = 0; row < x.M; row++)
            {
                for (int col = 0; col < x.N; col++)
                {
                    result.m_data[row, col] = x.m_data[row, col] - y.m_data[row, col];
                }
            }

            return result;
        }

        /// <summary>
        /// Transform(-1, b) gives b - x for each element, so 10 - [[1, 4]] gives [[9, 6]].
        /// </summary>
        public static Matrix operator -(double b, Matrix x)
        {
            return x.Transform(-1, b);
        }

        /// <summary>
        /// Transform(1, -b) subtracts the scalar from every element: [[1, 4]] - 1 gives [[0, 3]].
        /// </summary>
        public static Matrix operator -(Matrix x, double b)
        {
            return x.Transform(1, -b);
        }

        /// <summary>
        /// Standard row-by-column product. Only the inner sizes must agree; a 2x3 times a 3x4 gives
        /// a 2x4 result, and each entry sums three products.
        /// </summary>
        public static Matrix operator *(Matrix x, Matrix y)
        {
            if (x.N != y.M)
            {
                throw new AlgebricException("The number of columns of the first matrix must be equal to the number of rows of the second matrix.");
            }

            Matrix result = new Matrix(x.M, y.N);

            // Columns of the result are filled in the outer loop. Each entry depends only on a row
            // of x and a column of y, so the loop order does not change the values.
            for (int j = 0; j < y.N; j++)
            {
                for (int i = 0; i < x.M; i++)
                {
                    double f = 0;

                    for (int k = 0; k < x.N; k++)
                    {
                        f += x.m_data[i, k] * y.m_data[k, j];
                    }

                    result.m_data[i, j] = f;
                }
            }

            return result;
        }

        public static Matrix operator *(double a, Matrix x)
        {
            return x.Transform(a, 0);
        }

        public static Matrix operator *(Matrix x, double a)
        {
            return x.Transform(a, 0);
        }

        /// <summary>
        /// Division multiplies by the reciprocal. With a = 0 the reciprocal is infinity, so nonzero
        /// elements become infinite and zero elements become NaN, because 0 times infinity is NaN.
        /// </summary>
        public static Matrix operator /(Matrix x, double a)
        {
            return x.Transform(1 / a, 0);
        }

        /// <summary>
        /// Returns the scalar product of two vectors of the same shape.
        /// </summary>
        public static double ScalarProduct(Matrix a, Matrix b)
        {
            // The shapes must match exactly, so a row vector cannot be paired with a column vector
            // of the same length.
            if (a.M != b.M || a.N != b.N)
            {
                throw new AlgebricException("Scalar product is available only for compatible vectors.");
            }

            // At least one dimension must be 1. A 1x1 pair passes and gives the product of the two
            // single elements.
            if (a.M != 1 && a.N != 1)
            {
                throw new AlgebricException("Scalar product is available only for vectors.");
            }

            // The result is the sum of element-wise products; for [1, 2, 3] and [4, 5, 6] it is 4
            // + 10 + 18 = 32.
            double result = 0;

            for (int row = 0; row < a.M; row++)
            {
                for (int col = 0; col < a.N; col++)
                {
                    result += a[row, col] * b[row, col];
                }
            }

            return result;
        }

        /**************************************************
         *                                                *
         *                     Norms                      *
         *                                                *
         **************************************************/
        public int M => Rows;

        /// <summary>
        /// The count is taken from the array bounds of dimension 0. Cols does the same for
        /// dimension 1, so a 0 x n array gives 0 rows.
        /// </summary>
        public int Rows => m_data.GetUpperBound(0) - m_data.GetLowerBound(0) + 1;

        public int N => Cols;
        public int Cols => m_data.GetUpperBound(1) - m_data.GetLowerBound(1) + 1;


        /// <summary>
        /// A single index addresses the diagonal element (i, i), not the i-th element of a vector.
        /// </summary>
        public double this[int i] { get { return this[i, i]; } set { this[i, i] = value; } }
        public double this[int i, int j] { get { return m_data[i, j]; } set { m_data[i, j] = value; } }

        /// <summary>
        /// Returns the backing array itself, not a copy. The Promote methods of the derived classes
        /// wrap this same array, so the promoted matrix and the source share their elements.
        /// </summary>
        public double[,] Data { get { return m_data; } }

        /// <summary>
        /// Maximum absolute column sum. For [[1, -2], [3, 4]] the column sums are 4 and 6, so the
        /// result is 6; a matrix with no columns gives 0.
        /// </summary>
        public double Norm1
        {
            get
            {
                double m = 0;

                for (int col = 0; col < N; col++)
                {
                    double v = 0;

                    for (int row = 0; row < M; row++)
                    {
                        v += Math.Abs(this[row, col]);
                    }

                    if (v > m)
                    {
                        m = v;
                    }
                }

                return m;
            }
        }

        /// <summary>
        /// Returns the matrix 2-norm, largest singular value;
        /// </summary>
        public double Norm2 { get { SingularValuesMatrixFactorization svd = new SingularValuesMatrixFactorization(this); return svd.S[0]; } }

        /// <summary>
        /// Maximum absolute row sum. For [[1, -2], [3, 4]] the row sums are 3 and 7, so the result
        /// is 7.
        /// </summary>
        public double NormInfinite
        {
            get
            {
                double m = 0;

                for (int row = 0; row < M; row++)
                {
                    double v = 0;

                    for (int col = 0; col < N; col++)
                    {
                        v += Math.Abs(this[row, col]);
                    }

                    if (v > m)
                    {
                        m = v;
                    }
                }

                return m;
            }
        }

        /// <summary>
        /// Square root of the sum of squared elements; for [[1, -2], [3, 4]] that is sqrt(1 + 4 + 9
        /// + 16) = sqrt(30), about 5.477.
        /// </summary>
        public double FrobeniusNorm
        {
            get
            {
                double v = 0;

                for (int row = 0; row < M; row++)
                {
                    for (int col = 0; col < N; col++)
                    {
                        v += this[row, col] * this[row, col];
                    }
                }

                return Math.Sqrt(v);
            }
        }

        /// <summary>
        /// This is an alias of the Frobenius norm, not of Norm2; for matrices that are not vectors
        /// the two values generally differ.
        /// </summary>
        public double EuclidianNorm { get { return FrobeniusNorm; } }

        /**************************************************
         *                                                *
         *            Matrix Features/Structure           *
         *                                                *
         **************************************************/
        public bool IsLowerTrapeze
        {
            // Every element strictly above the diagonal must be exactly 0.0, with no tolerance.
            // Because j is bounded by N, non-square shapes work too.
            get
            {
                for (int i = 0; i < M; ++i)
                {
                    for (int j = i + 1; j < N; ++j)
                    {
                        if (this[i, j] != 0.0)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        public bool IsUpperTrapeze
        {
            // Every element strictly below the diagonal must be exactly 0.0. Min(i, N) keeps the
            // scan inside the columns of tall matrices: in a 4x2 matrix, row 3 checks only columns
            // 0 and 1.
            get
            {
                for (int i = 0; i < M; ++i)
                {
                    for (int j = 0, len = Math.Min(i, N); j < len; ++j)
                    {
                        if (this[i, j] != 0.0)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        public virtual double Determinant
        {
            get
            {
                // Non-square matrices are rejected before promotion, because the SquareMatrix
                // constructor would throw a different exception type.
                if (!SquareMatrix.IsValid(this))
                {
                    throw new SquareMatrixException("The determinant is valid only for square matrices.");
                }
                // Promote wraps the same array, and SquareMatrix overrides Determinant with an
                // LU-based version, so this call does not come back here.
                SquareMatrix m = SquareMatrix.Promote(this);
                return m.Determinant;
            }
        }


        public virtual double Trace
        {
            get
            {
                // Uses the same guard and promotion as Determinant; the trace itself is the
                // diagonal sum computed by SquareMatrix.
                if (!SquareMatrix.IsValid(this))
                {
                    throw new SquareMatrixException("The determinant is valid only for square matrices.");
                }
                SquareMatrix m = SquareMatrix.Promote(this);
                return m.Trace;
            }
        }


        public virtual bool IsSingular
        {
            get
            {
                if (!SquareMatrix.IsValid(this))
                {
                    throw new SquareMatrixException("Singularity check is valid only for square matrices.");
                }

                // The determinant is compared exactly with zero. A matrix whose determinant comes
                // out as a tiny nonzero value from rounding is reported as non-singular.
                return Determinant == 0.0;
            }
        }


        public virtual bool IsFullRank
        {
            get
            {
                // The rank test is done by a QR factorization, so it applies to any shape, not
                // only square matrices.
                QRMatrixFactorization qr = new QRMatrixFactorization(this);
                return qr.IsFullRank;
            }
        }


        public virtual bool IsOrthogonal
        {
            get
            {
                // Compares t * this with the identity of order N; equality goes through Equals and
                // so uses the MathLib.AreEqual tolerance.
                Matrix I = SquareMatrix.I(N);
                // t * this is N x N for any M x N matrix. A tall matrix with orthonormal columns
                // therefore also passes; Inverse relies on this.
                Matrix t = Transpose();

                return t * this == I;
            }
        }

        /**************************************************
         *                                                *
         *                  Constructors                  *
         *                                                *
         **************************************************/
        public Matrix(int rows, int cols)
        {
            // The new array is zero-filled, so every element starts at 0.0.
            m_data = new double[rows, cols];
        }

        /// <summary>
        /// Keeps the caller's array without copying; the implicit conversions and the Promote
        /// methods all go through here and share storage.
        /// </summary>
        public Matrix(double[,] data) { m_data = data; }

        /// <summary>
        /// Copies the source's elements through CloneData, so the new matrix is independent of the
        /// source.
        /// </summary>
        public Matrix(Matrix matrix) { m_data = matrix.CloneData(); }

        /// <summary>
        /// COLUMN matrix (by default).
        /// </summary>
        /// <param name="data"></param>
        [CLSCompliant(false)]
        public Matrix(double[] data)
        {
            // Builds a Length x 1 column; for example, {5, 6} becomes [[5], [6]].
            m_data = new double[data.Length, 1];

            for (int i = 0; i < data.Length; ++i)
            {
                m_data[i, 0] = data[i];
            }
        }

        #region enumeration
        public System.Collections.Generic.IEnumerable<double> Items
        {
            // Lazily yields the elements in row-major order, so [[1, 2], [3, 4]] gives 1, 2, 3, 4.
            // Data is read at each step, so writes made during enumeration are visible.
            get
            {
                for (Int32 i = 0; i < Rows; ++i)
                {
                    for (Int32 j = 0; j < Cols; ++j)
                    {
                        yield return Data[i, j];
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns matrix transpose this^T.
        /// </summary>
        /// <returns></returns>
        public Matrix Transpose()
        {
            // Builds a new N x M matrix; element (row, col) moves to (col, row).
            Matrix result = new Matrix(N, M);

            for (int row = 0; row < M; row++)
            {
                for (int col = 0; col < N; col++)
                {
                    result.m_data[col, row] = m_data[row, col];
                }
            }

            return result;
        }

        public virtual Matrix Solve(double[] b)
        {
            // The array is wrapped as a column vector, so it is treated as a single right-hand
            // side.
            return Solve(Matrix.FromCol(b));
        }

        public virtual Matrix Solve(Matrix b)
        {
            // Square systems are solved by LU factorization; every other shape falls through to QR
            // factorization.
            if (SquareMatrix.IsValid(this))
            {
                LUMatrixFactorization lu = new LUMatrixFactorization(this);

                return lu.Solve(b);
            }

            QRMatrixFactorization qr = new QRMatrixFactorization(this);

            return qr.Solve(b);
        }

        public virtual Matrix SolveT(Matrix b)
        {
            // Solves with this matrix's transpose, built as a new matrix on each call.
            return Transpose().Solve(b);
        }

        public virtual Matrix Inverse()
        {
            // Square matrices are promoted and inverted by LU against the identity.
            if (M == N)
                return SquareMatrix.Promote(this).Inverse();

            // For a tall matrix with orthonormal columns, the transpose satisfies t * this = I, so
            // it is returned without solving anything.
            if (IsOrthogonal)
            {
                return this.Transpose();
            }

            return Solve(new DMatrix(M, 1));
        }

        /// <summary>
        /// Applies a * x + b to each element into a new matrix; a = 2 and b = 1 turn [[1, 3]] into
        /// [[3, 7]]. The operators for negation, scalar shifts, scaling and division all go through
        /// here.
        /// </summary>
        public Matrix Transform(double a, double b)
        {
            Matrix result = new Matrix(M, N);

            for (int row = 0; row < M; row++)
            {
                for (int col = 0; col < N; col++)
                {
                    result.m_data[row, col] = a * m_data[row, col] + b;
                }
            }

            return result;
        }

        /// <summary>
        /// Calculates the cofactor of element with index
        /// <param name="row"> Row index</param>
        /// <param name="column"> Column index</param>
        /// </summary>
        public double Cofactor(int row, int column)
        {
            // The minor is the determinant of the matrix with the given row and column removed.
            // That determinant needs a square result, so a non-square matrix throws
            // SquareMatrixException here.
            Matrix m = Comatrix(row, column);
            double d = m.Determinant;


            Int32 t = row + column;

            // The cofactor sign is (-1)^(row + column): for element (0, 1) the sum is 1, which is
            // odd, so the minor is negated.
            if (MathLib.IsOdd(t))
            {
                d = -d;
            }
            return d;
        }

        /// <summary>
        /// Returns a row vector of the matrix M with rank (1, ncol)
        /// </summary>
        /// <param name="i"> The index of the row.</param>
        /// <returns></returns>
        public Matrix Row(int i)
        {
            // Inclusive bounds give a 1 x N row. When N is 1 both spans are 0, so the row comes
            // back as a 1x1 SquareMatrix.
            return Submatrix(i, 0, i, N - 1);
        }

        /// <summary>
        /// Returns a column vector of the matrix M with rank (nrow, 1)
        /// </summary>
        /// <param name="j"> The index of the col.</param>
        public Matrix Column(int j)
        {
            // Inclusive bounds give an M x 1 column; a 1-row matrix yields a 1x1 SquareMatrix.
            return Submatrix(0, j, M - 1, j);
        }

        public virtual Matrix Submatrix(int[] rows, int j0, int j1)
        {
            // The result is a SquareMatrix when the number of picked rows equals the number of
            // columns j0..j1, and a plain Matrix otherwise. Rows may be listed in any order or
            // repeated: rows {2, 0} with columns 1..3 give a 2x3 Matrix.
            Matrix mat = rows.Length != j1 - j0 + 1 ? new Matrix(rows.Length, j1 - j0 + 1) : new SquareMatrix(rows.Length);

            for (int i = 0; i < rows.Length; i++)
            {
                for (int j = j0; j <= j1; j++)
                {
                    mat.m_data[i, j - j0] = m_data[rows[i], j];
                }
            }

            return mat;
        }

        public virtual Matrix Submatrix(int i0, int j0, int i1, int j1)
        {
            // All bounds are inclusive, so a range of i1 - i0 + 1 rows is copied; equal spans give
            // a SquareMatrix. For example, (1, 1, 2, 2) yields a 2x2 SquareMatrix.
            Matrix mat = i1 - i0 != j1 - j0 ? new Matrix(i1 - i0 + 1, j1 - j0 + 1) : new SquareMatrix(i1 - i0 + 1);

            for (int i = i0; i <= i1; i++)
            {
                for (int j = j0; j <= j1; j++)
                {
                    mat.m_data[i - i0, j - j0] = m_data[i, j];
                }
            }

            return mat;
        }

        /// <summary>
        /// Exchanges two elements in place, changing this matrix rather than returning a new one.
        /// </summary>
        public void Swap(int i0, int j0, int i1, int j1)
        {
            double v = m_data[i0, j0];

            m_data[i0, j0] = m_data[i1, j1];
            m_data[i1, j1] = v;
        }
        


        /// <summary>
        /// Remove row by the index.
        /// </summary>
        /// <param name="row"> The index of the row to remove.</param>
        /// <returns></returns>
        public Matrix RemoveRow(int row)
        {
            // _i advances only for kept rows, which closes the gap left by the removed row. If row
            // is outside 0..M-1, no row is skipped and writing the last one to the M-1 row result
            // throws IndexOutOfRangeException.
            Matrix m = new Matrix(M - 1, N);

            for (int i = 0, _i = 0; i < M; i++)
            {
                if (i != row)
                {
                    for (int j = 0; j < N; j++)
                    {
                        m[_i, j] = this[i, j];
                    }

                    _i++;
                }

            }

            return m;
        }


        /// <summary>
        /// Remove column by the index.
        /// </summary>
        /// <param name="col"> The index of the column to remove.</param>
        /// <returns></returns>
        public Matrix RemoveCol(int col)
        {
            // _j advances only for kept columns. It is reset for every row so that each row is
            // packed from column 0.
            Matrix m = new Matrix(M, N - 1);

            for (int i = 0; i < M; i++)
            {
                for (int j = 0, _j = 0; j < N; j++)
                {
                    if (j != col)
                    {
                        m[i, _j] = this[i, j];
                        _j++;
                    }
                }
            }

            return m;
        }

        /// <summary>
        /// Returns a comatrix of matrix - x trimmming the specified row and column.
        /// </summary>
        /// <param name="row"> The index the row to skip.</param>
        /// <param name="col"> The index the column to skip.</param>
        public Matrix Comatrix(Int32 row, Int32 col)
        {
            // Drops one row and one column into a new (M-1) x (N-1) matrix. For a 3x3 with (0, 1)
            // removed, rows 1 and 2 and columns 0 and 2 remain.
            Matrix m = new Matrix(M - 1, N - 1);

            for (int i = 0, _i = 0; i < M; i++)
            {
                if (i != row)
                {
                    // _j restarts at 0 for each kept row, while _i counts kept rows across the
                    // whole outer loop.
                    for (int j = 0, _j = 0; j < N; j++)
                    {
                        if (j != col)
                        {
                            m[_i, _j] = this[i, j];
                            _j++;
                        }
                    }

                    _i++;
                }

            }

            return m;
        }






        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // An object that is not a Matrix becomes null here, and the typed Equals then returns
            // false for it.
            Matrix mat = obj as Matrix;

            return Equals(mat);
        }

        public bool Equals(Matrix c)
        {
            if (c is null)
            {
                // base.Equals is object's reference equality, so comparing with null gives false
                // for any existing instance.
                return base.Equals(c);
            }
            // The run-time types are not compared, so a SquareMatrix and a Matrix with the same
            // size and values are equal.
            if (c.M != M || c.N != N)
            {
                return false;
            }

            for (int i = 0; i < M; i++)
            {
                for (int j = 0; j < N; j++)
                {
                    // Elements are compared with the MathLib.AreEqual tolerance, not exactly. The
                    // exact checks such as IsSingular and IsLowerTrapeze do not use this
                    // tolerance.
                    if (!MathLib.AreEqual(m_data[i, j], c.m_data[i, j]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool IsZero()
        {
            // Each element is tested with MathLib.IsZero; a matrix without elements counts as
            // zero.
            for(int i=0;i<Rows;i++)
            {
                for(int j=0;j<Cols;j++)
                {
                    if(!MathLib.IsZero(this[i,j]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For example, a 3x2 matrix hashes to 3 * 31 + 2 = 95, so all 3x2 matrices share one hash
        /// value.
        /// </summary>
        public override int GetHashCode()
        {
            // Equals allows a tolerance on the elements, so only the size can be hashed.
            return M * 31 + N;
        }

        
        

        public Matrix Clone()
        {
            // The copy is always a plain Matrix, even when this is a SquareMatrix or another
            // derived type, and it shares no storage with this matrix.
            Matrix m = new Matrix(M, N);

            for (int row = 0; row < M; row++)
            {
                for (int col = 0; col < N; col++)
                {
                    m.m_data[row, col] = m_data[row, col];
                }
            }

            return m;
        }

        public override string ToString()
        {
            // Invariant culture keeps '.' as the decimal separator. Every element is followed by a
            // space and rows are separated by new lines, so [[1, 2.5], [3, 4]] prints as "1 2.5 "
            // and "3 4 " on two lines, with no final line break.
            using (System.IO.StringWriter sw = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                for (int i = 0; i < M; i++)
                {
                    if (i > 0)
                        sw.WriteLine();
                    for (int j = 0; j < N; j++)
                        sw.Write("{0} ", this[i, j]);
                }
                return sw.ToString();
            }
        }

        protected double[,] CloneData()
        {
            // Used by the copy constructor; the new array has the same M x N size and zero-based
            // bounds.
            double[,] data = new double[M, N];

            for (int row = 0; row < M; row++)
            {
                for (int col = 0; col < N; col++)
                {
                    data[row, col] = m_data[row, col];
                }
            }

            return data;
        }
    }
}
