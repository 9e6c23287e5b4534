using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Calculator;
using Xunit;

namespace Tests
{
    public class CalculatorTests
    {
        [Fact]
        public void PsychometricsScoresAndCalibratesGeneratedResponses()
        {
            var responses = TestData.Responses(400);
            var psychometrics = new Psychometrics { CalibrationItemExceptions = new List<string>() };
            psychometrics.SetupData(responses, TestData.Items(), "Weight", new string[0], "EAP", 2, "ID");
            psychometrics.Calculatederivedscores(0);
            psychometrics.CalculateItemparameters(10, "EAP");
            psychometrics.CalculateAdvancedScores(responses.Copy(), "Weight", "EAP", new string[0], new string[0], 90, 0, new string[0]);
            psychometrics.CalculateTrueScores();
            psychometrics.CalculateInformation();

            DataTable items = psychometrics.GetItemParameters();
            DataTable persons = psychometrics.GetPersonResults();
            double[] b = items.Select("", "Name").Select(r => r.Field<double>("b")).ToArray();
            Assert.Equal(400, persons.Rows.Count);
            Assert.True(b.First() < b.Last(), string.Join(",", b));
            Assert.True(items.Select("", "Name").First().Field<double>("PVal") > items.Select("", "Name").Last().Field<double>("PVal"));
            var scores = persons.Rows.Cast<DataRow>().Select(r => (r.Field<double>("PercentScore"), r.Field<double>("IRTscore"))).ToList();
            Assert.True(scores.Where(s => s.Item1 > 80).Average(s => s.Item2) > scores.Where(s => s.Item1 < 20).Average(s => s.Item2));
        }
    
        [Fact]
        public void DescriptiveWeighsEachValue()
        {
            var d = new Descriptive(new[] { 2.0, 4.0 }, new[] { 1.0, 3.0 });
            Assert.Equal(3.5, d.Result.Mean, 6);
            Assert.Equal(4.0, d.Result.Max);
            Assert.Equal(Math.Pow(2 * 4 * 4 * 4, 0.25), d.Result.GeometricMean, 6);
            Assert.Equal(2 + 2 / 3.0, d.Result.Median, 6);
            var quartiles = new Descriptive(new[] { 4.0, 1, 3, 2 }).Result;
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { quartiles.FirstQuartile, quartiles.Median, quartiles.ThirdQuartile });
        }

        [Fact]
        public void BetaDistFromMomentsRecoversBeta2And3()
        {
            // Beta(2, 3) on 0..1: mean 0.4, sd 0.2, skewness 2/7, kurtosis 3 - 9/14.
            var beta = new BetaDist(0.4, 0.2, 2 / 7.0, 3 - 9 / 14.0);
            Assert.Equal(0.3 * 0.7 * 0.7 * 12, beta.getPDFvalue(0.3), 6);
            Assert.Equal(0.9 * 0.1 * 0.1 * 12, beta.getPDFvalue(0.9), 6);
        }

        [Fact]
        public void GroupedDescriptivesGivesWeightedMeansOfFilteredGroups()
        {
            var table = new DataTable();
            table.Columns.Add("g", typeof(int)); table.Columns.Add("x", typeof(double)); table.Columns.Add("w", typeof(double));
            table.Rows.Add(1, 2.0, 1.0); table.Rows.Add(1, 4.0, 3.0); table.Rows.Add(2, 10.0, 1.0);
            table.Rows.Add(2, 99.0, 0.0); table.Rows.Add(3, 5.0, 1.0);
            DataTable means = new GroupedDescriptives().descriptives(table, "w", "x", "g", "out", "g<3");
            Assert.Equal(new[] { 1, 2 }, means.Rows.Cast<DataRow>().Select(r => r.Field<int>("g")));
            Assert.Equal(3.5, means.Rows[0].Field<double>("mean"), 6);
            Assert.Equal(0.75, means.Rows[0].Field<double>("variance"), 6);
            Assert.Equal(10.0, means.Rows[1].Field<double>("mean"), 6);
            Assert.Equal(1, means.Rows[1].Field<int>("ncases"));
            Assert.Equal(Math.Sqrt(0.75 / 2), means.Rows[0].Field<double>("semean"), 6);
            Assert.ThrowsAny<Exception>(() => new GroupedDescriptives().descriptives(table, "w", "nosuch", "g", "out", "g<3"));
        }

