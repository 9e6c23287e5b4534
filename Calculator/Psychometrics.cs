/*
 * Turns a table of raw test responses and a table of item keys into classical item statistics,
 * item-response-theory item parameters and per-person scores. SetupData picks the items, scores
 * every response into _scoredmatrix and percent scores in _scores, and sets up weights and ids.
 * Calculatederivedscores then adds z-scores, percentiles and empty IRT and plausible-value slots,
 * whose indexes are recorded in _scorePositions. Calibration either runs in one
 * CalculateItemparameters call or in InitializeItemparameters, repeated IterateParameters and
 * FinalizeItemparameters; it alternates thread-pooled person scoring with thread-pooled item
 * estimation. CalculateAdvancedScores, CalculateTrueScores, CalculateInformation and
 * GetPersonResults then produce the final scores and tables.
 */
using DotNetMatrix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Amib.Threading;
using Calculator.Models;
namespace Calculator
{
    public class Psychometrics
    {
        /// <summary>
        /// Output table built by GetPersonResults; AddIdVariable writes into it, so that table must
        /// exist before AddIdVariable runs.
        /// </summary>
        private DataTable _scoredResponses;
        /// <summary>
        /// One array per respondent in response-table order, and one entry per item in _itemNames
        /// order: the points earned, or -1 when the response was one of the declared missing
        /// values.
        /// </summary>
        private double[][] _scoredmatrix;
        /// <summary>
        /// One list per respondent of derived scores. A value's index comes from _scorePositions,
        /// which grows as Score, Getdescriptives and Calculatederivedscores append columns, so each
        /// key must be added in the same order its values are appended.
        /// </summary>
        private List<List<double>> _scores;
        /// <summary>
        /// Maps each item name, as stored in the parameter table, to its column in _scoredmatrix;
        /// GetCparameter reads columns through it.
        /// </summary>
        private Dictionary<string, int> _itemPositions;
        private Dictionary<string, int> _scorePositions;
        /// <summary>
        /// One nonnegative weight per respondent; every weight is 1 when the response table has no
        /// weight column.
        /// </summary>
        private double[] _weights;
        private string[] _ids;
        private GeneralMatrix _xvars;
        private DataTable _itemparameters;
        private string[] _missingvalues;
        private List<string> _itemNames;
        private double[] _a;
        private double[] _b;
        private double[] _c;
        /// <summary>
        /// _adelta, _bdelta and _cdelta hold each item's a, b and c from before its latest
        /// estimate, so comparing them with _a, _b and _c gives the change that estimate made.
        /// </summary>
        private double[] _adelta;
        private double[] _bdelta;
        private double[] _cdelta;
        private double[] _means;
        private double[] _sigmas;
        private double[] _pVals;
        private double[] _pValueLows;
        private double[] _pValueMiddles;
        private double[] _pValueHighs;
        private double[] _pBiss;
        private double[] _discrs;
        private double[] _responseRates;
        private double[] _meanCorrects;
        private DataRow[] _lowScorers;
        /// <summary>
        /// Items named here keep the a, b and c already stored in the parameter table: they get
        /// classical statistics but no IRT estimate, and their stored values are loaded into _a, _b
        /// and _c. The list must be assigned before any calibration method runs, because those
        /// methods call Contains on it.
        /// </summary>
        public List<string> CalibrationItemExceptions;
        /// <summary>
        /// True once a respondent's IRT score has moved less than 0.01 between two scoring passes;
        /// CalculateIRTScores skips such respondents until the flags are reset.
        /// </summary>
        private bool[] _calibratedRespondents;
        /// <summary>
        /// True for items frozen in the current calibration cycle; the array is passed to every
        /// ScoreEstimator.
        /// </summary>
        private bool[] _calibratedItems;
        /// <summary>
        /// Per-respondent quadrature state. Scorer1 keeps it between calls, while Scorer2 discards
        /// its entry after use.
        /// </summary>
        private ResponseQuadrature[] _responseQuadratures;
        /// <summary>
        /// Each respondent's IRT score from the previous scoring pass; null before the first pass
        /// and after every reset.
        /// </summary>
        private double?[] _calibrationirtScores;
        /// <summary>
        /// Theta range over which CalculateInformation spreads its points; CalculateTrueScores
        /// widens it so it covers every finite IRT score it sees.
        /// </summary>
        private double _minIrTscore = -4.0;
        private double _maxIrTscore = 4.0;
        /// <summary>
        /// Bounds passed to ScoreEstimator; the node-building code moves them to surround the item
        /// difficulties.
        /// </summary>
        private double _upper = 6.0;
        private double _lower = -6.0;
        private Descriptive _dsc;
        private DataTable _information;
        /// <summary>
        /// _scorePositions key for the person score used as ability during item estimation:
        /// RawZScore in the first pass and IRTscore afterwards.
        /// </summary>
        private string _usescore;
        /// <summary>
        /// A value of 1 or 2 selects the one- or two-parameter formulas in CalculateItemparameter;
        /// any other value selects the three-parameter branch.
        /// </summary>
        private double _nParams;
        /// <summary>
        /// Quadrature nodes shared by every scoring call; each node-building step replaces the
        /// whole array.
        /// </summary>
        private double[] _nodes;
        private string _idVar;
        /// <summary>
        /// Number of plausible-value columns, set by Calculatederivedscores; the later scoring
        /// methods use it in place of the nPVs they are given.
        /// </summary>
        private int _nPvs;
        /// <summary>
        /// Per-item absolute parameter changes shared by InitializeItemparameters and
        /// IterateParameters across calls; CalculateItemparameters keeps its own local arrays of
        /// the same names.
        /// </summary>
        double[] adif = new double[0];
        double[] bdif = new double[0];
        double[] cdif = new double[0];
        /// <summary>
        /// Fills idVar in _scoredResponses row by row, matching response rows by position, and adds
        /// the column first when it is missing.
        /// </summary>
        private void AddIdVariable(DataTable responseData, string idVar)
        {
            if (!_scoredResponses.Columns.Contains(idVar))
            {
                _scoredResponses.Columns.Add(idVar);
                _scoredResponses.AcceptChanges();
            }
            int rowc = 0;
            foreach (DataRow row in _scoredResponses.Rows)
            {
                // The id is copied only when the response table has that column and it is not a
                // scored item; otherwise row numbers starting at 1 are used, so three rows get 1,
                // 2 and 3.
                if (responseData.Columns.Contains(idVar) && !_itemNames.Contains(idVar))
                {
                    row.SetField(idVar, responseData.Rows[rowc].Field<object>(idVar));
                }
                else
                {
                    row.SetField(idVar, rowc + 1);
                }
                rowc++;
            }
            // Commits the edits so that the table has no pending row changes.
            _scoredResponses.AcceptChanges();
        }
        /// <summary>
        /// Scores every response row against the item keys. It fills _scoredmatrix with per-item
        /// points and adds a PercentScore, Missing and PercentError list to _scores for each row.
        /// _itemNames must already be set, and responseData must contain every name in it.
        /// </summary>
        private void Score(DataTable responseData)
        {
            _scoredmatrix = new double[responseData.Rows.Count][];
            _scorePositions = new Dictionary<string, int>();
            _scores = new List<List<double>>();
            // The first three score positions are fixed here as 0, 1 and 2, matching the order in
            // which each row's values are added below.
            _scorePositions.Add("PercentScore", _scorePositions.Count);
            _scorePositions.Add("Missing", _scorePositions.Count);
            _scorePositions.Add("PercentError", _scorePositions.Count);
            _itemPositions = new Dictionary<string, int>();
            List<string> symbols = new List<string>();
            List<string> names = new List<string>();
            int itemc = 0;
            // Rows are taken in name order, and the filter matches the one SetupData used to build
            // _itemNames, so names[positionc] holds the key of the item at the same position in
            // _itemNames.
            foreach (DataRow parameter in _itemparameters.Select().OrderBy(p => p.Field<string>("Name")))
            {
                if (parameter.Field<object>("Key") != null)
                {
                    if (parameter.Field<bool>("OK") &&
                        !parameter.Field<object>("Key").ToString().Contains(";") &&
                        _itemNames.Contains(parameter["Name"].ToString().Trim()))
                    {
                        symbols.Add(parameter["Name"].ToString().Trim());
                        names.Add(parameter["Key"].ToString().Trim());
                        _itemPositions.Add(parameter["Name"].ToString(), itemc);
                        itemc++;
                    }
                }
            }
            // itemc is reused here as the respondent row counter that indexes _scoredmatrix.
            itemc = 0;
            foreach (DataRow row in responseData.Rows)
            {
                object[] rowresponses = row.ItemArray;
                List<object> rowscores = new List<object>();
                double rowscore = 0;
                double maxscore = 0;
                int positionc = 0;
                foreach (string name in _itemNames)
                {
                    if (responseData.Columns.Contains(name))
                    {
                        int columnnumber = responseData.Columns.IndexOf(name);
                        bool found = false;
                        // A key can hold score sets separated by ';'. Each set is either
                        // "points:resp1,resp2" or a bare "resp1,resp2" worth 1 point, and the
                        // first set that contains the response wins.
                        string[] keyset = names[positionc].Split(new string[] { ";" },
                            StringSplitOptions.RemoveEmptyEntries);
                        double maxuserscore = 1;
                        foreach (string scoreset in keyset)
                        {
                            string[] scorekeys;
                            double score;
                            // For "2:A,B", the points are 2 and the accepted responses are A and
                            // B; if the points fail to parse they default to 1, and a missing part
                            // after ':' makes "1" the only accepted response.
                            if (scoreset.Contains(":"))
                            {
                                try
                                {
                                    score = Convert.ToDouble(scoreset.Split(new string[] { ":" },
                                        StringSplitOptions.RemoveEmptyEntries)[0]);
                                }
                                catch
                                {
                                    score = 1;
                                }
                                try
                                {
                                    scorekeys = scoreset.Split(new string[] { ":" },
                                        StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "," },
                                        StringSplitOptions.RemoveEmptyEntries);
                                }
                                catch
                                {
                                    scorekeys = "1".Split(new string[] { "," },
                                        StringSplitOptions.RemoveEmptyEntries);
                                }
                            }
                            else
                            {
                                scorekeys = scoreset.Split(new string[] { "," },
                                    StringSplitOptions.RemoveEmptyEntries);
                                score = 1;
                            }
                            // The item's maximum is the largest points value among its sets, and
                            // never less than 1.
                            if (score > maxuserscore)
                            {
                                maxuserscore = score;
                            }
                            // Responses and keys are compared as trimmed strings, so " A" matches
                            // the key "A".
                            if (scorekeys.Any(eachkey => Convert.ToString(rowresponses[columnnumber]).Trim() == eachkey.Trim()))
                            {
                                rowscores.Add(score);
                                rowscore += score;
                                found = true;
                                break;
                            }
                        }
                        // The maximum is added before the missing check so that it can be taken
                        // back out when the response is a missing code.
                        maxscore += maxuserscore;
                        if (!found)
                        {
                            // A declared missing value scores -1 and drops the item from this
                            // row's maximum, so it counts neither for nor against the percent
                            // score; any other unmatched response scores 0.
                            if (_missingvalues.Contains(Convert.ToString(rowresponses[columnnumber]).Trim()))
                            {
                                rowscores.Add(-1.0);
                                maxscore -= maxuserscore;
                            }
                            else
                            {
                                rowscores.Add(0.0);
                            }
                        }
                    }
                    positionc++;
                }
                // The row's item scores are stored in _itemNames order because rowscores was built
                // by looping over _itemNames.
                _scoredmatrix[itemc] = rowscores.Select(t => Convert.ToDouble(t)).ToArray();
                double percentscore = 0;
                double stderr = 0;
                if (rowscore >= 0)
                {
                    // Example: 7 points out of a maximum of 10 gives a proportion of 0.7, a
                    // percent score of 70 and an error of sqrt(0.7*0.3/10) ≈ 0.145. When every
                    // item is missing the maximum is 0 and the proportion is NaN.
                    double stderrproportion = rowscore / maxscore;
                    stderr = Math.Sqrt(
                                stderrproportion * (1 - stderrproportion) / maxscore);
                    percentscore = stderrproportion * 100;
                }
                else
                {
                    // -9999 marks a row whose raw total is negative.
                    percentscore = -9999;
                }
                var temscore = new List<double>();
                temscore.Add(Math.Round(percentscore, 3));
                // Number of items minus the remaining maximum. With ten 1-point items of which two
                // are missing, this gives 10 - 8 = 2.
                temscore.Add(rowscores.Count - maxscore);
                temscore.Add(Math.Round(stderr, 3));
                _scores.Add(temscore);
                rowscores.Clear();
                itemc++;
            }
        }
        /// <summary>
        /// Multiplies the two vectors pairwise with CustomSequenceOperators.Combine and sums the
        /// products.
        /// </summary>
        private double DotProduct(double[] vectorA, double[] vectorB)
        {
            Func<double, double, double> aimulbi = (ai, bi) => ai * bi;
            var dotProduct = CustomSequenceOperators.Combine(vectorA, vectorB, aimulbi).Sum();
            return dotProduct;
        }
        /// <summary>
        /// Computes weighted descriptives of the percent scores into _dsc, then appends a RawZScore
        /// and a weighted mid-rank Percentile to every row of _scores. It must run after Score and
        /// only once, because a second call would add the position keys again.
        /// </summary>
        private void Getdescriptives()
        {
            double[] vals = new double[_scores.Count];
            for (int i1 = 0; i1 < _scores.Count; i1++)
            {
                vals[i1] = _scores.ElementAt(i1).ElementAt(_scorePositions["PercentScore"]);
            }
            _dsc = new Descriptive(vals, _weights);
            _scorePositions.Add("RawZScore", _scorePositions.Count);
            _scorePositions.Add("Percentile", _scorePositions.Count);
            double[] uscores = vals.Distinct().ToArray();
            Dictionary<double, double> pers = new Dictionary<double, double>();
            // The percentile loop reads _dsc.sortedData and _dsc.sortedWeights as parallel
            // ascending arrays: taking the first k weights, where k counts the values below a
            // cutoff, sums the weight of those values.
            double totalWeight = _dsc.sortedWeights.Sum();
            for (int i1 = 0; i1 < uscores.Count(); i1++)
            {
                var smallercount = _dsc.sortedWeights.Take(
                    _dsc.sortedData.Count(t => t < uscores[i1])).Sum();
                var equalorsmallercount = _dsc.sortedWeights.Take(
                    _dsc.sortedData.Count(t => t <= uscores[i1])).Sum();
                // The percentile is the weight below the score plus half the weight tied with it.
                // For unit weights on 50, 50 and 80, the score 50 gives (2 - 1) * 100 / 3 ≈ 33.3
                // and the score 80 gives (3 - 0.5) * 100 / 3 ≈ 83.3.
                var per = (equalorsmallercount - ((equalorsmallercount - smallercount) / 2)) * 100 / totalWeight;
                pers.Add(uscores[i1], per);
            }
            for (int i = 0; i < _scores.Count; i++)
            {
                // The values are appended in the order RawZScore then Percentile, matching the two
                // keys added above.
                _scores.ElementAt(i).Add(((_scores.ElementAt(i).ElementAt(_scorePositions["PercentScore"]) - _dsc.Result.Mean) / _dsc.Result.StdDev));
                _scores.ElementAt(i).Add(
                    pers[_scores.ElementAt(i).ElementAt(_scorePositions["PercentScore"])]);
            }
        }
        /// <summary>
        /// Computes one item's classical statistics and, when estimateIRT is set, moment-based a, b
        /// and c from weighted group means of the ability score selected by _usescore. Each call
        /// writes only slot index of the per-item arrays, which lets several items run side by side
        /// on the thread pool while sharing read-only access to _scores and _scoredmatrix.
        /// </summary>
        private void CalculateItemparameter(string itemName, int index, bool calcClassical, bool estimateIRT)
        {
            try
            {
                if (!calcClassical && !estimateIRT)
                {
                    return;
                }
                double meanCorrect = 0;
                double meanIncorrect = 0;
                double SDscore = 0;
                double meanScore = 0;
                double scorex = 0;
                double sumx = 0;
                double meanLowScore = 0;
                double meanMiddleScore = 0;
                double meanHighScore = 0;
                double lowScorers = 0;
                double middleScorers = 0;
                double highScorers = 0;
                int personc = 0;
                double totalWeights = 0;
                double weightedScorePoint = 0;
                foreach (List<double> respondent in _scores)
                {
                    // These reads depend on Getdescriptives having added Percentile and on
                    // _usescore naming an existing position.
                    double percentile = respondent.ElementAt(_scorePositions["Percentile"]);
                    double score = respondent.ElementAt(_scorePositions[_usescore]);
                    double itemscore = _scoredmatrix[personc][index];
                    double weight = _weights[personc];
                    personc++;
                    // Weight is counted in totalWeights before the missing and zero-weight skips.
                    // The response rate below is therefore sumx / totalWeights: 10 respondents
                    // with 2 missing gives 8 / 10 = 0.8.
                    totalWeights += weight;
                    if (itemscore < 0)
                    {
                        continue;
                    }
                    if (weight <= 0)
                    {
                        continue;
                    }
                    scorex += weight * Math.Pow(score, 2);
                    meanScore += weight * score;
                    weightedScorePoint += itemscore * weight;
                    sumx += weight;
                    // Item scores of at least 1 count toward the correct group and scores from 0
                    // up to 1 count toward the incorrect group, so a 2-point response also counts
                    // as correct.
                    if (itemscore >= 1)
                    {
                        meanCorrect += weight * score;
                    }
                    else if (itemscore >= 0)
                    {
                        meanIncorrect += weight * score;
                    }
                    if (calcClassical)
                    {
                        // Respondents at or below the 27th percentile form the low group and those
                        // above the 73rd form the high group; the middle group holds the rest.
                        if (percentile <= 27)
                        {
                            meanLowScore += itemscore * weight;
                            lowScorers += weight;
                        }
                        else if (percentile > 73)
                        {
                            meanHighScore += itemscore * weight;
                            highScorers += weight;
                        }
                        else
                        {
                            meanMiddleScore += itemscore * weight;
                            middleScorers += weight;
                        }
                    }
                }
                scorex /= sumx;
                meanScore /= sumx;
                SDscore = Math.Sqrt(scorex - Math.Pow(meanScore, 2));
                // The tiny addition keeps the division by the correct group's weight finite when
                // nobody answered correctly.
                weightedScorePoint += 0.0000000000001;
                // For 0/1 items, sumx minus the weighted points is the weight of the incorrect
                // group.
                meanIncorrect /= sumx - weightedScorePoint;
                meanCorrect /= weightedScorePoint;
                // After this division weightedScorePoint is the p-value; with 6 correct out of 8
                // answered it is 0.75.
                weightedScorePoint /= sumx;
                if (calcClassical)
                {
                    meanLowScore /= lowScorers;
                    meanMiddleScore /= middleScorers;
                    meanHighScore /= highScorers;
                    var discriminationLowToHigh = (meanHighScore - meanLowScore);
                    // Point-biserial: sqrt(p(1-p)) times the gap between correct and incorrect
                    // means, divided by the score SD and scaled by N/(N-1), where N counts every
                    // respondent.
                    var pBis = (Math.Sqrt(weightedScorePoint * (1 - weightedScorePoint)) * (meanCorrect - meanIncorrect) / SDscore) *
                               ((double)_scoredmatrix.Count() / (_scoredmatrix.Count() - 1));
                    _pVals[index] = weightedScorePoint;
                    _pValueLows[index] = meanLowScore;
                    _pValueMiddles[index] = meanMiddleScore;
                    _pValueHighs[index] = meanHighScore;
                    _pBiss[index] = pBis;
                    _discrs[index] = discriminationLowToHigh;
                    // -9 marks a rate that cannot be formed; GetResponseRate ignores values
                    // outside 0 to 1.
                    _responseRates[index] = totalWeights >= sumx ? sumx / totalWeights : -9;
                }
                _meanCorrects[index] = meanCorrect;
                // From here the two group means are expressed in score-SD units around the overall
                // mean, which is the form the IRT formulas below use.
                meanCorrect = (meanCorrect - meanScore) / SDscore;
                meanIncorrect = (meanIncorrect - meanScore) / SDscore;
                if (estimateIRT)
                {
                    double a, b, c;
                    double c0 = weightedScorePoint, m = meanCorrect, n = 1 - weightedScorePoint, mustar = meanIncorrect;

                    // Items that nearly everyone or nearly nobody answered correctly get a = -1
                    // and b = -999. Later steps filter on these values: GetResponseRate requires a
                    // > 0 and b > -999, and the information and true-score code skip a <= 0.
                    if (c0 < 0.001 || c0 > 0.999)
                    {
                        a = -1.0;
                        b = -999;
                        c = 0;
                    }
                    else if (Math.Abs(_nParams - 1) < double.Epsilon)
                    {
                        // One-parameter case: a is fixed at 1 and b comes from the standardized
                        // correct and incorrect means and the log-odds n/c0.
                        c = 0;
                        a = 1;
                        b = (m + mustar - (2 * Math.Log(n / c0)) / (mustar - m)) / 2;
                    }
                    else if (Math.Abs(_nParams - 2) < double.Epsilon)
                    {
                        // Example: p = 0.6 and a standardized correct mean of 0.5 give a
                        // denominator of -1 + 0.6 + 0.25*0.6 = -0.25, so a = 2/1.7 ≈ 1.18 and b ≈
                        // 0.5 - 0.625 - 0.203 ≈ -0.33.
                        c = 0;
                        a = (-m / (-1 + c0 + Math.Pow(m, 2) * c0)) / 1.7;
                        b = m + m / (2 * (-1 + c0))
                            - ((-1 + c0 + Math.Pow(m, 2) * c0) * Math.Log((-1) + 1 / c0)) / m;
                    }
                    else
                    {
                        // Three-parameter case: c is estimated first from the lowest scorers'
                        // performance on the item.
                        c = GetCparameter(itemName);
                        // The p-value is corrected for c. Example: p = 0.7 and c = 0.2 give 1 -
                        // 0.3/0.8 = 0.625.
                        c0 = 1 - (1 - c0) / (1 - c);
                        // The correct-group mean is recomputed so that the two standardized group
                        // means, weighted by the corrected p, average to 0.
                        m = (0 - mustar * (1 - c0)) / c0;
                        a = (-m / (-1 + c0 + Math.Pow(m, 2) * c0)) / 1.7 / (1 + c);
                        b = m + m / (2 * (-1 + c0))
                            - ((-1 + c0 + Math.Pow(m, 2) * c0) * Math.Log((-1) + 1 / c0)) / m;
                    }
                    // The old values are saved before the new ones are stored, so the calibration
                    // loops can measure how far this estimate moved.
                    _adelta[index] = _a[index];
                    _bdelta[index] = _b[index];
                    _cdelta[index] = _c[index];
                    _a[index] = a;
                    _b[index] = b;
                    _c[index] = c;
                    _means[index] = m;
                    // With the two-parameter example (m = 0.5, c0 = 0.6), sigma is sqrt(1 -
                    // 0.15/0.4) ≈ 0.79.
                    _sigmas[index] = Math.Sqrt(1 + (Math.Pow(m, 2) * c0 / (-1 + c0)));
                }
            }
            catch (Exception exception)
            {
                // Exceptions are written to the console and swallowed, so this item's slots keep
                // whatever they held before.
                Console.Write(exception.Message);
            }
        }

