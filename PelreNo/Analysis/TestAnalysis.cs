using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Calculator;
using PelreNo.Resources;

namespace PelreNo.Analysis
{
    /// <summary>
    /// The analysis that Analyze runs: scoring, item calibration and IRT scores through
    /// Calculator.Psychometrics, the test statistics, and the factor analysis of the scored items.
    /// </summary>
    public class TestAnalysis
    {
        public DataTable Items;
        public DataTable Scored;
        public DataTable Test;
        public DataTable Stats;
        public DataTable Eigenvalues;
        public DataTable PatternMatrix;

        /// <summary>
        /// Analyzes the keyed items (testitems) of items1 in the responses. Items named in fixedItems
        /// keep their a, b and c; missing lists the response codes that are not scored. step is told
        /// of each step as it starts.
        /// </summary>
        public static TestAnalysis Run(DataTable responses, DataTable items1, IEnumerable<string> testitems,
            string weight, string id, string[] missing, string scoreMethod, int nParameters,
            IEnumerable<string> fixedItems, Action<string> step)
        {
            var names = new HashSet<string>(testitems.Where(n => responses.Columns.Contains(n)));
            DataTable itemData = items1.Clone();
            foreach (DataRow row in items1.Rows)
            {
                if (names.Contains(Convert.ToString(row["Name"])))
                    itemData.ImportRow(row);
            }
            foreach (DataRow row in itemData.Rows)
            {
                row["OK"] = true;
                if (row.IsNull("c")) row["c"] = 0.0;
            }
            if (itemData.Rows.Count == 0)
                throw new InvalidOperationException(Labels.msgSpecifyKeys);

            var psychometrics = new Psychometrics { CalibrationItemExceptions = fixedItems.Where(names.Contains).ToList() };
            step(Labels.msgScoringResponses);
            psychometrics.SetupData(responses, itemData, weight, missing, scoreMethod, nParameters, id);
            psychometrics.Calculatederivedscores(0);
            step(Labels.msgEstimatingParameters);
            psychometrics.CalculateItemparameters(10, scoreMethod);
            step(Labels.msgIRTscaling);
            psychometrics.CalculateAdvancedScores(responses.Copy(), weight, scoreMethod, new string[0], new string[0], 90, 0, missing);
            step(Labels.msgEstimatingTrueScores);
            psychometrics.CalculateTrueScores();
            step(Labels.msgCalculatingTestInformation);
            psychometrics.CalculateInformation();

            var result = new TestAnalysis
            {
                Items = psychometrics.GetItemParameters(),
                Scored = psychometrics.GetPersonResults(),
                Test = psychometrics.GetInformation()
            };
            step(Labels.msgPerformingFactorAnalysis);
            double reliability = result.FactorAnalysis(names.OrderBy(n => n).ToArray());

            var stats = new DataTable("PercentScore_stats");
            stats.Columns.Add("Statistic", typeof(string));
            stats.Columns.Add("Value", typeof(decimal));
            AddStatistic(stats, "Mean", psychometrics.GetMean());
            AddStatistic(stats, "StDev", psychometrics.GetStDev());
            AddStatistic(stats, "Skewness", psychometrics.GetSkewness());
            AddStatistic(stats, "Kurtosis", psychometrics.GetKurtosis());
            AddStatistic(stats, "InterQuartileRange", psychometrics.GetIQR());
            AddStatistic(stats, "P-25", psychometrics.GetFirstQuartile());
            AddStatistic(stats, "Median", psychometrics.GetMedian());
            AddStatistic(stats, "P-75", psychometrics.GetThirdQuartile());
            AddStatistic(stats, "ResponseRate", psychometrics.GetResponseRate());
            AddStatistic(stats, "Reliability", reliability);
            AddStatistic(stats, "#Respondents", result.Scored.Rows.Count);
            AddStatistic(stats, "#Items", names.Count);
            AddStatistic(stats, "#OkayItems", result.Items.Select("O=0").Length);
            stats.AcceptChanges();
            result.Stats = stats;
            return result;
        }

        private static void AddStatistic(DataTable stats, string name, double value)
        {
            stats.Rows.Add(name, double.IsNaN(value) || double.IsInfinity(value) ? DBNull.Value : Math.Round((decimal)value, 4));
        }

        /// <summary>
        /// Factor analysis of the scored items (-1 is missing): "Eigenvalues" (Factor, Eigenvalue),
        /// "PatternMatrix" (Name, then the loading on each factor), and each item's Loading on the
        /// first factor with its light F (0 from 0.3, 1 from 0.15, else 2). Returns the
        /// internal consistency of the items.
        /// </summary>
        public double FactorAnalysis(string[] itemNames)
        {
            var analysis = new VarianceAnalysis(Scored, itemNames, "XWeight", new[] { -1.0 });
            double[] eigenvalues = analysis.EigenValues() ?? new double[0];
            double[][] vectors = analysis.Loadings();

            Eigenvalues = new DataTable("Eigenvalues");
            Eigenvalues.Columns.Add("Factor", typeof(int));
            Eigenvalues.Columns.Add("Eigenvalue", typeof(double));
            for (int f = 0; f < eigenvalues.Length; f++)
                Eigenvalues.Rows.Add(f + 1, eigenvalues[f]);

            PatternMatrix = new DataTable("PatternMatrix");
            PatternMatrix.Columns.Add("Name", typeof(string));
            for (int f = 0; f < eigenvalues.Length; f++)
                PatternMatrix.Columns.Add("Factor" + (f + 1), typeof(double));
            if (vectors != null && eigenvalues.Length > 0)
            {
                double orientation = Math.Sign(vectors.Sum(v => v[0])) < 0 ? -1 : 1;
                if (!Items.Columns.Contains("Loading")) Items.Columns.Add("Loading", typeof(double));
                if (!Items.Columns.Contains("F")) Items.Columns.Add("F", typeof(int));
                for (int i = 0; i < itemNames.Length; i++)
                {
                    var row = PatternMatrix.NewRow();
                    row["Name"] = itemNames[i];
                    for (int f = 0; f < eigenvalues.Length; f++)
                        row[f + 1] = Math.Round((f == 0 ? orientation : 1) * vectors[i][f] * Math.Sqrt(Math.Max(0, eigenvalues[f])), 3);
                    PatternMatrix.Rows.Add(row);
                    double loading = (double)row[1];
                    foreach (DataRow item in Items.Select("Name='" + itemNames[i].Replace("'", "''") + "'"))
                    {
                        item["Loading"] = loading;
                        item["F"] = Math.Abs(loading) >= 0.3 ? 0 : Math.Abs(loading) >= 0.15 ? 1 : 2;
                    }
                }
            }
            return analysis.IntraClass();
        }
    }
}
