using System;

namespace PelreNo.Maths
{
    /// <summary>
    /// The three-parameter logistic model that the pages share, with the 1.7 scaling constant that
    /// Calculator.Psychometrics uses.
    /// </summary>
    public static class Irt
    {
        /// <summary>The probability of a correct response at ability theta.</summary>
        public static double Probability(double a, double b, double c, double theta)
        {
            return c + (1.0 - c) / (1 + Math.Exp(-1.7 * a * (theta - b)));
        }

        /// <summary>The item's information at theta, as Psychometrics.CalculateInformation writes it.</summary>
        public static double Information(double a, double b, double c, double theta)
        {
            double pr = Probability(a, b, c, theta);
            return Math.Pow(-1.7, 2) * Math.Pow(a, 2) * ((1.0 - pr) / pr) * Math.Pow(pr - c, 2) / Math.Pow(1.0 - c, 2);
        }
    }
}