        /// <summary>
        /// Estimates c as the weighted mean score on the item, with each respondent weighted by
        /// norm.PDF of their ability score. Read as a normal with mean -2.5 and SD 0.1, this puts
        /// almost all the weight on respondents near -2.5. Scores below -2.5 are evaluated at -2.5,
        /// and scores above 10 as well as missing responses are skipped. A name missing from
        /// _itemPositions throws, and the caller's catch absorbs that exception.
        /// </summary>
        private double GetCparameter(string itemName)
        {
            double sum = 0;
            double wsum = 0;
            int personc = 0;

            foreach (double[] respondent in _scoredmatrix)
            {
                if (_scores.ElementAt(personc).ElementAt(_scorePositions[_usescore]) > 10)
                { personc++; continue; }
                double itemscore = respondent[_itemPositions[itemName]];
                double score = _scores.ElementAt(personc).ElementAt(_scorePositions[_usescore]);
                double weight = _weights[personc];
                NormalDist norm = new NormalDist(-2.5, 0.1);
                double asq = score < -2.5 ? norm.PDF(-2.5) : norm.PDF(score);
                if (itemscore < 0)
                {
                    personc++;
                    continue;
                }
                sum += itemscore * asq * weight;
                wsum += asq * weight;
                personc++;
            }
            // When no respondent carries weight the result is 0/0, which is NaN.
            return sum / wsum;
        }
        /// <summary>
        /// Scores one respondent with a ScoreEstimator and writes IRTscore, IRTerror, IRTskew,
        /// IRTkurt and every PV slot into that row of _scores. Unlike Scorer2, it stores the
        /// estimator's item-node likelihoods back into the row's quadrature so that later passes
        /// can use them.
        /// </summary>
        private void Scorer1(int rowc, string scoreMethod, int nPVs, double[] nodes)
        {
            if (rowc >= _scoredmatrix.Count())
            {
                return;
            }
            var rowresponses = _scoredmatrix[rowc];
            var xx = nodes.Count();
            // The quadrature is created on the first call for a row; the likelihood array is
            // replaced when the item count has grown since then.
            if (_responseQuadratures[rowc] == null)
            {
                _responseQuadratures[rowc] = new ResponseQuadrature()
                {
                    ItemNodeLikelihoods = new double[_itemNames.Count][],
                    RespondentId = rowc,
                    TotalLikelihood = new double[xx]
                };
            }
            var rrs = _responseQuadratures[rowc];
            if (rrs.ItemNodeLikelihoods.Length < _itemNames.Count)
            {
                rrs.ItemNodeLikelihoods = new double[_itemNames.Count][];
            }
            ScoreEstimator est = new ScoreEstimator(_a, _b, _c, rowresponses, _itemNames.ToArray(), rrs,
                _calibratedItems, nodes, _lower, _upper);
            _responseQuadratures[rowc].ItemNodeLikelihoods = est.Itemnodelikelihoods;
            if (scoreMethod == "EAP")
            {
                _scores[rowc][_scorePositions["IRTscore"]] = est.EAPEstimate;
            }
            else if (scoreMethod == "WEAP")
            {
                // WEAP conditions the estimator on the mean b and on twice sqrt(variance / count)
                // of b. For b = {-1, 0, 1} that is 0 and 2*sqrt((2/3)/3) ≈ 0.94.
                var ma = _b.Average();
                var sa = Math.Sqrt((_b.Average(s => s * s) - (ma * ma)) / _b.Count()) * 2;
                est.Conditioner(ma, sa, 0, 0, .5);
                _scores[rowc][_scorePositions["IRTscore"]] = est.EAPEstimate;
            }
            else if (scoreMethod == "MLE")
            {
                _scores[rowc][_scorePositions["IRTscore"]] = est.MLEstimate;
            }
            // These three values are written whatever scoreMethod is; an unknown method leaves
            // IRTscore unchanged.
            _scores[rowc][_scorePositions["IRTerror"]] = est.EAPError;
            _scores[rowc][_scorePositions["IRTskew"]] = est.EAPSkewness;
            _scores[rowc][_scorePositions["IRTkurt"]] = est.EAPKurtosis;
            // est.PlausibleValue is read once for each PV column.
            for (int i = 0; i < nPVs; i++)
            {
                _scores[rowc][_scorePositions["PV" + i]] = est.PlausibleValue;
            }
        }
        /// <summary>
        /// Same scoring as Scorer1, but no likelihoods are stored back, and the row's quadrature
        /// entry is set to null at the end, so every call starts from a fresh quadrature.
        /// </summary>
        private void Scorer2(int rowc, string scoreMethod, int nPVs, double[] nodes)
        {
            if (rowc >= _scoredmatrix.Count())
            {
                return;
            }
            var rowresponses = _scoredmatrix[rowc];
            var nd = nodes.Count();
            if (_responseQuadratures[rowc] == null)
            {
                _responseQuadratures[rowc] = new ResponseQuadrature()
                {
                    ItemNodeLikelihoods = new double[_itemNames.Count][],
                    RespondentId = rowc,
                    TotalLikelihood = new double[nd]
                };
            }
            var rrs = _responseQuadratures[rowc];
            if (rrs.ItemNodeLikelihoods.Length < _itemNames.Count)
            {
                rrs.ItemNodeLikelihoods = new double[_itemNames.Count][];
            }
            ScoreEstimator est = new ScoreEstimator(_a, _b, _c, rowresponses, _itemNames.ToArray(), rrs,
                _calibratedItems, nodes, _lower, _upper);
            if (scoreMethod == "EAP")
            {
                _scores[rowc][_scorePositions["IRTscore"]] = est.EAPEstimate;
            }
            else if (scoreMethod == "WEAP")
            {
                var ma = _b.Average();
                var sa = Math.Sqrt((_b.Average(s => s * s) - (ma * ma)) / _b.Count()) * 2;
                est.Conditioner(ma, sa, 0, 0, .5);
                _scores[rowc][_scorePositions["IRTscore"]] = est.EAPEstimate;
            }
            else if (scoreMethod == "MLE")
            {
                _scores[rowc][_scorePositions["IRTscore"]] = est.MLEstimate;
            }
            _scores[rowc][_scorePositions["IRTerror"]] = est.EAPError;
            _scores[rowc][_scorePositions["IRTskew"]] = est.EAPSkewness;
            _scores[rowc][_scorePositions["IRTkurt"]] = est.EAPKurtosis;
            for (int i = 0; i < nPVs; i++)
            {
                _scores[rowc][_scorePositions["PV" + i]] = est.PlausibleValue;
            }

            _responseQuadratures[rowc] = null;
        }

