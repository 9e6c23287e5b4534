/*
 * Builds, for one examinee, a normalized likelihood over a grid of ability nodes from
 * three-parameter logistic item curves, then derives plausible values, an EAP estimate with
 * spread, skewness and kurtosis, and a maximum-likelihood estimate from it. The constructor fills
 * one likelihood row per item, reusing and writing back to the row store held by the supplied
 * ResponseQuadrature, and multiplies the rows into quadratureLikelihoods. Either Conditioner
 * overload can then multiply in a prior and renormalize. Every estimate is cached on first read
 * and Conditioner clears no cache, so conditioning must come before reading any estimate.
 */
using Calculator.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calculator
{
    public class ScoreEstimator
    {
        /// <summary>
        /// Ability bounds; the constructor overwrites these defaults, and they set the lower tail
        /// point for plausible values, the clamp range and the Newton stopping tolerance.
        /// </summary>
        private double _upper = 6;
        private double _lower = -6;
        private Random rnd = new Random();

        public ScoreEstimator(double[] aparameters, double[] bparameters, double[] cparameters, double[] responses, string[] names, ResponseQuadrature quadrature, bool[] stableItems, double[] inputNodes, double lower, double upper)
        {
            _upper = upper;
            _lower = lower;
            _nodes = inputNodes;
            nNodes = _nodes.Count();
            quadratureLikelihoods = new double[nNodes];
            nItems = aparameters.Length;

            // A store with fewer rows than items is replaced by an empty one, and the assignment
            // puts it back into quadrature so the rows persist with the caller.
            if (quadrature.ItemNodeLikelihoods.Count() < nItems)
            { quadrature.ItemNodeLikelihoods = new double[nItems][]; }

            Itemnodelikelihoods = quadrature.ItemNodeLikelihoods;
            a = aparameters;
            b = bparameters;
            c = cparameters;
            int i;
            int j;
            double resp;
            // Answered items (response not negative) whose row is missing or too short get a fresh
            // row of NaN and are marked unstable in the caller's stableItems array, which makes
            // the loop below recompute them.
            for (i = 0; i < nItems; i++)
            {
                resp = responses[i];

                if (resp >= 0)
                {
                    if (Itemnodelikelihoods[i] == null || Itemnodelikelihoods[i].Count() < nNodes)
                    {
                        Itemnodelikelihoods[i] = new double[nNodes];
                        stableItems[i] = false;

                        for (j = 0; j < nNodes; j++)
                            Itemnodelikelihoods[i][j] = double.NaN;
                    }
                }
            }
            List<string> scoredStems = new List<string>();
            for (int item = 0; item < nItems; item++)
            {
                // Rows of stable items are kept as they are; only unstable items with positive a,
                // non-negative c, no NaN parameter and a finite product of the three are scored.
                if (stableItems[item] == false)
                {
                    string nam = names[item];
                    string strippedname = nam.Split('@')[0];
                    double resp1 = responses[item];

                    if (resp1 >= 0 && !double.IsNaN(aparameters[item]) && !double.IsNaN(bparameters[item]) && !double.IsNaN(cparameters[item]) && aparameters[item] > 0
                        && cparameters[item] >= 0 && !double.IsInfinity(aparameters[item] * bparameters[item] * cparameters[item]))
                    {
                        // Names of the form stem@score are categories of one polytomous item; the
                        // whole stem is scored when its first category is reached, and later
                        // categories of a scored stem fall to the continue below.
                        if (nam.Contains("@"))
                        {
                            if (!scoredStems.Contains(strippedname))
                            {
                                List<int> itemnumbers = new List<int>();
                                List<ItemResponseProbability> categories = new List<ItemResponseProbability>();
                                for (int l = 0; l < names.Count(); l++)
                                {
                                    if (names[l].StartsWith(strippedname + "@"))
                                    {
                                        itemnumbers.Add(l);
                                    }
                                }
                                foreach (int index in itemnumbers)
                                {
                                    double At = aparameters[index];
                                    double Bt = bparameters[index];
                                    double Ct = cparameters[index];
                                    double score;
                                    // The text after the first @ is the category score; if it does
                                    // not parse, TryParse leaves score at 0.
                                    double.TryParse(names[index].Split('@')[1], out score);

                                    if (!double.IsNaN(At) && !double.IsNaN(Bt) && !double.IsNaN(Ct) && At > 0)
                                    {
                                        categories.Add(new ItemResponseProbability { A = At, B = Bt, C = Ct, Name = names[index], Position = index, Pr = 0, Score = score, Theta = (inputNodes[nNodes / 2]) });
                                    }
                                }

                                double categoryscore = 0;

                                foreach (ItemResponseProbability category in categories)
                                {
                                    category.ScoredResponse = responses[category.Position];
                                }

                                // The examinee's category is the highest score among categories
                                // with a positive response. If none is positive, an extra score-0
                                // category with Pr 1 is added at the position of the lowest-scored
                                // category and categoryscore stays 0; with an empty category list,
                                // First throws InvalidOperationException.
                                if (categories.Any(p => p.ScoredResponse > 0))
                                {
                                    categoryscore = categories.Where(p => p.ScoredResponse > 0).Select(p => p.Score).Max();
                                }
                                else
                                {
                                    categories.Add
                                        (
                                            new ItemResponseProbability
                                            {
                                                Pr = 1,
                                                Score = 0,
                                                Position = categories.OrderBy(p => p.Score).First().Position
                                            }
                                        );
                                }

                                // Real categories come before the added one, so a real score-0
                                // category is picked first; either way score 0 gets Pr 1 below.
                                ItemResponseProbability scoredCategory = categories.FirstOrDefault(p => Math.Abs(p.Score - categoryscore) < double.Epsilon);

                                if (scoredCategory != null)
                                {
                                    // Only the scored category's row is rebuilt, at its position,
                                    // which for the added score-0 category is the lowest
                                    // category's position.
                                    Itemnodelikelihoods[scoredCategory.Position] = new double[nNodes];
                                    for (int g = 0; g < nNodes; g++)
                                    {
                                        // The likelihood at each node is P(score at least k) minus
                                        // P(score at least the next higher category), each from
                                        // the same logistic curve as dichotomous items; e.g. 0.7
                                        // and 0.3 give 0.4. With no higher category, or when the
                                        // difference would not be positive, the scored category's
                                        // own probability is stored.
                                        scoredCategory.Pr = scoredCategory.Score > 0 ? scoredCategory.C + (1 - scoredCategory.C) / (1 + Math.Exp(-1.7 * scoredCategory.A * (inputNodes[g] - scoredCategory.B))) : 1;

                                        ItemResponseProbability nextHighestItem = categories.OrderBy(p => p.Score).FirstOrDefault(p => p.Score > scoredCategory.Score);
                                        if (nextHighestItem != null)
                                        {
                                            nextHighestItem.Pr = nextHighestItem.C + (1 - nextHighestItem.C) / (1 + Math.Exp(-1.7 * nextHighestItem.A * (inputNodes[g] - nextHighestItem.B)));
                                        }
                                        Itemnodelikelihoods[scoredCategory.Position][g] = nextHighestItem != null && (scoredCategory.Pr > nextHighestItem.Pr) ? scoredCategory.Pr - nextHighestItem.Pr : scoredCategory.Pr;

                                        // Marks the stem as done so its other categories are
                                        // skipped.
                                        if (!scoredStems.Contains(strippedname)) { scoredStems.Add(strippedname); }
                                    }
                                }
                            }
                            else
                            { continue; }
                        }
                        else
                        {
                            for (int g = 0; g < nNodes; g++)
                            {
                                // Three-parameter logistic probability with the 1.7 scaling
                                // constant; e.g. a 1, b 0, c 0.2 at node 0 gives 0.2 + 0.8/2 =
                                // 0.6, so a response of 0 stores 0.4.
                                double probability = cparameters[item] + ((1 - cparameters[item]) / (1 + Math.Exp(-1.7 * aparameters[item] * (inputNodes[g] - bparameters[item]))));

                                // A response strictly between 0 and 1 matches neither branch and
                                // leaves the row's NaN values in place.
                                if (Math.Abs(resp1 - 0) < double.Epsilon)
                                {
                                    Itemnodelikelihoods[item][g] = 1 - probability;
                                }
                                else if (resp1 >= 1)
                                {
                                    Itemnodelikelihoods[item][g] = probability;
                                }
                            }
                        }
                    }
                }
            }

            // Each node's value is the product across every item row with at least nNodes entries.
            // The first such row seeds the product, with NaN read as 0, and later rows multiply
            // it, with NaN read as 1, so NaN is neutral except in the first row.
            double denominator = 0;
            for (i = 0; i < nNodes; i++)
            {
                quadratureLikelihoods[i] = 0;
                bool started = false;
                for (j = 0; j < nItems; j++)
                {
                    if (Itemnodelikelihoods[j] != null && Itemnodelikelihoods[j].Count() >= nNodes)
                    {
                        if (!started)
                        {
                            quadratureLikelihoods[i] += ((!double.IsNaN(Itemnodelikelihoods[j][i])) ? Itemnodelikelihoods[j][i] : 0);
                            started = true;
                        }
                        else
                        {
                            quadratureLikelihoods[i] *= ((!double.IsNaN(Itemnodelikelihoods[j][i])) ? Itemnodelikelihoods[j][i] : 1);
                        }
                    }
                }
                denominator += quadratureLikelihoods[i];
            }

            // Normalizes the node values to sum to 1; if all are 0 they stay zeros.
            if (denominator > 0)
            {
                for (i = 0; i < inputNodes.Length; i++)
                {
                    quadratureLikelihoods[i] = quadratureLikelihoods[i] / denominator;
                }
            }
        }

        /// <summary>
        /// Multiplies each node's value by the prior interpolated at that node from the given
        /// node/value table, then rescales so the values sum to 1.
        /// </summary>
        public void Conditioner(double[] conditonNodes, double[] conditionValues)
        {
            simpleInterpolation conditon = new simpleInterpolation(conditonNodes, conditionValues);
            double denom = 0;
            for (int x = 0; x < _nodes.Length; x++)
            {
                quadratureLikelihoods[x] = quadratureLikelihoods[x] * conditon.splineinterpolation(_nodes[x]);
                denom += quadratureLikelihoods[x];
            }
            for (int x = 0; x < _nodes.Length; x++)
            {
                quadratureLikelihoods[x] = quadratureLikelihoods[x] / denom;
            }
        }

        /// <summary>
        /// With both skewness and kurtosis 0 the prior is normal; otherwise a beta distribution
        /// built from all four moments is used. power sets the prior's weight: 1 uses its density
        /// as is, 0.5 its square root, and 0 makes every factor 1.
        /// </summary>
        public void Conditioner(double conditonMean, double conditionStDev, double skewness, double kurtosis, double power)
        {
            if (Math.Abs(skewness - 0) < double.Epsilon && Math.Abs(kurtosis - 0) < double.Epsilon)
            {
                NormalDist condition = new NormalDist(conditonMean, conditionStDev);
                double denom = 0;
                for (int x = 0; x < _nodes.Length; x++)
                {
                    quadratureLikelihoods[x] = quadratureLikelihoods[x] * Math.Pow(condition.PDF(_nodes[x]), power);
                    denom += quadratureLikelihoods[x];
                }
                for (int x = 0; x < _nodes.Length; x++)
                {
                    quadratureLikelihoods[x] = quadratureLikelihoods[x] / denom;
                }
            }
            else
            {
                BetaDist Condition = new BetaDist(conditonMean, conditionStDev, skewness, kurtosis);
                double denom = 0;
                for (int x = 0; x < _nodes.Length; x++)
                {
                    quadratureLikelihoods[x] = quadratureLikelihoods[x] * Math.Pow(Condition.getPDFvalue(_nodes[x]), power);
                    denom += quadratureLikelihoods[x];
                }
                for (int x = 0; x < _nodes.Length; x++)
                {
                    quadratureLikelihoods[x] = quadratureLikelihoods[x] / denom;
                }
            }
        }

        public double PlausibleValue
        {
            get
            {
                if (!_gotInv)
                {
                    // The cumulative table uses the trapezoid rule: entry 0 (probability 0) sits
                    // at _lower, entry 1 holds half the first node's value, and entry k adds the
                    // average of node values k-2 and k-1 and pairs with node k-1. Once the running
                    // total reaches 1 the remaining entries stay 1.
                    double[] probabilities = new double[nNodes + 1];
                    probabilities[0] = 0;
                    probabilities[1] = quadratureLikelihoods[0] / 2;
                    List<double> NodesWithLimits = _nodes.ToList();
                    NodesWithLimits.Insert(0, _lower);
                    for (int k = 2; k < nNodes + 1; k++)
                    {
                        if (probabilities[k - 1] >= 1)
                        {
                            probabilities[k] = 1;
                        }
                        else
                        {
                            probabilities[k] = probabilities[k - 1] + (quadratureLikelihoods[k - 1] + quadratureLikelihoods[k - 2]) / 2;
                        }
                    }
                    // Interpolating node against cumulative probability gives an inverse
                    // distribution function; it is built once and reused by every later read.
                    _inverseScore = new simpleInterpolation(probabilities, NodesWithLimits.ToArray());
                    _gotInv = true;
                }

                // Maps a uniform draw from [0,1) into [0.005, 0.995), away from the extreme tails.
                double plausibleValProb = (rnd.NextDouble() - 0.5) * 0.99 + 0.5;
                double plausibleValINV = _inverseScore.splineinterpolation(plausibleValProb);

                // Draws beyond the bounds are placed just outside them, offset by an amount that
                // grows with the draw; e.g. bounds -6 and 6 and a draw of 0.9 give 6 + 0.9 * 12 /
                // 1000 = 6.0108.
                if (plausibleValINV > _upper)
                {
                    plausibleValINV = _upper + (plausibleValProb * (_upper - _lower)) / 1000d;
                }
                else if (plausibleValINV < _lower)
                {
                    plausibleValINV = _lower - (plausibleValProb * (_upper - _lower)) / 1000d;
                }

                return plausibleValINV;
            }
        }

        public double MLEstimate
        {
            get
            {
                // Finds the mode of the interpolated node values by Newton steps from the EAP
                // estimate, using the second output of splinedifferentiation as the slope and the
                // third as the curvature. It stops after 40 steps or once a step is no larger than
                // a 3000th of the bound range, e.g. 0.004 for -6 to 6.
                if (!_gotMle)
                {
                    double deltaEstimate = 9;
                    double nextEstimate = 0;
                    double estimate = 0;
                    double maxRespProb = 0;
                    double fdd = 0;

                    _intplScore = new simpleInterpolation(_nodes, quadratureLikelihoods);
                    // Reading EAPEstimate here also fills the EAP cache.
                    _MLEscore = EAPEstimate;

                    for (int it = 0; deltaEstimate > (_upper - _lower) / 3000d && it < 40; it++)
                    {
                        nextEstimate = _MLEscore;
                        _intplScore.splinedifferentiation(_MLEscore, ref estimate, ref maxRespProb, ref fdd);

                        _MLEscore = nextEstimate - (maxRespProb / fdd);
                        deltaEstimate = Math.Abs(_MLEscore - nextEstimate);
                    }
                    // The standard error is the square root of minus the reciprocal curvature, set
                    // only when the curvature is negative; otherwise it stays 0.
                    if (fdd < 0)
                    {
                        _MLEstError = Math.Sqrt(-1.0 / fdd);
                    }
                    _gotMle = true;
                }
                return _MLEscore;
            }
        }

        public double MLError
        {
            get
            {
                // Runs the same search as MLEstimate, so whichever of the two is read first fills
                // both cached values.
                if (!_gotMle)
                {
                    double deltaEstimate = 9;
                    double nextEstimate = 0;
                    double estimate = 0;
                    double maxRespProb = 0;
                    double fdd = 0;

                    _intplScore = new simpleInterpolation(_nodes, quadratureLikelihoods);
                    _MLEscore = EAPEstimate;

                    for (int it = 0; deltaEstimate > (_upper - _lower) / 3000d && it < 40; it++)
                    {
                        nextEstimate = _MLEscore;
                        _intplScore.splinedifferentiation(_MLEscore, ref estimate, ref maxRespProb, ref fdd);

                        _MLEscore = nextEstimate - (maxRespProb / fdd);
                        deltaEstimate = Math.Abs(_MLEscore - nextEstimate);
                    }
                    if (fdd < 0)
                    {
                        _MLEstError = Math.Sqrt(-1.0 / fdd);
                    }
                    _gotMle = true;
                }
                return _MLEstError;
            }
        }

        public double EAPEstimate
        {
            get
            {
                // Takes the mean, standard deviation, skewness and kurtosis of the nodes weighted
                // by their normalized likelihoods, each rounded to three decimals; all four EAP
                // properties share this cache, so the first one read fills the rest.
                if (!_gotEap)
                {
                    Descriptive examineeDescriptives = new Descriptive(_nodes, quadratureLikelihoods);

                    _EAPscore = Math.Round(examineeDescriptives.Result.Mean, 3);
                    _EAPstError = Math.Round(examineeDescriptives.Result.StdDev, 3);
                    _skewness = Math.Round(examineeDescriptives.Result.Skewness, 3);
                    _kurtosis = Math.Round(examineeDescriptives.Result.Kurtosis, 3);
                    _gotEap = true;
                }
                return _EAPscore;
            }
        }

        public double EAPError
        {
            get
            {
                // Same computation as EAPEstimate, guarded by the shared flag.
                if (!_gotEap)
                {
                    Descriptive examineeDescriptives = new Descriptive(_nodes, quadratureLikelihoods);

                    _EAPscore = Math.Round(examineeDescriptives.Result.Mean, 3);
                    _EAPstError = Math.Round(examineeDescriptives.Result.StdDev, 3);
                    _skewness = Math.Round(examineeDescriptives.Result.Skewness, 3);
                    _kurtosis = Math.Round(examineeDescriptives.Result.Kurtosis, 3);
                    _gotEap = true;
                }
                return _EAPstError;
            }
        }

        public double EAPSkewness
        {
            get
            {
                if (!_gotEap)
                {
                    Descriptive examineeDescriptives = new Descriptive(_nodes, quadratureLikelihoods);

                    _EAPscore = Math.Round(examineeDescriptives.Result.Mean, 3);
                    _EAPstError = Math.Round(examineeDescriptives.Result.StdDev, 3);
                    _skewness = Math.Round(examineeDescriptives.Result.Skewness, 3);
                    _kurtosis = Math.Round(examineeDescriptives.Result.Kurtosis, 3);
                    _gotEap = true;
                }
                return _skewness;
            }
        }

        public double EAPKurtosis
        {
            get
            {
                if (!_gotEap)
                {
                    Descriptive examineeDescriptives = new Descriptive(_nodes, quadratureLikelihoods);

                    _EAPscore = Math.Round(examineeDescriptives.Result.Mean, 3);
                    _EAPstError = Math.Round(examineeDescriptives.Result.StdDev, 3);
                    _skewness = Math.Round(examineeDescriptives.Result.Skewness, 3);
                    _kurtosis = Math.Round(examineeDescriptives.Result.Kurtosis, 3);
                    _gotEap = true;
                }
                return _kurtosis;
            }
        }

        private double[] _nodes;
        private double[] quadratureLikelihoods;
        /// <summary>
        /// One row per item over the nodes; it is the same array as the quadrature's store, so rows
        /// written here are visible to the caller.
        /// </summary>
        public double[][] Itemnodelikelihoods;
        private double[] a, b, c;
        private double _EAPscore, _EAPstError, _MLEscore, _MLEstError, _skewness, _kurtosis;
        private simpleInterpolation _inverseScore, _intplScore;
        /// <summary>
        /// Each is set once its cache is filled; nothing in this class resets them.
        /// </summary>
        private bool _gotInv, _gotMle, _gotEap;
        private int nItems, nNodes;
    }
}