        [Fact]
        public void RegressionRecoversALineAndWeightsCount()
        {
            double[][] x = { new[] { 0.0 }, new[] { 1.0 }, new[] { 2.0 }, new[] { 3.0 } };
            var fit = new Regression(x, new[] { 1.0, 3.0, 5.0, 7.0 }, new[] { 1.0, 1.0, 1.0, 1.0 });
            Assert.Equal(new[] { 2.0, 1.0 }, fit.Beta.Select(b => Math.Round(b, 6)));
            Assert.Equal(1.0, fit.Rsquared, 6);
            var weighted = new Regression(x, new[] { 0.0, 0.0, 0.0, 10.0 }, new[] { 1.0, 1.0, 1.0, 0.0 });
            Assert.Equal(0.0, weighted.Beta[0], 6);
        }

        [Fact]
        public void SmoothersGiveADensityOverTheNodes()
        {
            var random = new Random(3);
            double[] x = Enumerable.Range(0, 300).Select(i => TestData.Normal(random)).ToArray();
            double[] w = Enumerable.Repeat(1.0, x.Length).ToArray();
            foreach (DataTable smooth in new[] { new KernelSmoother(x, w).GetSmoother(), new FiniteMixtures(x, w).GetSmoother() })
            {
                double[] density = smooth.Rows.Cast<DataRow>().Select(r => r.Field<double>("Distribution")).ToArray();
                Assert.Equal(1.0, density.Sum(), 3);
                Assert.True(density[density.Length / 2] > density[0] && density[density.Length / 2] > density.Last());
            }
            var table = new DataTable();
            table.Columns.Add("x", typeof(double)); table.Columns.Add("w", typeof(double));
            table.Rows.Add(1.0, 1.0);
            Assert.ThrowsAny<Exception>(() => new FiniteMixtures(table, "x", "nosuch"));
            Assert.ThrowsAny<Exception>(() => new FiniteMixtures(table, "nosuch", "w", 1));
        }