        /// <summary>
        /// Regression-conditioned scoring for row rowAndPVs[0]: the estimator is conditioned on the
        /// predicted mean and stError, and MLEstimate becomes the IRT score. The row's quadrature
        /// entry must already exist, and its likelihoods are stored back.
        /// </summary>
        private void Scorer1(int[] rowAndPVs, double mean, double stError, double[] nodes)
        {
            if (rowAndPVs[0] >= _scoredmatrix.Count())
            {
                return;
            }
            var rowresponses = _scoredmatrix[rowAndPVs[0]];
            var rrs = _responseQuadratures[rowAndPVs[0]];
            if (rrs.ItemNodeLikelihoods.Length < _itemNames.Count)
            {
                rrs.ItemNodeLikelihoods = new double[_itemNames.Count][];
            }
            ScoreEstimator est = new ScoreEstimator(_a, _b, _c, rowresponses, _itemNames.ToArray(), rrs,
                _calibratedItems, nodes, _lower, _upper);
            est.Conditioner(mean, stError, 0, 0, 1);
            _responseQuadratures[rowAndPVs[0]].ItemNodeLikelihoods = est.Itemnodelikelihoods;
            _scores[rowAndPVs[0]][_scorePositions["IRTscore"]] = est.MLEstimate;
            _scores[rowAndPVs[0]][_scorePositions["IRTerror"]] = est.EAPError;
            _scores[rowAndPVs[0]][_scorePositions["IRTskew"]] = est.EAPSkewness;
            _scores[rowAndPVs[0]][_scorePositions["IRTkurt"]] = est.EAPKurtosis;
            for (int i = 0; i < _nPvs; i++)
            {
                _scores[rowAndPVs[0]][_scorePositions["PV" + i]] = est.PlausibleValue;
            }
        }
        /// <summary>
        /// Same as the previous overload, but a missing quadrature is replaced by a fresh one that
        /// is not stored back.
        /// </summary>
        private void Scorer2(int[] rowAndPVs, double mean, double stError, double[] nodes)
        {
            if (rowAndPVs[0] >= _scoredmatrix.Count())
            {
                return;
            }
            var rowresponses = _scoredmatrix[rowAndPVs[0]];
            var rrs = _responseQuadratures[rowAndPVs[0]] ?? new ResponseQuadrature()
            {
                ItemNodeLikelihoods = new double[_itemNames.Count][],
                RespondentId = rowAndPVs[0],
                TotalLikelihood = new double[nodes.Count()]
            };
            if (rrs.ItemNodeLikelihoods.Length < _itemNames.Count)
            {
                rrs.ItemNodeLikelihoods = new double[_itemNames.Count][];
            }
            ScoreEstimator est = new ScoreEstimator(_a, _b, _c, rowresponses, _itemNames.ToArray(), rrs,
                _calibratedItems, nodes, _lower, _upper);
            est.Conditioner(mean, stError, 0, 0, 1);
            _scores[rowAndPVs[0]][_scorePositions["IRTscore"]] = est.MLEstimate;
            _scores[rowAndPVs[0]][_scorePositions["IRTerror"]] = est.EAPError;
            _scores[rowAndPVs[0]][_scorePositions["IRTskew"]] = est.EAPSkewness;
            _scores[rowAndPVs[0]][_scorePositions["IRTkurt"]] = est.EAPKurtosis;
            for (int i = 0; i < _nPvs; i++)
            {
                _scores[rowAndPVs[0]][_scorePositions["PV" + i]] = est.PlausibleValue;
            }
        }
        /// <summary>
        /// Rebuilds the quadrature grid around the item difficulties, predicts each respondent's
        /// mean as predictors × beta, and scores every row with the regression-conditioned Scorer2
        /// on the thread pool. _calibratedRespondents does not limit this pass.
        /// </summary>
        private void CalculateIRTScores(int nNodes, int nPVs, double[][] predictors, double[] beta, double stError, bool final = false)
        {
            _nodes = new double[nNodes];
            var sortedB = _b.OrderBy(value => value);
            var bsize = _b.Length;
            // The grid is centred on the median b and spaced by the interquartile range of b. With
            // 8 items the sorted indexes used are 6, 2 and 4; with quartiles -1 and 1 and a median
            // of 0, the nodes run from -8 to 8 and the bounds are ±10.
            var iqrange = sortedB.ElementAt((int)Math.Round(bsize * 0.75)) -
                          sortedB.ElementAt((int)Math.Round(bsize * .25));
            var medb = sortedB.ElementAt((int)Math.Round(bsize * .5));
            _upper = medb + 5 * iqrange;
            _lower = medb - 5 * iqrange;
            var start = medb - 4 * iqrange;
            var end = medb + 4 * iqrange;
            // With 51 nodes across -8 to 8 the spacing is 16/50 = 0.32.
            var inc = (end - start) / (nNodes - 1);
            for (int i = 0; i < nNodes; i++)
            {
                _nodes[i] = start + (inc * i);
            }
            _scoredResponses?.AcceptChanges();
            DotNetMatrix.GeneralMatrix bs = new DotNetMatrix.GeneralMatrix(beta, beta.Count());
            // Amib's SmartThreadPool with an idle timeout of 100000 ms and at most twice the
            // processor count of worker threads.
            SmartThreadPool smartThreadPool = new SmartThreadPool(100000, Environment.ProcessorCount * 2);
            // Each predicted mean lines up with the respondent in the same row of predictors.
            var mean = new GeneralMatrix(predictors).Multiply(bs).Transpose().Array[0];
            for (int rowc = 0; rowc < _scoredmatrix.Count(); rowc++)
            {
                smartThreadPool.QueueWorkItem(Scorer2, new int[] { rowc, nPVs }, mean[rowc], stError, _nodes);
            }
            // WaitForIdle blocks until every queued row is scored; only then is the pool shut
            // down.
            smartThreadPool.WaitForIdle();
            smartThreadPool.Shutdown();
        }
        /// <summary>
        /// Scores every respondent not yet marked calibrated, then compares each new IRT score with
        /// the previous pass and marks the respondent calibrated when the two differ by less than
        /// 0.01. Final passes rebuild a 51-node grid and use scoreMethod through Scorer2; other
        /// passes always use WEAP through Scorer1 on the existing _nodes.
        /// </summary>
        public void CalculateIRTScores(string scoreMethod, int nPVs, bool finalScores = false)
        {
            if (finalScores)
            {
                // Final passes always use the plausible-value count fixed by
                // Calculatederivedscores.
                if (_nPvs != nPVs)
                {
                    nPVs = _nPvs;
                }
                // Same grid as the private overload: 51 nodes across the median b ± 4 IQR, with
                // bounds at ± 5 IQR.
                var nd = 51;
                _nodes = new double[nd];
                var sortedB = _b.OrderBy(value => value);
                var bsize = _b.Length;
                var iqrange = sortedB.ElementAt((int)Math.Round(bsize * 0.75)) -
                              sortedB.ElementAt((int)Math.Round(bsize * .25));
                var medb = sortedB.ElementAt((int)Math.Round(bsize * .5));
                _upper = medb + 5 * iqrange;
                _lower = medb - 5 * iqrange;
                var start = medb - 4 * iqrange;
                var end = medb + 4 * iqrange;
                var inc = (end - start) / (nd - 1);
                for (int i = 0; i < nd; i++)
                {
                    _nodes[i] = start + (inc * i);
                }
            }
            var maxthreads = Environment.ProcessorCount * 2;
            var smartThreadPool = new SmartThreadPool(100000, maxthreads);
            for (int rowc = 0; rowc < _scoredmatrix.Count(); rowc++)
            {
                if (!_calibratedRespondents[rowc])
                {
                    if (finalScores)
                    {
                        smartThreadPool.QueueWorkItem(Scorer2, rowc, scoreMethod, nPVs, _nodes);
                    }
                    else
                    {
                        smartThreadPool.QueueWorkItem(Scorer1, rowc, "WEAP", nPVs, _nodes);
                    }
                }
            }
            smartThreadPool.WaitForIdle();
            smartThreadPool.Shutdown();
            for (int i = 0; i < _scoredmatrix.Count(); i++)
            {

                // A change of 0.01 or more, or a NaN difference, stores the new score and leaves
                // the respondent uncalibrated.
                if (_calibrationirtScores[i] != null)
                {
                    var cond2 = _calibrationirtScores[i] - _scores[i][_scorePositions["IRTscore"]];
                    if (!(Math.Abs((double)cond2) < 0.01))
                    {
                        _calibrationirtScores[i] = _scores[i][_scorePositions["IRTscore"]];
                        continue;
                    }
                }
                // Reached only with no earlier score or a change under 0.01. Example: 0.503
                // followed by 0.498 differ by 0.005, so the respondent is marked calibrated and
                // skipped in later passes.
                if (_calibrationirtScores[i] != null)
                {
                    var cond1 = _calibrationirtScores[i] - _scores[i][_scorePositions["IRTscore"]];
                    if (Math.Abs((double)cond1) < 0.01)
                    {
                        _calibratedRespondents[i] = true;
                    }
                }
                // On the first pass every previous score is null, so scores are only recorded.
                _calibrationirtScores[i] = _scores[i][_scorePositions["IRTscore"]];
            }
        }
        /// <summary>
        /// Runs the whole calibration in one call. A first pass computes classical statistics and
        /// starting parameters against RawZScore, and up to emCycles cycles then alternate person
        /// scoring with item re-estimation. At the end, a and c are averaged for grouped '@' items
        /// and each item gets a quality class in column O. It needs SetupData and
        /// Calculatederivedscores first, because it reads Percentile and IRTscore positions.
        /// </summary>
        public void CalculateItemparameters(int emCycles, string scoreMethod = "EAP")
        {

            var maxthreads = Environment.ProcessorCount * 2;
            var smartThreadPool = new SmartThreadPool(100000, maxthreads);
            _a = new double[_itemNames.Count];
            _b = new double[_itemNames.Count];
            _c = new double[_itemNames.Count];
            _adelta = new double[_itemNames.Count];
            _bdelta = new double[_itemNames.Count];
            _cdelta = new double[_itemNames.Count];
            _means = new double[_itemNames.Count];
            _sigmas = new double[_itemNames.Count];
            _pVals = new double[_itemNames.Count];
            _pValueLows = new double[_itemNames.Count];
            _pValueMiddles = new double[_itemNames.Count];
            _pValueHighs = new double[_itemNames.Count];
            _pBiss = new double[_itemNames.Count];
            _discrs = new double[_itemNames.Count];
            _responseRates = new double[_itemNames.Count];
            _meanCorrects = new double[_itemNames.Count];
            int itemc = 0;
            _usescore = "RawZScore";
            foreach (string itemName in _itemNames)
            {
                // Every item gets classical statistics; only items outside
                // CalibrationItemExceptions get IRT estimates.
                smartThreadPool.QueueWorkItem(CalculateItemparameter, itemName, itemc, true, !CalibrationItemExceptions.Contains(itemName));
                itemc++;
            }
            // The pool is kept alive because the cycles below reuse it.
            smartThreadPool.WaitForIdle();
            itemc = 0;
            foreach (string name in _itemNames)
            {
                var selectName = "Name='" + name.Trim() + "'";
                var parameterRow = _itemparameters.Select(selectName)[0];
                parameterRow.SetField("PVal", Math.Round(_pVals[itemc], 2));
                parameterRow.SetField("PValueLow", Math.Round(_pValueLows[itemc], 2));
                parameterRow.SetField("PValueMiddle", Math.Round(_pValueMiddles[itemc], 2));
                parameterRow.SetField("PValueHigh", Math.Round(_pValueHighs[itemc], 2));
                parameterRow.SetField("PBis", Math.Round(_pBiss[itemc], 2));
                parameterRow.SetField("Discr", Math.Round(_discrs[itemc], 2));
                parameterRow.SetField("ResponseRate", Math.Round(_responseRates[itemc], 2));
                parameterRow.SetField("MeanCorrect", Math.Round(_meanCorrects[itemc], 2));
                // Exception items take their a, b and c from the table, so scoring uses the
                // anchored values; estimated items are written to the table rounded to two
                // decimals, while the arrays keep full precision.
                if (CalibrationItemExceptions.Contains(name))
                {
                    _a[itemc] = parameterRow.Field<double>("a");
                    _b[itemc] = parameterRow.Field<double>("b");
                    _c[itemc] = parameterRow.Field<double>("c");
                    parameterRow.AcceptChanges();
                    itemc++;
                    continue;
                }
                parameterRow.SetField("a", Math.Round(_a[itemc], 2));
                parameterRow.SetField("b", Math.Round(_b[itemc], 2));
                parameterRow.SetField("c", Math.Round(_c[itemc], 2));
                parameterRow.SetField("Mean", Math.Round(_means[itemc], 2));
                parameterRow.SetField("Sigma", Math.Round(_sigmas[itemc], 2));
                parameterRow.AcceptChanges();
                itemc++;
            }
            _itemparameters.AcceptChanges();

            // From here the item estimates use the IRT scores as the ability measure.
            _usescore = "IRTscore";
            _calibratedRespondents = new bool[_scoredmatrix.Count()];
            _calibratedItems = new bool[_a.Count()];
            _calibrationirtScores = new double?[_scoredmatrix.Count()];
            int nodes = 15;
            _nodes = new double[nodes];
            _upper = 5;
            _lower = -5;
            var start = -4;
            var end = 4;
            // 15 nodes from -4 to 4 give a spacing of 8/14 ≈ 0.571, with bounds at ±5.
            double inc = (end - start) / (nodes - 1d);
            for (int i = 0; i < nodes; i++)
            {
                _nodes[i] = start + (inc * i);
            }
            // Local change arrays, separate from the fields used by IterateParameters.
            double[] adif = new double[_a.Count()];
            double[] bdif = new double[_a.Count()];
            double[] cdif = new double[_a.Count()];
            for (int emc = 0; emc < emCycles; emc++)
            {
                //recover previously thrown out respondents or items;
                if (emc == emCycles - 2)
                {
                    // Two cycles before the end all flags and change records are cleared, so every
                    // respondent is rescored and every item re-estimated once more.
                    _calibratedRespondents = new bool[_scoredmatrix.Count()];
                    _calibrationirtScores = new double?[_scoredmatrix.Count()];
                    _calibratedItems = new bool[_a.Count()];
                    adif = new double[_a.Count()];
                    bdif = new double[_a.Count()];
                    cdif = new double[_a.Count()];
                }
                //when all item parameters differences between two estimations fall under certain treshold skip the iteration
                if (emc > 2 && emc < emCycles - 2 && adif.Max() < 0.1 && bdif.Max() < 0.01 && cdif.Max() < 0.025)
                {
                    // After cycle 2 and outside the last two cycles, a cycle is skipped when the
                    // largest changes are below 0.1 for a, 0.01 for b and 0.025 for c.
                    continue;
                }
                // Person scores are recomputed only when at least one item is being estimated.
                if (_itemNames.Any(n => !CalibrationItemExceptions.Contains(n)))
                {
                    CalculateIRTScores(scoreMethod, 0);
                }
                itemc = 0;
                foreach (string itemName in _itemNames)
                {
                    if (emc != emCycles - 2)
                    {
                        // From the second cycle on, an item whose last changes are all under the
                        // thresholds is frozen for this cycle, as is every exception item; in the
                        // reset cycle no item is frozen.
                        if (CalibrationItemExceptions.Contains(itemName) ||
                            (emc > 0 && adif[itemc] < 0.1 && bdif[itemc] < 0.01 && cdif[itemc] < 0.025))
                        {
                            _calibratedItems[itemc] = true;
                            itemc++;
                            continue;
                        }
                    }
                    // The change is taken before re-estimation, so it records how far the previous
                    // estimate moved.
                    adif[itemc] = Math.Abs(_adelta[itemc] - _a[itemc]);
                    bdif[itemc] = Math.Abs(_bdelta[itemc] - _b[itemc]);
                    cdif[itemc] = Math.Abs(_cdelta[itemc] - _c[itemc]);
                    smartThreadPool.QueueWorkItem(CalculateItemparameter, itemName, itemc, false, !CalibrationItemExceptions.Contains(itemName));
                    itemc++;
                }
                // All item estimates finish before the next cycle rescores persons with them.
                smartThreadPool.WaitForIdle();
            }
            smartThreadPool.Shutdown();
            itemc = 0;
            foreach (string name in _itemNames)
            {
                var selectName = "Name='" + name.Trim() + "'";
                var parameterRow = _itemparameters.Select(selectName)[0];
                if (CalibrationItemExceptions.Contains(name))
                {
                    itemc++;
                    continue;
                }
                parameterRow.SetField("a", Math.Round(_a[itemc], 2));
                parameterRow.SetField("b", Math.Round(_b[itemc], 2));
                parameterRow.SetField("c", Math.Round(_c[itemc], 2));
                parameterRow.SetField("Mean", Math.Round(_means[itemc], 2));
                parameterRow.SetField("Sigma", Math.Round(_sigmas[itemc], 2));
                parameterRow.AcceptChanges();
                itemc++;
            }
            // For names of the form prefix@number, the first row of each prefix in name order gets
            // a and c averaged over every keyed, OK row with that prefix whose suffix parses as a
            // number. Example: Q1@1 and Q1@2 with a = 0.8 and 1.2 leave Q1@1 with a = 1.0 and Q1@2
            // unchanged.
            var lastPrefix = "";
            foreach (var parameterrow in _itemparameters.Select("Convert(Key,'System.String')<>'' AND OK=True ").OrderBy(p => p.Field<string>("Name")))
            {
                var name = parameterrow.Field<string>("Name");
                var parts = name.Split('@');
                var prefix = parts[0];
                // Skipped rows: names without '@', exception items, later rows of an already
                // handled prefix, rows with a null a, b or c, and names outside _itemNames.
                if (!name.Contains("@") || (CalibrationItemExceptions.Contains(name) || (prefix == lastPrefix) ||
                    parameterrow.IsNull("a") || parameterrow.IsNull("b") || parameterrow.IsNull("c"))
                    || !(_itemNames.Contains(parameterrow.Field<string>("Name").Trim())))
                    continue;
                var rows = _itemparameters.Select("Convert(Key,'System.String')<>'' AND OK=True AND Name LIKE '" + prefix + "@%'").OrderBy(p => p.Field<string>("Name"));
                var irps = new List<ItemResponseProbability>();
                foreach (var dataRow in rows)
                {
                    double thesecond;
                    if ((double.TryParse(dataRow.Field<string>("Name").Split('@')[1], out thesecond)))
                    {
                        var a = dataRow.Field<double>("a");
                        var c = dataRow.Field<double>("c");
                        irps.Add(new ItemResponseProbability() { A = a, C = c });
                    }
                }
                var averagea = irps.Select(p => p.A).Average();
                var averagec = irps.Select(p => p.C).Average();
                parameterrow.SetField("a", averagea);
                parameterrow.SetField("c", averagec);
                lastPrefix = prefix;
            }

            _itemparameters.AcceptChanges();
            // Column O is made writable before the quality classes are set.
            _itemparameters.Columns["O"].ReadOnly = false;
            foreach (DataRow parameterRow2 in _itemparameters.Rows)
            {
                if (!parameterRow2.IsNull("a") && !parameterRow2.IsNull("b") && !parameterRow2.IsNull("c"))
                {
                    // Class 0 needs Discr > 0.35 or a > 0.9; class 1 needs Discr ≥ 0.1, a ≥ 0.15
                    // or |b| > 2.5; anything else is 2. The non-short-circuit | evaluates every
                    // comparison.
                    if (parameterRow2.Field<double>("Discr") > 0.35 | parameterRow2.Field<double>("a") > .9)
                    {
                        parameterRow2.SetField("O", 0);
                    }
                    else if (parameterRow2.Field<double>("Discr") >= 0.1 | parameterRow2.Field<double>("a") >= 0.15 | Math.Abs(parameterRow2.Field<double>("b")) > 2.5)
                    {
                        parameterRow2.SetField("O", 1);
                    }
                    else
                    {
                        parameterRow2.SetField("O", 2);
                    }
                    // The overriding test runs after the first classification: Discr 0.4 with a =
                    // 0.1 first gets class 0, then class 2 because a < 0.15.
                    if (parameterRow2.Field<double>("Discr") < 0.1 | parameterRow2.Field<double>("a") < 0.15 | parameterRow2.Field<double>("b") > 3 | parameterRow2.Field<double>("b") < -4)
                    {
                        parameterRow2.SetField("O", 2);
                    }
                }
            }
            _itemparameters.AcceptChanges();
            // Clearing the flags makes the next CalculateIRTScores call rescore every respondent.
            _calibratedRespondents = new bool[_scoredmatrix.Count()];
            _calibrationirtScores = new double?[_scoredmatrix.Count()];
        }
        /// <summary>
        /// Does the first pass of CalculateItemparameters (classical statistics, starting
        /// parameters, table update and the 15-node grid) and resets the shared change fields, so
        /// that IterateParameters can then be called once per cycle.
        /// </summary>
        public void InitializeItemparameters()
        {
            var maxthreads = Environment.ProcessorCount * 2;
            var smartThreadPool = new SmartThreadPool(100000, maxthreads);
            _a = new double[_itemNames.Count];
            _b = new double[_itemNames.Count];
            _c = new double[_itemNames.Count];
            _adelta = new double[_itemNames.Count];
            _bdelta = new double[_itemNames.Count];
            _cdelta = new double[_itemNames.Count];
            _means = new double[_itemNames.Count];
            _sigmas = new double[_itemNames.Count];
            _pVals = new double[_itemNames.Count];
            _pValueLows = new double[_itemNames.Count];
            _pValueMiddles = new double[_itemNames.Count];
            _pValueHighs = new double[_itemNames.Count];
            _pBiss = new double[_itemNames.Count];
            _discrs = new double[_itemNames.Count];
            _responseRates = new double[_itemNames.Count];
            _meanCorrects = new double[_itemNames.Count];
            int itemc = 0;
            _usescore = "RawZScore";
            foreach (string itemName in _itemNames)
            {
                smartThreadPool.QueueWorkItem(CalculateItemparameter, itemName, itemc, true, !CalibrationItemExceptions.Contains(itemName));
                itemc++;
            }
            smartThreadPool.WaitForIdle();
            // Unlike CalculateItemparameters, the pool is shut down here, because each
            // IterateParameters call creates its own.
            smartThreadPool.Shutdown();
            itemc = 0;
            foreach (string name in _itemNames)
            {
                var selectName = "Name='" + name.Trim() + "'";
                var parameterRow = _itemparameters.Select(selectName)[0];
                parameterRow.SetField("PVal", Math.Round(_pVals[itemc], 2));
                parameterRow.SetField("PValueLow", Math.Round(_pValueLows[itemc], 2));
                parameterRow.SetField("PValueMiddle", Math.Round(_pValueMiddles[itemc], 2));
                parameterRow.SetField("PValueHigh", Math.Round(_pValueHighs[itemc], 2));
                parameterRow.SetField("PBis", Math.Round(_pBiss[itemc], 2));
                parameterRow.SetField("Discr", Math.Round(_discrs[itemc], 2));
                parameterRow.SetField("ResponseRate", Math.Round(_responseRates[itemc], 2));
                parameterRow.SetField("MeanCorrect", Math.Round(_meanCorrects[itemc], 2));
                if (CalibrationItemExceptions.Contains(name))
                {
                    _a[itemc] = parameterRow.Field<double>("a");
                    _b[itemc] = parameterRow.Field<double>("b");
                    _c[itemc] = parameterRow.Field<double>("c");
                    parameterRow.AcceptChanges();
                    itemc++;
                    continue;
                }
                parameterRow.SetField("a", Math.Round(_a[itemc], 2));
                parameterRow.SetField("b", Math.Round(_b[itemc], 2));
                parameterRow.SetField("c", Math.Round(_c[itemc], 2));
                parameterRow.SetField("Mean", Math.Round(_means[itemc], 2));
                parameterRow.SetField("Sigma", Math.Round(_sigmas[itemc], 2));
                parameterRow.AcceptChanges();
                itemc++;
            }
            _itemparameters.AcceptChanges();

            _usescore = "IRTscore";
            _calibratedRespondents = new bool[_scoredmatrix.Count()];
            _calibratedItems = new bool[_a.Count()];
            _calibrationirtScores = new double?[_scoredmatrix.Count()];
            int nodes = 15;
            _nodes = new double[nodes];
            _upper = 5;
            _lower = -5;
            var start = -4;
            var end = 4;
            double inc = (end - start) / (nodes - 1d);
            for (int i = 0; i < nodes; i++)
            {
                _nodes[i] = start + (inc * i);
            }
            adif = new double[_a.Count()];
            bdif = new double[_a.Count()];
            cdif = new double[_a.Count()];
        }
        /// <summary>
        /// Runs cycle i of the calibration loop from CalculateItemparameters with its own thread
        /// pool, keeping its state in the adif, bdif and cdif fields between calls. Calls should go
        /// in increasing i, and InitializeItemparameters must run first.
        /// </summary>
        public void IterateParameters(int i, int emCycles, string scoreMethod = "EAP")
        {
            var maxthreads = Environment.ProcessorCount * 2;
            var smartThreadPool = new SmartThreadPool(100000, maxthreads);
            if (i > emCycles)
            {
                return;
            }
            //recover previously thrown out respondents or items;
            if (i == emCycles - 2)
            {
                _calibratedRespondents = new bool[_scoredmatrix.Count()];
                _calibrationirtScores = new double?[_scoredmatrix.Count()];
                _calibratedItems = new bool[_a.Count()];
                adif = new double[_a.Count()];
                bdif = new double[_a.Count()];
                cdif = new double[_a.Count()];
            }
            //when all item parameters differences between two estimations fall under certain treshold stop the iteration
            if (i > 2 && i < emCycles - 2 && adif.Max() < 0.1 && bdif.Max() < 0.01 && cdif.Max() < 0.025)
            {
                // A converged cycle returns without rescoring persons or re-estimating items.
                return;
            }
            if (_itemNames.Any(n => !CalibrationItemExceptions.Contains(n)))
            {
                CalculateIRTScores(scoreMethod, 0);
            }
            int itemc = 0;
            foreach (string itemName in _itemNames)
            {
                if (i != emCycles - 2)
                {
                    if (CalibrationItemExceptions.Contains(itemName) ||
                        (i > 0 && adif[itemc] < 0.1 && bdif[itemc] < 0.01 && cdif[itemc] < 0.025))
                    {
                        _calibratedItems[itemc] = true;
                        itemc++;
                        continue;
                    }
                }
                adif[itemc] = Math.Abs(_adelta[itemc] - _a[itemc]);
                bdif[itemc] = Math.Abs(_bdelta[itemc] - _b[itemc]);
                cdif[itemc] = Math.Abs(_cdelta[itemc] - _c[itemc]);
                smartThreadPool.QueueWorkItem(CalculateItemparameter, itemName, itemc, false, !CalibrationItemExceptions.Contains(itemName));
                itemc++;
            }

            smartThreadPool.WaitForIdle();
            smartThreadPool.Shutdown();
        }
        /// <summary>
        /// Does the closing steps of CalculateItemparameters: it writes the estimates to the table,
        /// averages a and c across '@' groups, sets the O quality class and clears the respondent
        /// flags.
        /// </summary>
        public void FinalizeItemparameters(string scoreMethod = "EAP")
        {
            var itemc = 0;
            foreach (string name in _itemNames)
            {
                var selectName = "Name='" + name.Trim() + "'";
                var parameterRow = _itemparameters.Select(selectName)[0];
                if (CalibrationItemExceptions.Contains(name))
                {
                    itemc++;
                    continue;
                }
                parameterRow.SetField("a", Math.Round(_a[itemc], 2));
                parameterRow.SetField("b", Math.Round(_b[itemc], 2));
                parameterRow.SetField("c", Math.Round(_c[itemc], 2));
                parameterRow.SetField("Mean", Math.Round(_means[itemc], 2));
                parameterRow.SetField("Sigma", Math.Round(_sigmas[itemc], 2));
                parameterRow.AcceptChanges();
                itemc++;
            }
            var lastPrefix = "";
            foreach (var parameterrow in _itemparameters.Select("Convert(Key,'System.String')<>'' AND OK=True ").OrderBy(p => p.Field<string>("Name")))
            {
                var name = parameterrow.Field<string>("Name");
                var parts = name.Split('@');
                var prefix = parts[0];
                if (!name.Contains("@") || (CalibrationItemExceptions.Contains(name) || (prefix == lastPrefix) ||
                    parameterrow.IsNull("a") || parameterrow.IsNull("b") || parameterrow.IsNull("c"))
                    || !(_itemNames.Contains(parameterrow.Field<string>("Name").Trim())))
                    continue;
                var rows = _itemparameters.Select("Convert(Key,'System.String')<>'' AND OK=True AND Name LIKE '" + prefix + "@%'").OrderBy(p => p.Field<string>("Name"));
                var irps = new List<ItemResponseProbability>();
                foreach (var dataRow in rows)
                {
                    double thesecond;
                    if ((double.TryParse(dataRow.Field<string>("Name").Split('@')[1], out thesecond)))
                    {
                        var a = dataRow.Field<double>("a");
                        var c = dataRow.Field<double>("c");
                        irps.Add(new ItemResponseProbability() { A = a, C = c });
                    }
                }
                var averagea = irps.Select(p => p.A).Average();
                var averagec = irps.Select(p => p.C).Average();
                parameterrow.SetField("a", averagea);
                parameterrow.SetField("c", averagec);
                lastPrefix = prefix;
            }
            _itemparameters.AcceptChanges();
            _itemparameters.Columns["O"].ReadOnly = false;
            foreach (DataRow parameterRow2 in _itemparameters.Rows)
            {
                if (!parameterRow2.IsNull("a") && !parameterRow2.IsNull("b") && !parameterRow2.IsNull("c"))
                {
                    if (parameterRow2.Field<double>("Discr") > 0.35 | parameterRow2.Field<double>("a") > .9)
                    {
                        parameterRow2.SetField("O", 0);
                    }
                    else if (parameterRow2.Field<double>("Discr") >= 0.1 | parameterRow2.Field<double>("a") >= 0.15 | Math.Abs(parameterRow2.Field<double>("b")) > 2.5)
                    {
                        parameterRow2.SetField("O", 1);
                    }
                    else
                    {
                        parameterRow2.SetField("O", 2);
                    }
                    if (parameterRow2.Field<double>("Discr") < 0.1 | parameterRow2.Field<double>("a") < 0.15 | parameterRow2.Field<double>("b") > 3 | parameterRow2.Field<double>("b") < -4)
                    {
                        parameterRow2.SetField("O", 2);
                    }
                }
            }
            _itemparameters.AcceptChanges();
            _calibratedRespondents = new bool[_scoredmatrix.Count()];
            _calibrationirtScores = new double?[_scoredmatrix.Count()];
        }

