/*
 * Stand-in for the DotNetMatrix library (a matrix library that no package registry serves).
 * Only the members that Calculator calls, written from its callers; inverse and determinant are
 * handed to MathNet.Numerics.
 */
using System;
using System.Data;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace DotNetMatrix
{
    public class GeneralMatrix : IDisposable
    {
        private double[][] _a;

        public GeneralMatrix(double[][] a)
        {
            _a = a;
        }

        /// <summary>Column-packed values: m rows, vals.Length / m columns.</summary>
        public GeneralMatrix(double[] vals, int m)
        {
            int n = m != 0 ? vals.Length / m : 0;
            _a = new double[m][];
            for (int i = 0; i < m; i++)
            {
                _a[i] = new double[n];
                for (int j = 0; j < n; j++)
                    _a[i][j] = vals[i + j * m];
            }
        }

        public GeneralMatrix(int m, int n, double s)
        {
            _a = Enumerable.Range(0, m).Select(i => Enumerable.Repeat(s, n).ToArray()).ToArray();
        }

        public GeneralMatrix(DataTable table)
        {
            _a = table.Rows.Cast<DataRow>()
                .Select(row => row.ItemArray.Select(v => v == null || v == DBNull.Value ? double.NaN : Convert.ToDouble(v)).ToArray())
                .ToArray();
        }

        public double[][] Array { get { return _a; } }

        public double[][] ArrayCopy { get { return _a.Select(r => (double[])r.Clone()).ToArray(); } }

        public int RowDimension { get { return _a.Length; } }

        private int Columns { get { return _a.Length == 0 ? 0 : _a[0].Length; } }

        private GeneralMatrix Map(Func<double, double> f)
        {
            return new GeneralMatrix(_a.Select(r => r.Select(f).ToArray()).ToArray());
        }

        public GeneralMatrix Transpose()
        {
            return new GeneralMatrix(Enumerable.Range(0, Columns).Select(j => _a.Select(r => r[j]).ToArray()).ToArray());
        }

        public GeneralMatrix Multiply(GeneralMatrix b)
        {
            if (Columns != b.RowDimension)
                throw new ArgumentException("Matrix inner dimensions must agree.");
            var result = new double[RowDimension][];
            for (int i = 0; i < RowDimension; i++)
            {
                result[i] = new double[b.Columns];
                for (int j = 0; j < b.Columns; j++)
                {
                    double s = 0;
                    for (int k = 0; k < Columns; k++)
                        s += _a[i][k] * b._a[k][j];
                    result[i][j] = s;
                }
            }
            return new GeneralMatrix(result);
        }

        public GeneralMatrix Multiply(double s)
        {
            return Map(v => v * s);
        }

        public GeneralMatrix Subtract(GeneralMatrix b)
        {
            return new GeneralMatrix(_a.Select((r, i) => r.Select((v, j) => v - b._a[i][j]).ToArray()).ToArray());
        }

        /// <summary>Element by element; a single column multiplies each row by its value.</summary>
        public GeneralMatrix ArrayMultiply(GeneralMatrix b)
        {
            return new GeneralMatrix(_a.Select((r, i) => r.Select((v, j) => v * b._a[i][b.Columns == 1 ? 0 : j]).ToArray()).ToArray());
        }

        public GeneralMatrix Exp()
        {
            return Map(Math.Exp);
        }

        public GeneralMatrix Power(double p)
        {
            return Map(v => Math.Pow(v, p));
        }

        public double[] Diagonal()
        {
            return Enumerable.Range(0, Math.Min(RowDimension, Columns)).Select(i => _a[i][i]).ToArray();
        }

        public GeneralMatrix AddColumn(GeneralMatrix b)
        {
            return new GeneralMatrix(_a.Select((r, i) => r.Concat(b._a[i]).ToArray()).ToArray());
        }

        internal Matrix<double> ToMathNet()
        {
            return Matrix<double>.Build.DenseOfRowArrays(_a);
        }

        internal static GeneralMatrix FromMathNet(Matrix<double> m)
        {
            return new GeneralMatrix(m.ToRowArrays());
        }

        public GeneralMatrix Inverse()
        {
            return FromMathNet(ToMathNet().Inverse());
        }

        public double Determinant()
        {
            return ToMathNet().Determinant();
        }

        /// <summary>Pearson correlations of this matrix's columns (rows of the result) with b's columns.</summary>
        public GeneralMatrix Correlate(GeneralMatrix b)
        {
            var result = new double[Columns][];
            for (int i = 0; i < Columns; i++)
            {
                double[] x = _a.Select(r => r[i]).ToArray();
                result[i] = new double[b.Columns];
                for (int j = 0; j < b.Columns; j++)
                    result[i][j] = MathNet.Numerics.Statistics.Correlation.Pearson(x, b._a.Select(r => r[j]));
            }
            return new GeneralMatrix(result);
        }

        public DataTable GetDataTable()
        {
            var table = new DataTable();
            for (int j = 0; j < Columns; j++)
                table.Columns.Add("Column" + (j + 1), typeof(double));
            foreach (double[] row in _a)
                table.Rows.Add(row.Cast<object>().ToArray());
            return table;
        }

        /// <summary>
        /// Standardizes in place to weighted mean 0 and standard deviation 1, leaving the missing value
        /// as it is: each column when dimension is 2, each row otherwise.
        /// </summary>
        public void Standardize(double missing, GeneralMatrix weights, int dimension)
        {
            bool byColumn = dimension == 2;
            int lines = byColumn ? Columns : RowDimension;
            int length = byColumn ? RowDimension : Columns;
            for (int l = 0; l < lines; l++)
            {
                double sw = 0, sx = 0, sxx = 0;
                for (int k = 0; k < length; k++)
                {
                    double v = byColumn ? _a[k][l] : _a[l][k];
                    double w = weights._a[byColumn ? k : l][byColumn ? 0 : (weights.Columns == 1 ? 0 : k)];
                    if (v == missing || double.IsNaN(v)) continue;
                    sw += w; sx += w * v; sxx += w * v * v;
                }
                double mean = sx / sw;
                double sd = Math.Sqrt(sxx / sw - mean * mean);
                for (int k = 0; k < length; k++)
                {
                    int i = byColumn ? k : l, j = byColumn ? l : k;
                    if (_a[i][j] == missing || double.IsNaN(_a[i][j])) continue;
                    _a[i][j] = sd > 0 ? (_a[i][j] - mean) / sd : 0;
                }
            }
        }

        public void Dispose()
        {
            _a = null;
        }
    }
}
