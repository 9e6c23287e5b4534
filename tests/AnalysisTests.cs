using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PelreNo;
using PelreNo.Analysis;
using PelreNo.Resources;
using Xunit;

namespace Tests
{
    /// <summary>The Items, Factor, Scale, Bias, Levels, Equate and Select pages' computations.</summary>
    public class AnalysisTests : IDisposable
    {
        private readonly WizardTests _wizard = new WizardTests();

        public void Dispose() { _wizard.Dispose(); }

        [Fact]
        public void AnalyzeFillsTheItemsFactorAndScalePages()
        {
            using (Form3 form = WizardTests.Analyzed(Labels.radioButton2Text, _wizard.WriteResponses(400)))
            {
                DataRow[] items = form.ds.Tables[Labels.Items1].Select("Key='A'", "Name");
                Assert.Equal(10, items.Length);
                Assert.True(items.All(r => !r.IsNull("a") && !r.IsNull("PBis") && !r.IsNull("O")));
                Assert.True(items.First().Field<double>("b") < items.Last().Field<double>("b"));
                Assert.True(items.First().Field<double>("PVal") > items.Last().Field<double>("PVal"));
                Assert.Equal(400, form.ds.Tables["Scored"].Rows.Count);
                DataTable stats = form.ds.Tables["PercentScore_stats"];
                Assert.Equal(400m, stats.Select("Statistic='#Respondents'")[0]["Value"]);
                Assert.InRange(Convert.ToDouble(stats.Select("Statistic='Reliability'")[0]["Value"]), 0.5, 1);
                Assert.Equal(30, form.ds.Tables["Test"].Rows.Count);

                WizardTests.ShowPage(form, Labels.b4ItemAn);
                var grid = WizardTests.Member<DataGridView>(form, "dataGrid6");
                Assert.Equal(10, grid.Rows.Count);
                WizardTests.Call(form, "DataGrid6RowEnter", grid, new DataGridViewCellEventArgs(0, 2));
                DataTable analysis = form.ds.Tables["Item Analysis"];
                Assert.Equal(new[] { "A", "B", "C" }, analysis.Rows.Cast<DataRow>().Select(r => r.Field<string>("Response")));
                Assert.True(analysis.Rows[0].Field<double>("High") > analysis.Rows[0].Field<double>("Low"));
                Assert.NotEqual("", WizardTests.Member<RichTextBox>(form, "richTextBox2").Text);
                Assert.Contains("Q03", WizardTests.Member<ZedGraph.ZedGraphControl>(form, "zedGraphControl6").GraphPane.Title.Text);
            }
        }

        [Fact]
        public void FactorAnalysisOfOneDimensionalItemsFindsOneStrongFactor()
        {
            using (Form3 form = WizardTests.Analyzed(Labels.radioButton2Text, _wizard.WriteResponses(400)))
            {
                DataTable eigenvalues = form.ds.Tables["Eigenvalues"];
                Assert.Equal(10, eigenvalues.Rows.Count);
                Assert.True(eigenvalues.Rows[0].Field<double>("Eigenvalue") > 2 * eigenvalues.Rows[1].Field<double>("Eigenvalue"));
                DataTable pattern = form.ds.Tables["PatternMatrix"];
                Assert.Equal(11, pattern.Columns.Count);
                Assert.True(form.ds.Tables[Labels.Items1].Select("Key='A'").All(r => r.Field<double>("Loading") > 0.3 && r.Field<int>("F") == 0));
                WizardTests.ShowPage(form, Labels.b5Validity);
                WizardTests.Call(form, "DataGrid8RowEnter", form, new DataGridViewCellEventArgs(0, 0));
                Assert.Equal(Labels.factGood, WizardTests.Member<RichTextBox>(form, "richTextBox1").Text);
            }
        }

        private static DataRow Item(double pval, double b, int light, string key = "A")
        {
            DataTable items = TestData.Items();
            DataRow row = items.Rows[0];
            row["Key"] = key; row["PVal"] = pval; row["b"] = b; row["O"] = light;
            return row;
        }

        private static DataTable Distractors(params object[][] rows)
        {
            var table = new DataTable("Item Analysis");
            table.Columns.Add("Response", typeof(string));
            foreach (string group in new[] { "Low", "Middle", "High", "Total" }) table.Columns.Add(group, typeof(double));
            foreach (object[] row in rows) table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void AdviceFollowsTheItemsStatistics()
        {
            DataTable good = Distractors(new object[] { "A", 30.0, 60.0, 90.0, 60.0 }, new object[] { "B", 40.0, 20.0, 5.0, 20.0 }, new object[] { "C", 30.0, 20.0, 5.0, 20.0 });
            Assert.Equal(Labels.excellent, SingleItemAnalysis.Advice(Item(0.6, 0, 0), good, new string[0]));
            Assert.Contains(Labels.appropriateHigh, SingleItemAnalysis.Advice(Item(0.3, 1.5, 1), good, new string[0]));

            DataTable miskeyed = Distractors(new object[] { "A", 30.0, 30.0, 20.0, 27.0 }, new object[] { "B", 20.0, 50.0, 78.0, 50.0 }, new object[] { "C", 50.0, 20.0, 2.0, 23.0 });
            string advice = SingleItemAnalysis.Advice(Item(0.27, 0, 2), miskeyed, new string[0]);
            Assert.Contains(Labels.miskey + "B", advice);
            Assert.Contains(Labels.confusing, advice);

            DataTable easy = Distractors(new object[] { "A", 80.0, 95.0, 99.0, 92.0 }, new object[] { "B", 18.0, 4.0, 1.0, 6.0 }, new object[] { "C", 2.0, 1.0, 0.0, 2.0 }, new object[] { "9", 0.0, 0.0, 0.0, 0.0 });
            advice = SingleItemAnalysis.Advice(Item(0.92, -2, 1), easy, new[] { "9" });
            Assert.Contains(Labels.tooEasy, advice);
            Assert.Contains(Labels.appropriateLow, advice);
            Assert.Contains(Labels.plausibleDistractors, advice);
        }
    }
}