        /// <summary>
        /// Produces the final IRT scores. Without covariates it runs one CalculateIRTScores pass.
        /// With continuous or categorical covariates it first scores everyone, regresses those
        /// scores on factor scores of the covariates, and then rescores each respondent conditioned
        /// on the predicted mean. In both paths the caller's responseData is emptied.
        /// </summary>
        public void CalculateAdvancedScores(DataTable responseData, string weightVar, string scoreMethod, string[] continuousVariables, string[] categoricalVariables, double minVariance, int nPVs, string[] missingvaluesCov, bool final = true)
        {
            if (_nPvs != nPVs)
            {
                nPVs = _nPvs;
            }
            // CalculateIRTScores rebuilds _nodes when finalScores is true, and the private
            // overload always does, so this 15-node grid of median b ± 2 IQR, with bounds at ± 3
            // IQR, serves the non-final call in the else branch.
            var nd = 15;
            _nodes = new double[nd];
            var sortedB = _b.OrderBy(value => value);
            var bsize = _b.Length;
            var iqrange = sortedB.ElementAt((int)Math.Round(bsize * 0.75)) -
                          sortedB.ElementAt((int)Math.Round(bsize * .25));
            var medb = sortedB.ElementAt((int)Math.Round(bsize * .5));
            _upper = medb + 3 * iqrange;
            _lower = medb - 3 * iqrange;
            var start = medb - 2 * iqrange;
            var end = medb + 2 * iqrange;
            var inc = (end - start) / (nd - 1);
            for (int i = 0; i < nd; i++)
            {
                _nodes[i] = start + (inc * i);
            }
            if (continuousVariables.Length > 0 || categoricalVariables.Length > 0)
            {
                // A first final pass gives the IRT scores that the regression uses as its outcome.
                CalculateIRTScores(scoreMethod, 0, true);
                double[][] regressionResult = new double[_scores.Count][];
                int i;
                for (i = 0; i < _scores.Count; i++)
                {
                    regressionResult[i] = new double[2];
                    regressionResult[i][0] = _scores[i][_scorePositions["IRTscore"]];
                    regressionResult[i][1] = _weights[i];
                }
                GeneralMatrix beta = new DotNetMatrix.GeneralMatrix(regressionResult);
                // After the transpose, row 0 holds the scores and row 1 the weights, with one
                // column per respondent.
                beta = beta.Transpose();// first row are scores and second one are weights
                //columns are respondents and rows are scores
                DataTable variables = responseData.DefaultView.ToTable(false,
                    responseData.Columns.Contains(weightVar)
                        ? continuousVariables.Concat(categoricalVariables).Concat(new[] { weightVar }).ToArray()
                        : continuousVariables.Concat(categoricalVariables).ToArray());

                // Categorical covariates are expanded by DataPreparation.Dichotomize before
                // missing handling.
                if (categoricalVariables.Length > 0)
                {
                    DataPreparation.Dichotomize(ref variables, categoricalVariables);
                }
                // dichotimize categorical variables
                if (responseData.Columns.Contains(weightVar))
                {
                    // The weight column goes along to DataPreparation.RMissingAndStandardize when
                    // it exists and is removed afterwards, so it never becomes a predictor.
                    DataPreparation.RMissingAndStandardize(ref variables, missingvaluesCov, weightVar);
                }
                else
                {
                    DataPreparation.RMissingAndStandardize(ref variables, missingvaluesCov);
                }
                if (variables.Columns.Contains(weightVar))
                {
                    variables.Columns.Remove(weightVar);
                }

                _xvars = new GeneralMatrix(variables);
                // minVariance is given as a percent: 80 becomes 0.8.
                VarianceAnalysis varianceAnalysis = new VarianceAnalysis(_xvars.Array, minVariance / 100.0);
                double[][] factorscores = varianceAnalysis.FactorScores();
                // The regression is weighted by the respondent weights.
                Regression regression = new Regression(factorscores, beta.Array[0], beta.Array[1]);//scores and weights
                // A column of ones is appended last, so predictors × Beta in CalculateIRTScores
                // pairs Beta's entries with these columns in order, with the ones column last.
                factorscores = new DotNetMatrix.GeneralMatrix(factorscores).AddColumn(new DotNetMatrix.GeneralMatrix(factorscores.Count(), 1, 1)).Array;// add intercept to variable scores
                beta.Dispose();
                // The caller's response table is emptied here.
                responseData.Clear();
                responseData.AcceptChanges();

                // Final scoring uses 51 nodes, other passes 15; the prediction error passed on is
                // fixed at 1.
                nd = final ? 51 : 15;
                CalculateIRTScores(nd, nPVs, factorscores, regression.Beta, 1, final);
            }
            else
            {
                responseData.Clear();
                responseData.AcceptChanges();
                CalculateIRTScores(scoreMethod, nPVs, final);
            }
        }
        /// <summary>
        /// Fixes the plausible-value count and then builds every derived score slot: it runs
        /// Getdescriptives, appends a ZScore for each row, and reserves zeroed IRTscore, IRTerror,
        /// IRTskew, IRTkurt, TrueScore and nPVs PV slots. It must run once, after SetupData and
        /// before any IRT method, because those methods look up these keys and a second call would
        /// add duplicate keys.
        /// </summary>
        public void Calculatederivedscores(int nPVs)
        {
            _nPvs = nPVs;
            Getdescriptives();
            _scorePositions.Add("ZScore", _scorePositions.Count);
            NormalDist norm = new NormalDist(0, 1);
            for (int i = 0; i < _scores.Count; i++)
            {
                // ZScore is the inverse normal of the percentile as a fraction: a percentile of 50
                // gives 0, and 84.13 gives about 1.0.
                _scores.ElementAt(i).Add(Math.Round(norm.NormInv(_scores.ElementAt(i).ElementAt(_scorePositions["Percentile"]) / 100), 3));
                _scores.ElementAt(i).Add(0.0); //IRT score
                _scores.ElementAt(i).Add(0.0);//IRT error
                _scores.ElementAt(i).Add(0.0);//IRT skew
                _scores.ElementAt(i).Add(0.0);//IRT kurtosis
                _scores.ElementAt(i).Add(0.0);//TrueScore
            }
            // These positions follow ZScore in the same order in which the five zeros were
            // appended.
            _scorePositions.Add("IRTscore", _scorePositions.Count);
            _scorePositions.Add("IRTerror", _scorePositions.Count);
            _scorePositions.Add("IRTskew", _scorePositions.Count);
            _scorePositions.Add("IRTkurt", _scorePositions.Count);
            _scorePositions.Add("TrueScore", _scorePositions.Count);
            // PV0, PV1 and so on are appended after TrueScore, which is the column order
            // GetPersonResults expects.
            for (int i = 0; i < nPVs; i++)
            {
                _scorePositions.Add("PV" + i.ToString(), _scorePositions.Count);
                for (int j = 0; j < _scores.Count; j++)
                {
                    _scores.ElementAt(j).Add(0.0);//variables for plausible vales
                }
            }
        }


