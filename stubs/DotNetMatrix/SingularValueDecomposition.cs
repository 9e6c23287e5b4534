/*
 * Stand-in for the DotNetMatrix library's singular value decomposition (no package registry serves
 * that library). The decomposition itself is MathNet.Numerics'; the varimax rotation of V is
 * written here from its callers in Calculator.VarianceAnalysis.
 */
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace DotNetMatrix
{
    public class SingularValueDecomposition
    {
        private readonly double[] _s;
        private readonly Matrix<double> _v;

        public SingularValueDecomposition(GeneralMatrix arg)
        {
            var svd = arg.ToMathNet().Svd(true);
            _s = svd.S.ToArray();
            _v = svd.VT.Transpose();
        }

        public double[] SingularValues { get { return _s; } }

        public GeneralMatrix GetV()
        {
            return GeneralMatrix.FromMathNet(_v);
        }

        /// <summary>V's columns of the singular values above one (at least one), varimax-rotated.</summary>
        public GeneralMatrix GetVarimaxV()
        {
            return GetVarimaxV(Math.Max(1, _s.Count(s => s > 1.0)));
        }

        /// <summary>V's first <paramref name="factors"/> columns, varimax-rotated.</summary>
        public GeneralMatrix GetVarimaxV(int factors)
        {
            factors = Math.Max(1, Math.Min(factors, _v.ColumnCount));
            double[][] l = _v.SubMatrix(0, _v.RowCount, 0, factors).ToRowArrays();
            int p = l.Length;
            for (int sweep = 0; sweep < 100; sweep++)
            {
                double largest = 0;
                for (int j = 0; j < factors - 1; j++)
                    for (int k = j + 1; k < factors; k++)
                    {
                        double a = 0, b = 0, c = 0, d = 0;
                        for (int i = 0; i < p; i++)
                        {
                            double u = l[i][j] * l[i][j] - l[i][k] * l[i][k];
                            double v = 2 * l[i][j] * l[i][k];
                            a += u; b += v; c += u * u - v * v; d += 2 * u * v;
                        }
                        double phi = 0.25 * Math.Atan2(d - 2 * a * b / p, c - (a * a - b * b) / p);
                        largest = Math.Max(largest, Math.Abs(phi));
                        double cos = Math.Cos(phi), sin = Math.Sin(phi);
                        for (int i = 0; i < p; i++)
                        {
                            double x = l[i][j], y = l[i][k];
                            l[i][j] = x * cos + y * sin;
                            l[i][k] = -x * sin + y * cos;
                        }
                    }
                if (largest < 1e-8) break;
            }
            return new GeneralMatrix(l);
        }
    }
}
