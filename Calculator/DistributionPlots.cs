/*
 * Provides a beta density fitted from moments, the gamma and log-gamma functions it uses, and a
 * multivariate normal density. BetaDist takes either mean, sigma, skewness and kurtosis, from
 * which paramest derives the shapes a_ and b_ and the bounds l_ and u_, or all four of those
 * values directly. getPDFvalue then evaluates a four-parameter beta density through BetaFunc,
 * which is built from three gamma calls. gamma treats large arguments through gammastirf and
 * reflection, and smaller ones by shifting them into a fixed interval for a rational
 * approximation. MultivariateNormalDist precomputes its normalizing factor from the covariance
 * determinant, and PDF evaluates the exponent of the quadratic form with the inverse covariance.
 */
using System;

namespace Calculator
{
    public class BetaDist
    {
        private double mean_, sigma_, skewness_, kurtosis_;
        private double l_, u_, a_, b_;

        /// <summary>
        /// The shapes and bounds are derived at once, so skewness and kurtosis must keep the
        /// square-root argument in paramest non-negative or a_ and b_ become NaN.
        /// </summary>
        public BetaDist(double mean, double sigma, double skewness, double kurtosis)
        {
            this.mean_ = mean;
            this.sigma_ = sigma;
            this.skewness_ = skewness;
            this.kurtosis_ = kurtosis;
            paramest();
        }

        /// <summary>
        /// Sets the bounds and shapes directly without calling paramest, so mean_ and sigma_ stay
        /// 0.
        /// </summary>
        public BetaDist(double lower, double upper, double a, double b,bool directAssign)
        {
            this.l_ = lower;
            this.u_ = upper;
            this.a_ = a;
            this.b_ = b;
        }

        private void paramest()
        {
            // v1 is the sum of the two shapes, since a_ + b_ = v1/2*(1+v2) + v1/2*(1-v2); e.g.
            // skewness 0 and kurtosis 1.8 give v1 = 6*(1.8-0-1)/(6-3.6) = 2.
            double v1 = 6 * (kurtosis_ - Math.Pow(skewness_, 2.0) - 1) / (6 + 3 * Math.Pow(skewness_, 2.0) - 2 * kurtosis_);
            double v2 = Math.Sqrt(1 - (24 * (v1 + 1)) / ((v1 + 2) * (v1 + 3) * kurtosis_ - 3 * (v1 - 6) * (v1 + 1)));

            // The sign of the skewness decides which shape receives the larger (1 + v2) half: b_
            // for non-negative skew, a_ otherwise.
            if (skewness_ >= 0)
            {
                b_ = v1 / 2 * (1 + v2);
                a_ = v1 / 2 * (1 - v2);
            }
            else
            {
                a_ = v1 / 2 * (1 + v2);
                b_ = v1 / 2 * (1 - v2);
            }

            // Both bounds divide by sqrt(a_*b_), so the product of the shapes must be positive for
            // finite bounds.
            l_ = mean_ - (a_ * Math.Sqrt(Math.Pow(sigma_, 2.0) * (a_ + b_ + 1))) / (Math.Sqrt(a_ * b_));
            u_ = mean_ + (b_ * Math.Sqrt(Math.Pow(sigma_, 2.0) * (a_ + b_ + 1))) / (Math.Sqrt(a_ * b_));
        }

        public double getPDFvalue(double p)
        {
            double mshift = (mean_ - l_) / (u_ - l_);
            double sshift = Math.Pow(sigma_, 2.0) / Math.Pow(u_ - l_, 2.0);

            // Computes (p-l)^(a-1)(u-p)^(b-1) divided by (u-l)^(a+b-1) times B(a,b); e.g. l 0, u
            // 1, a 2, b 2 and p 0.5 give 0.25 / (1 * 1/6) = 1.5.
            return (Math.Pow(p - l_, a_ - 1) * Math.Pow(u_ - p, b_ - 1)) / (Math.Pow(u_ - l_, a_ + b_ - 1) * BetaFunc(a_, b_));
        }

        public double BetaFunc(double ap, double bp)
        {
            return gamma(ap) * gamma(bp) / gamma(ap + bp);
        }