        /// <summary>
        /// Prepares every per-run field: it selects the items, scores the responses and sets
        /// weights, nParams and ids. Later methods depend on the state built here.
        /// </summary>
        public void SetupData(DataTable responseData, DataTable itemData,
            string weightVar, string[] missingvalues, string scoreMethod, double nParams, string idVar)
        {
            List<string> symbols = new List<string>();
            foreach (DataRow parameter in itemData.Select().OrderBy(r => r.Field<string>("Name")))
            {
                // Only items flagged OK with a non-null key containing no ';' are candidates.
                if (parameter.Field<object>("Key") != null)
                {
                    if (parameter.Field<bool>("OK") &&
                        !parameter.Field<object>("Key").ToString().Contains(";"))
                    {
                        symbols.Add(parameter["Name"].ToString().Trim());
                    }
                }
            }
            List<string> columns =
                responseData.Columns.Cast<DataColumn>().Select(col => col.ColumnName.Trim()).ToList();
            // Items are those candidates whose trimmed name matches a trimmed response column, in
            // sorted order.
            _itemNames =
                (from s in symbols.Intersect(columns)
                 orderby s
                 select s).ToList();
            // With no matching items the method returns before any other field is set.
            if (_itemNames.Count <= 0)
            {
                return;
            }
            _missingvalues = missingvalues;
            // A copy is kept, so the results in GetItemParameters are separate from the caller's
            // itemData.
            _itemparameters = itemData.Copy();
            //getting all scores in -1,0,1 format
            Score(responseData);
            // One quadrature slot per respondent, created on demand by the scorers.
            _responseQuadratures = new ResponseQuadrature[_scoredmatrix.Count()];
            _weights = new double[responseData.Rows.Count];
            if (responseData.Columns.Contains(weightVar))
            {
                var temptable = responseData.DefaultView.ToTable("Responses", false, new string[] { weightVar });
                for (int i = 0; i < _scoredmatrix.Count(); i++)
                {
                    // Negative weights are clamped to 0, and CalculateItemparameter skips
                    // zero-weight respondents.
                    _weights[i] = Math.Max(0, Convert.ToDouble(temptable.Rows[i].Field<object>(0)));
                }
            }
            else
            {
                for (int i = 0; i < _scoredmatrix.Count(); i++)
                {
                    _weights[i] = 1;
                }
            }
            _nParams = nParams;
            // An empty idVar falls back to the column name "UniqueIdentifer".
            _idVar = idVar == "" ? "UniqueIdentifer" : idVar;
            _ids = new string[responseData.Rows.Count];
            if (responseData.Columns.Contains(_idVar))
            {
                for (int i = 0; i < _ids.Count(); i++)
                {
                    _ids[i] = responseData.Rows[i].Field<object>(_idVar).ToString();
                }
            }
            else
            {
                for (int i = 0; i < _ids.Count(); i++)
                {
                    // Without an id column the ids are zero-based row numbers.
                    _ids[i] = i.ToString();
                }
            }
        }
        /// <summary>
        /// Converts each respondent's IRT score into an expected percent-correct under the
        /// three-parameter logistic model, stores it as TrueScore, and widens the theta range used
        /// by CalculateInformation.
        /// </summary>
        public void CalculateTrueScores()
        {
            // Distinct keyed, OK rows with a > 0, which excludes the a = -1 marker given to
            // extreme items.
            var aparameterrows = _itemparameters.DefaultView.ToTable(true, new[] { "Key", "OK", "a", "b", "c", "Name" }).Select("Convert(Key,'System.String')<>'' AND OK=True AND a>0");
            foreach (List<double> personranks in _scores)
            {
                double theta = personranks[_scorePositions["IRTscore"]];
                // Non-finite scores are skipped, so those rows keep their earlier TrueScore.
                if (double.IsNaN(theta) || double.IsInfinity(theta))
                {
                    continue;
                }
                double psum = 0;
                double nsum = 0;
                _minIrTscore = Math.Min(_minIrTscore, theta);
                _maxIrTscore = Math.Max(_maxIrTscore, theta);
                foreach (var parameterRow in aparameterrows)
                {
                    if (!parameterRow.IsNull("a") && !parameterRow.IsNull("b") && !parameterRow.IsNull("c")
                        && (_itemNames.Contains(parameterRow.Field<string>("Name").Trim())))
                    {
                        // Example: theta 0 with a = 1, b = 0 and c = 0.2 gives 0.2 + 0.8/2 = 0.6.
                        double value = parameterRow.Field<double>("c") +
                                       ((1.0 - parameterRow.Field<double>("c")) /
                                            (1 + Math.Exp(-1.7 * parameterRow.Field<double>("a") * ((theta - parameterRow.Field<double>("b"))))));
                        if (double.IsNaN(value))
                        {
                            continue;
                        }
                        var itemname = parameterRow.Field<string>("Name");
                        // For '@' items the probability is weighted by the numeric suffix: Q@2
                        // with p = 0.6 adds 1.2 to psum and 2 to nsum. A suffix that fails to
                        // parse counts as 0 and adds nothing.
                        if (itemname.Contains("@"))
                        {
                            double thesecond;
                            double.TryParse(itemname.Split('@')[1], out thesecond);
                            psum += value * thesecond;
                            nsum += thesecond;
                        }
                        else
                        {
                            psum += value;
                            nsum += 1;
                        }
                    }
                }
                // The expected proportion times 100, rounded to five decimals; with no usable
                // items this is 0/0.
                personranks[_scorePositions["TrueScore"]] = Math.Round(psum / nsum * 100, 5);
            }
        }