        [Fact]
        public void ScoreEstimatorRanksResponsePatterns()
        {
            double[] nodes = Enumerable.Range(0, 41).Select(i => -4 + i * 0.2).ToArray();
            Func<double[], ScoreEstimator> estimate = responses => new ScoreEstimator(
                Enumerable.Repeat(1.0, 10).ToArray(), TestData.B, new double[10], responses,
                Enumerable.Range(0, 10).Select(TestData.ItemName).ToArray(),
                new Calculator.Models.ResponseQuadrature { ItemNodeLikelihoods = new double[10][] },
                new bool[10], nodes, -6, 6);
            var low = estimate(new[] { 1.0, 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            var high = estimate(new[] { 1.0, 1, 1, 1, 1, 1, 1, 1, 0, -1 });
            Assert.True(high.EAPEstimate > low.EAPEstimate + 1);
            Assert.True(Math.Abs(high.MLEstimate - high.EAPEstimate) < 1);
            double pv = high.PlausibleValue;
            Assert.InRange(pv, -6.012, 6.012);
            var errorFirst = estimate(new[] { 1.0, 1, 1, 1, 1, 1, 1, 1, 0, -1 });
            Assert.True(errorFirst.MLError > 0);
            Assert.Equal(high.MLEstimate, errorFirst.MLEstimate, 3);

            // An item that no examinee below 0 answers correctly leaves no posterior weight there.
            var step = new ScoreEstimator(new[] { 1000.0, 1.0 }, new[] { 0.0, -3.0 }, new double[2], new[] { 1.0, 1.0 },
                new[] { "Q01", "Q02" }, new Calculator.Models.ResponseQuadrature { ItemNodeLikelihoods = new double[2][] },
                new bool[2], nodes, -6, 6);
            Assert.True(step.EAPEstimate > 1, step.EAPEstimate.ToString());
        }

        [Fact]
        public void ItemsAbsentFromTheResponsesOrUnscoredLeaveTheOthersAsTheyAre()
        {
            var responses = TestData.Responses(400);
            Func<DataTable, DataTable> calibrate = items =>
            {
                var psychometrics = new Psychometrics { CalibrationItemExceptions = new List<string>() };
                psychometrics.SetupData(responses, items, "Weight", new string[0], "EAP", 3, "ID");
                psychometrics.Calculatederivedscores(0);
                psychometrics.CalculateItemparameters(4, "EAP");
                return psychometrics.GetItemParameters();
            };
            DataTable plain = calibrate(TestData.Items());
            DataTable extra = TestData.Items();
            extra.Rows.Add(extra.NewRow().Also(r => { r["OK"] = false; r["Name"] = "ID"; }));
            extra.Rows.Add(extra.NewRow().Also(r => { r["OK"] = true; r["Name"] = "Q00"; r["Key"] = "B"; }));
            extra = calibrate(extra);
            foreach (DataRow item in plain.Rows)
            {
                DataRow same = extra.Select("Name='" + item["Name"] + "'")[0];
                Assert.Equal(item.Field<double>("PVal"), same.Field<double>("PVal"));
                Assert.Equal(item.Field<double>("c"), same.Field<double>("c"));
            }
        }

        [Fact]
        public void BackgroundVariablesConditionTheIrtScores()
        {
            var responses = TestData.Responses(300);
            Func<string[], double[]> scores = covariates =>
            {
                var psychometrics = new Psychometrics { CalibrationItemExceptions = new List<string>() };
                psychometrics.SetupData(responses, TestData.Items(), "Weight", new string[0], "EAP", 2, "ID");
                psychometrics.Calculatederivedscores(0);
                psychometrics.CalculateItemparameters(4, "EAP");
                psychometrics.CalculateAdvancedScores(responses.Copy(), "Weight", "EAP", covariates, new string[0], 90, 0, new string[0]);
                return psychometrics.GetPersonResults().Rows.Cast<DataRow>().Select(r => r.Field<double>("IRTscore")).ToArray();
            };
            double[] plain = scores(new string[0]), conditioned = scores(new[] { "Group" });
            Assert.DoesNotContain(conditioned, double.IsNaN);
            Assert.True(plain.Zip(conditioned, (p, c) => Math.Abs(p - c) > 1e-6).Count(d => d) > 150);
        }

        [Fact]
        public void VarianceAnalysisFindsTwoFactors()
        {
            var random = new Random(5);
            double[][] list = Enumerable.Range(0, 300).Select(i =>
            {
                double f1 = TestData.Normal(random), f2 = TestData.Normal(random);
                return new[] { f1, f1, f1, f2, f2, f2 }.Select(v => v + 0.3 * TestData.Normal(random)).ToArray();
            }).ToArray();
            var analysis = new VarianceAnalysis(list, 0);
            Assert.True(analysis.EigenValues()[1] > 1 && analysis.EigenValues()[2] < 0.5);
            double[][] loadings = analysis.VarmxLoadings();
            Assert.Equal(2, loadings[0].Length);
            int factorOfFirst = Math.Abs(loadings[0][0]) > Math.Abs(loadings[0][1]) ? 0 : 1;
            Assert.True(Math.Abs(loadings[1][factorOfFirst]) > 3 * Math.Abs(loadings[1][1 - factorOfFirst]));
            Assert.True(Math.Abs(loadings[4][1 - factorOfFirst]) > 3 * Math.Abs(loadings[4][factorOfFirst]));
            Assert.Equal(300, analysis.FactorScores().Length);
            Assert.Equal(2, new VarianceAnalysis(list, 0.6).VarmxLoadings()[0].Length);
        }

        [Fact]
        public void ReliabilityAndCovariancesOfASmallTable()
        {
            double[][] list = { new[] { 1.0, 2, 1 }, new[] { 2.0, 4, 3 }, new[] { 3.0, 3, 2 }, new[] { 4.0, 5, 5 } };
            Assert.Equal(0.9458128, new VarianceAnalysis(list, new[] { -1.0 }).IntraClass(), 6);
            var analysis = new VarianceAnalysis(list.Concat(new[] { new[] { -1.0, 9, 9 } }).ToArray(), new[] { -1.0 });
            var table = new DataTable();
            foreach (var name in new[] { "w", "x", "y", "z" }) table.Columns.Add(name, typeof(double));
            foreach (double[] row in list) table.Rows.Add(1.0, row[0], row[1], row[2]);
            table.Rows.Add(1.0, -1.0, 9.0, 9.0);
            Assert.Equal(1.25, analysis.Cov(table, "x", "x", "w"), 6);
            analysis.CovallDt(table, "x", new[] { "z", "y", "x" }, "w");
            Assert.Equal(new[] { 1.375, 1.0, 1.25 }, analysis.CovarianceMatrix()[2].Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void BackgroundVariablesAreDichotomizedAndStandardized()
        {
            var table = new DataTable();
            table.Columns.Add("age", typeof(string)); table.Columns.Add("sex", typeof(string)); table.Columns.Add("w", typeof(double));
            table.Rows.Add("10", "m", 1.0); table.Rows.Add("20", "f", 1.0); table.Rows.Add("99", "f", 2.0); table.Rows.Add("", "m", 1.0);
            DataPreparation.Dichotomize(ref table, new[] { "sex" });
            Assert.Equal(new[] { "age", "sex@f", "w" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            DataPreparation.RMissingAndStandardize(ref table, new[] { "99" }, "w");
            Assert.Equal(new[] { -1.0, 1.0, 0.0, 0.0 }, table.Rows.Cast<DataRow>().Select(r => Math.Round(r.Field<double>("age"), 6)));
            Assert.Equal(2.0, table.Rows[2].Field<double>("w"));
        }
    }
}