        /*************************************************************************
        Gamma function
        *************************************************************************/
        public static double gamma(double x)
        {
            double result = 0;
            double p = 0;
            double q = 0;
            double z = 0;
            int i = 0;
            double sgngam = 0;
            sgngam = 1;
            // Magnitudes above 33 go to gammastirf; negative ones use reflection through pi and
            // sin, and an even floor of |x| makes the sign negative.
            q = Math.Abs(x);
            if ((double)(q) > (double)(33.0))
            {
                if ((double)(x) < (double)(0.0))
                {
                    p = (int)(Math.Floor(q));
                    i = (int)Math.Round(p);
                    if (i % 2 == 0)
                    {
                        sgngam = -1;
                    }
                    z = q - p;
                    if ((double)(z) > (double)(0.5))
                    {
                        p = p + 1;
                        z = q - p;
                    }
                    z = q * Math.Sin(Math.PI * z);
                    z = Math.Abs(z);
                    z = Math.PI / (z * gammastirf(q));
                }
                else
                {
                    z = gammastirf(x);
                }
                result = sgngam * z;
                return result;
            }
            z = 1.0;
            // Uses gamma(x+1) = x*gamma(x) to step x down below 3 while z collects the factors;
            // e.g. 4.5 steps to 2.5 with z = 3.5*2.5 = 8.75.
            while ((double)(x) >= (double)(3.0))
            {
                x = x - 1;
                z = z * x;
            }
            // Negative and small arguments are stepped up by dividing z by x; values within 1e-9
            // of zero return early from a first-order expansion instead of continuing the
            // division.
            while ((double)(x) < (double)(0.0))
            {
                if ((double)(x) > (double)(-1.0E-9))
                {
                    result = z / ((1 + 0.5772156649015329 * x) * x);
                    return result;
                }
                z = z / x;
                x = x + 1;
            }
            while ((double)(x) < (double)(2.0))
            {
                if ((double)(x) < (double)(1.0E-9))
                {
                    result = z / ((1 + 0.5772156649015329 * x) * x);
                    return result;
                }
                z = z / x;
                x = x + 1;
            }
            if ((double)(x) == (double)(2.0))
            {
                result = z;
                return result;
            }
            // x now lies in (0,1), because exactly 2 returned above, and z times the ratio of the
            // two fixed polynomials gives the result.
            x = x - 2;
            p = 1.60119522476751861407E-4;
            p = 0.0011913514700658638 + x * p;
            p = 0.010421379756176158 + x * p;
            p = 0.04763678004571372 + x * p;
            p = 0.20744822764843598 + x * p;
            p = 0.4942148268014971 + x * p;
            p = 1 + x * p;
            q = -2.31581873324120129819E-5;
            q = 0.0005396055804933034 + x * q;
            q = -0.004456419138517973 + x * q;
            q = 0.011813978522206043 + x * q;
            q = 0.035823639860549865 + x * q;
            q = -0.23459179571824335 + x * q;
            q = 0.0714304917030273 + x * q;
            q = 1.0 + x * q;
            result = z * p / q;
            return result;
        }

        /*************************************************************************
        Natural logarithm of gamma function
        *************************************************************************/
        public static double lngamma(double x, ref double sgngam)
        {
            double result = 0;
            double a = 0;
            double b = 0;
            double c = 0;
            double p = 0;
            double q = 0;
            double u = 0;
            double w = 0;
            double z = 0;
            int i = 0;
            double logpi = 0;
            double ls2pi = 0;
            double tmp = 0;
            // The result is the log of the magnitude of gamma, and the sign is passed back through
            // sgngam.
            sgngam = 1;
            logpi = 1.14472988584940017414;
            ls2pi = 0.91893853320467274178;
            // Below -34 the value comes from reflection: logpi minus log(q*sin(pi*z)) minus
            // lngamma(-x), with the parity of floor(-x) choosing the sign.
            if ((double)(x) < (double)(-34.0))
            {
                q = -x;
                w = lngamma(q, ref tmp);
                p = (int)Math.Floor(q);
                i = (int)Math.Round(p);
                if (i % 2 == 0)
                {
                    sgngam = -1;
                }
                else
                {
                    sgngam = 1;
                }
                z = q - p;
                if ((double)(z) > (double)(0.5))
                {
                    p = p + 1;
                    z = p - q;
                }
                z = q * Math.Sin(Math.PI * z);
                result = logpi - Math.Log(z) - w;
                return result;
            }
            // Below 13, x is moved into [2,3) by tracking the offset p and the product z, whose
            // sign becomes sgngam; a rational correction in the shifted x is then added to log|z|.
            if ((double)(x) < (double)(13.0))
            {
                z = 1.0;
                p = 0;
                u = x;
                while ((double)(u) >= (double)(3.0))
                {
                    p = p - 1;
                    u = x + p;
                    z = z * u;
                }
                while ((double)(u) < (double)(2.0))
                {
                    z = z / u;
                    p = p + 1;
                    u = x + p;
                }
                if ((double)(z) < (double)(0.0))
                {
                    sgngam = -1;
                    z = -z;
                }
                else
                {
                    sgngam = 1;
                }
                if ((double)(u) == (double)(2.0))
                {
                    result = Math.Log(z);
                    return result;
                }
                p = p - 2;
                x = x + p;
                b = -1378.25152569120859100;
                b = -38801.6315134637840924 + x * b;
                b = -331612.992738871184744 + x * b;
                b = -1.16237097492762307383E+6 + x * b;
                b = -1.72173700820839662146E+6 + x * b;
                b = -853555.664245765465627 + x * b;
                c = 1.0;
                c = -351.815701436523470549 + x * c;
                c = -17064.2106651881159223 + x * c;
                c = -220528.590553854454839 + x * c;
                c = -1.13933444367982507207E+6 + x * c;
                c = -2.53252307177582951285E+6 + x * c;
                c = -2.01889141433532773231E+6 + x * c;
                p = x * b / c;
                result = Math.Log(z) + p;
                return result;
            }
            // From 13 up, a Stirling-type series (x-0.5)ln x - x + ls2pi is used, plus a 1/x
            // correction whose form depends on whether x reaches 1000, and with no correction
            // above 1e8.
            q = (x - (double)0.5) * Math.Log(x) - x + ls2pi;
            if ((double)(x) > (double)(100000000.0))
            {
                result = q;
                return result;
            }
            p = 1 / (x * x);
            if ((double)(x) >= (double)(1000.0))
            {
                q = q + ((7.9365079365079365079365*0.0001 * p - 2.7777777777777777777778*0.001) * p + 0.0833333333333333333333) / x;
            }
            else
            {
                a = 8.11614167470508450300*0.0001;
                a = -5.95061904284301438324*0.0001 + p * a;
                a = 7.93650340457716943945*0.0001 + p * a;
                a = -2.77777777730099687205*0.001 + p * a;
                a = 8.33333333333331927722*0.01 + p * a;
                q = q + a / x;
            }
            result = q;
            return result;
        }

