using System.Collections.Generic;
using MathNet.Numerics.Interpolation;

namespace Calculator
{
    /// <summary>
    /// A natural cubic spline through the points (x, y). Where an x repeats (as cumulative
    /// probabilities do once they reach 1) its first point is kept.
    /// </summary>
    public class simpleInterpolation
    {
        private readonly CubicSpline _spline;

        public simpleInterpolation(double[] x, double[] y)
        {
            var points = new SortedDictionary<double, double>();
            for (int i = 0; i < x.Length && i < y.Length; i++)
            {
                if (!points.ContainsKey(x[i]))
                    points.Add(x[i], y[i]);
            }
            _spline = CubicSpline.InterpolateNaturalSorted(new List<double>(points.Keys).ToArray(), new List<double>(points.Values).ToArray());
        }

        public double splineinterpolation(double t)
        {
            return _spline.Interpolate(t);
        }

        /// <summary>The spline's value s, first derivative ds and second derivative d2s at t.</summary>
        public void splinedifferentiation(double t, ref double s, ref double ds, ref double d2s)
        {
            s = _spline.Interpolate(t);
            ds = _spline.Differentiate(t);
            d2s = _spline.Differentiate2(t);
        }
    }
}