        /// <summary>
        /// Builds a 30-row table of test information over evenly spaced theta values between
        /// _minIrTscore and _maxIrTscore. It sums single-item information for plain items and a
        /// grouped computation for each '@' prefix, and stores the result for GetInformation.
        /// </summary>
        public void CalculateInformation()
        {
            DataTable info = new DataTable("Test");
            DataColumn column;
            column = new DataColumn("Score");
            column.DataType = System.Type.GetType("System.Double");
            info.Columns.Add(column);
            column = new DataColumn("Information");
            column.DataType = System.Type.GetType("System.Double");
            info.Columns.Add(column);
            object[] objs = new object[2];
            for (int i = 0; i < 30; i++)
            {
                // With the default range of -4 to 4, the points are 8/29 ≈ 0.276 apart and include
                // both ends.
                double theta = _minIrTscore + ((_maxIrTscore - _minIrTscore) / 29 * i);
                objs[0] = theta;
                double sum = 0;
                // The list of handled prefixes restarts for each theta point, so every group is
                // counted once per point.
                List<string> keys = new List<string>();
                foreach (DataRow parameterRow in _itemparameters.Select("Convert(Key,'System.String')<>'' AND OK=True ").OrderBy(p => p.Field<string>("Name")))
                {
                    if (parameterRow.IsNull("a") || parameterRow.IsNull("b") || parameterRow.IsNull("c") ||
                        !_itemNames.Contains(parameterRow.Field<string>("Name").Trim()))
                    {
                        continue;
                    }
                    var a = parameterRow.Field<double>("a");
                    var b = parameterRow.Field<double>("b");
                    var c = parameterRow.Field<double>("c");
                    if (double.IsNaN(a) || double.IsNaN(b) || double.IsNaN(c))
                    {
                        continue;
                    }
                    if (a <= 0.0)
                    {
                        continue;
                    }
                    var name = parameterRow.Field<string>("Name");
                    if (name.Contains("@"))
                    {
                        string key0 = name.Split('@')[0];
                        if (keys.Contains(key0))
                        {
                            continue;
                        }
                        else
                        {
                            keys.Add(key0);
                        }
                        // The whole group is computed when its first row is met; later rows of the
                        // same prefix are skipped through keys.
                        var norminvkeys = _itemparameters.Select("Convert(Key,'System.String')<>'' AND OK=True AND Name LIKE '" + key0 + "@%'").OrderBy(p => p.Field<string>("Name"));
                        var irps = new List<ItemResponseProbability>();
                        foreach (var dataRow in norminvkeys)
                        {
                            double thesecond;
                            if (!(double.TryParse(dataRow.Field<string>("Name").Split('@')[1], out thesecond)))
                            {
                                continue;
                            }
                            a = dataRow.Field<double>("a");
                            b = dataRow.Field<double>("b");
                            c = dataRow.Field<double>("c");
                            if (double.IsNaN(a) || double.IsNaN(b) || double.IsNaN(c))
                            {
                                continue;
                            }
                            if (a <= 0.0)
                            {
                                continue;
                            }
                            // Pr stores the squared logistic probability, and Score holds the
                            // numeric suffix.
                            irps.Add(new ItemResponseProbability() { A = a, B = b, C = c, Name = dataRow.Field<string>("Name"), Pr = Math.Pow((c + (1.0 - c) / (1 + Math.Exp(-1.7 * a * (theta - b)))), 2), Score = thesecond, Theta = theta });
                        }
                        // An extra entry with Pr = 1 and Score = 0 is added; its A is 0.
                        irps.Add(new ItemResponseProbability() { Pr = 1.0, Score = 0 });
                        double keyTotal = 0;
                        foreach (var item in irps)
                        {
                            // Each entry is paired with the entry of next higher Score. Its
                            // contribution is (1.7a)² times the squared difference of their
                            // Pr(1-Pr) terms over the difference of their Pr; the top entry uses
                            // its own term over its own Pr.
                            var oneup = irps.OrderBy(p => p.Score).FirstOrDefault(p => p.Score > item.Score);
                            var subpart = oneup != null ? (Math.Pow((item.Pr * (1 - item.Pr) - (oneup.Pr * (1 - oneup.Pr))), 2)) :
                        (Math.Pow((item.Pr * (1 - item.Pr)), 2));
                            var inform = oneup != null ? (Math.Pow(-1.7 * item.A, 2) * (subpart) / (item.Pr - oneup.Pr)) :
                        (Math.Pow(-1.7 * item.A, 2) * (subpart) / item.Pr);
                            keyTotal += inform;
                        }
                        sum += keyTotal;
                    }
                    else
                    {
                        var pr = c + (1.0 - c) / (1 + Math.Exp(-1.7 * a * (theta - b)));
                        // Single-item information is 1.7²a² times (1-P)/P times ((P-c)/(1-c))².
                        // Example: a = 1, b = 0, c = 0 at theta 0 gives P = 0.5 and 2.89 × 0.25 =
                        // 0.7225.
                        var i0 = Math.Pow(-1.7, 2) * Math.Pow(a, 2) * ((1.0 - pr) / pr) * Math.Pow((pr - c), 2) /
                                 Math.Pow(1.0 - c, 2);
                        sum += i0;
                    }
                }
                objs[1] = sum;
                DataRow row = info.NewRow();
                row.ItemArray = objs;
                info.Rows.Add(row);
                info.AcceptChanges();
            }
            _information = info.Copy();
        }

