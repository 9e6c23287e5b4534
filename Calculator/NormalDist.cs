using MathNet.Numerics.Distributions;

namespace Calculator
{
    /// <summary>
    /// The normal distribution with a given mean and standard deviation.
    /// </summary>
    public class NormalDist
    {
        private readonly Normal _normal;

        public NormalDist(double mean, double sd)
        {
            _normal = new Normal(mean, sd);
        }

        public double PDF(double x)
        {
            return _normal.Density(x);
        }

        /// <summary>The value below which the probability p lies.</summary>
        public double NormInv(double p)
        {
            return _normal.InverseCumulativeDistribution(p);
        }
    }
}