        /// <summary>
        /// Stirling-based gamma for large x, where a polynomial in 1/x corrects the base. Above
        /// 143.01608 the power is split into two halves, v*(v/e^x), so x^(x-0.5) is never formed in
        /// a single step.
        /// </summary>
        private static double gammastirf(double x)
        {
            double result = 0;
            double y = 0;
            double w = 0;
            double v = 0;
            double stir = 0;
            w = 1 / x;
            stir = 7.87311395793093628397E-4;
            stir = -2.29549961613378126380E-4 + w * stir;
            stir = -0.0026813261780578124 + w * stir;
            stir = 0.0034722222160545866 + w * stir;
            stir = 0.08333333333334822 + w * stir;
            w = 1 + w * stir;
            y = Math.Exp(x);
            if ((double)(x) > (double)(143.01608))
            {
                v = Math.Pow(x, 0.5 * x - 0.25);
                y = v * (v / y);
            }
            else
            {
                y = Math.Pow(x, x - 0.5) / y;
            }
            result = 2.50662827463100050242 * y * w;
            return result;
        }
    }

    class MultivariateNormalDist
    {
        DotNetMatrix.GeneralMatrix mean_;
        DotNetMatrix.GeneralMatrix sigma_;
        double factor_;
        double N;

        public MultivariateNormalDist(double[] mean, double[][] covar)
        {
            // N is the dimension taken from the length of the mean, and it sets the (2*pi)^(-N/2)
            // part of factor_.
            N = System.Linq.Enumerable.Count(mean);
            mean_ = new DotNetMatrix.GeneralMatrix(mean, 1);
            sigma_ = new DotNetMatrix.GeneralMatrix(covar);

            // Checks the smallest diagonal entry of covar, and a negative one throws before any
            // determinant is taken.
            double minVar = System.Linq.Enumerable.Min(new DotNetMatrix.GeneralMatrix(covar).Diagonal());
            if (minVar < 0)
            {
                string message = string.Format("Expected variance > 0 in NormalDistribution. Found variance = {0}", minVar);
                throw new Exception(message);
            }

            // factor_ = det(sigma)^(-1/2) * (2*pi)^(-N/2); e.g. a 1x1 covariance of 4 gives
            // 0.5/sqrt(2*pi), about 0.1995.
            factor_ = Math.Pow(sigma_.Determinant(), -0.5) * Math.Pow(2.0 * Math.PI, -N / 2);
        }

        public double[] Mean
        {
            get { return mean_.Array[0]; }
        }

        public double[][] Covar
        {
            get { return sigma_.Array; }
            set { }
        }

        /// <summary>
        /// Subtracts the mean from x, forms the product with the inverse of sigma_, scales it by
        /// -0.5, applies Exp and multiplies by factor_, and the inverse is recomputed on every
        /// call. In the one-dimensional example with mean 0 and x 2, the exponent is -0.5*4/4 =
        /// -0.5, giving about 0.1995*0.6065 = 0.121.
        /// </summary>
        public double PDF(double[] x)
        {
            DotNetMatrix.GeneralMatrix px = new DotNetMatrix.GeneralMatrix(x, 1);
            DotNetMatrix.GeneralMatrix pxmu = px.Subtract(mean_);
            DotNetMatrix.GeneralMatrix xpxmu = pxmu.Multiply(sigma_.Inverse()).Multiply(pxmu.Transpose()).Multiply(-0.5).Exp();
            DotNetMatrix.GeneralMatrix p = xpxmu.Multiply(factor_);
            double retVal = p.Array[0][0];

            return retVal;
        }

    }
}