        /// <summary>
        /// Builds a fresh person-level table with the id, the weight, each item's score (-1 for
        /// missing) and every derived score, one row per respondent in _scores order. The derived
        /// columns are listed in the order _scorePositions was built, so Calculatederivedscores
        /// must have run with the current _nPvs.
        /// </summary>
        public DataTable GetPersonResults()
        {
            _scoredResponses = new DataTable("Scored");
            DataColumn column = _scoredResponses.Columns.Add("XWeight", System.Type.GetType("System.Double"));
            column.DefaultValue = 1;
            column.SetOrdinal(0);
            // Both columns are moved to ordinal 0 in turn, which leaves the id first and XWeight
            // second, matching respres[0] and respres[1].
            DataColumn idColumn = _scoredResponses.Columns.Add(_idVar, System.Type.GetType("System.String"));
            idColumn.SetOrdinal(0);
            for (int i = 0; i < _itemNames.Count; i++)
            {
                _scoredResponses.Columns.Add(_itemNames[i], System.Type.GetType("System.Double"));
            }
            _scoredResponses.Columns.Add("PercentScore", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("Missing", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("PercentError", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("RawZScore", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("Percentile", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("ZScore", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("IRTscore", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("IRTerror", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("IRTskew", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("IRTkurt", System.Type.GetType("System.Double"));
            _scoredResponses.Columns.Add("TrueScore", System.Type.GetType("System.Double"));
            for (var c = 0; c < _nPvs; c++)
            {
                _scoredResponses.Columns.Add("PV" + c, System.Type.GetType("System.Double"));
            }
            // Two leading columns, then the items, then one column per score position.
            var count = _itemNames.Count + _scorePositions.Count + 2;
            for (int rowc = 0; rowc < _scores.Count; rowc++)
            {
                object[] respres = new object[count];
                respres[0] = _ids[rowc];
                respres[1] = _weights[rowc];
                var tem = _scoredmatrix[rowc];
                // Item scores fill positions 2 to itemc - 1, and derived scores follow from itemc.
                int itemc = 2 + _itemNames.Count;
                for (int itm = 2; itm < itemc; itm++)
                {
                    respres[itm] = tem[itm - 2]; //copying item scores to a row
                }
                tem = _scores[rowc].ToArray();
                for (int score = itemc; score < itemc + _scorePositions.Count; score++)
                {
                    respres[score] = tem[score - itemc];
                }
                var row = _scoredResponses.NewRow();
                row.ItemArray = respres;
                _scoredResponses.Rows.Add(row);
                _scoredResponses.AcceptChanges();
            }
            // Level is added after the rows are filled, with a default of 1.
            _scoredResponses.Columns.Add(new DataColumn() { ColumnName = "Level", DataType = typeof(double), DefaultValue = 1 });
            return _scoredResponses;
        }
        public DataTable GetItemParameters()
        {
            return _itemparameters;
        }

        /// <summary>
        /// The _dsc getters below read the Descriptive built in Getdescriptives, so they need
        /// Calculatederivedscores to have run first.
        /// </summary>
        public double GetMean()
        {
            return _dsc.Result.Mean;
        }

        public DataTable GetInformation()
        {
            return _information;
        }

        public double GetMedian()
        {
            return _dsc.Result.Median;
        }

        public double GetSkewness()
        {
            return _dsc.Result.Skewness;
        }

        public double GetStDev()
        {
            return _dsc.Result.StdDev;
        }

        public double GetKurtosis()
        {
            return _dsc.Result.Kurtosis;
        }
        public double GetIQR()
        {
            return _dsc.Result.IQR;
        }
        public double GetFirstQuartile()
        {
            return _dsc.Result.FirstQuartile;
        }
        public double GetThirdQuartile()
        {
            return _dsc.Result.ThirdQuartile;
        }
        public double GetGeometricMean()
        {
            return _dsc.Result.GeometricMean;
        }
        public double GetHarmonicMean()
        {
            return _dsc.Result.HarmonicMean;
        }
        public double GetPercentile(double p)
        {
            return _dsc.Result.Percentile(p);
        }
        /// <summary>
        /// Averages the stored ResponseRate over keyed rows flagged OK with a &gt; 0 and b &gt;
        /// -999 whose rate lies between 0 and 1, which drops the -9 and -999 markers. It returns 1
        /// when no row qualifies.
        /// </summary>
        public double GetResponseRate()
        {
            _itemparameters.AcceptChanges();
            double rate = 0;
            int count = 0;
            foreach (DataRow i in _itemparameters.Rows)
            {
                double r = i.Field<double>("ResponseRate");
                string key = System.Convert.ToString(i.Field<object>("Key"));
                bool isKey = i.Field<bool>("OK") && i.Field<double>("a") > 0 && i.Field<double>("b") > -999;
                if (!string.IsNullOrEmpty(key))
                {
                    if (isKey && r >= 0 && r <= 1)
                    {
                        rate += r;
                        count++;
                    }
                }
            }

            if (count <= 0)
            {
                return 1;
            }
            else
            {
                return rate / count;
            }
        }
    }
}
