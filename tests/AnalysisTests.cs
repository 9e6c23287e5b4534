using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calculator;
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
            using (Form3 form = Wizard.Analyzed(Labels.radioButton2Text, _wizard.WriteResponses(400)))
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

                Wizard.ShowPage(form, Labels.b4ItemAn);
                var grid = Wizard.Member<DataGridView>(form, "dataGrid6");
                Assert.Equal(10, grid.Rows.Count);
                Wizard.Call(form, "DataGrid6RowEnter", grid, new DataGridViewCellEventArgs(0, 2));
                DataTable analysis = form.ds.Tables["Item Analysis"];
                Assert.Equal(new[] { "A", "B", "C" }, analysis.Rows.Cast<DataRow>().Select(r => r.Field<string>("Response")));
                Assert.True(analysis.Rows[0].Field<double>("High") > analysis.Rows[0].Field<double>("Low"));
                Assert.NotEqual("", Wizard.Member<RichTextBox>(form, "richTextBox2").Text);
                Assert.Contains("Q03", Wizard.Member<ZedGraph.ZedGraphControl>(form, "zedGraphControl6").GraphPane.Title.Text);
            }
        }

        [Fact]
        public void ScalePageAddsRescaledIrtScores()
        {
            using (Form3 form = Wizard.Analyzed(Labels.radioButton1Text, _wizard.WriteResponses(300)))
            {
                DataTable scored = form.ds.Tables["Scored"];
                for (int i = 0; i < scored.Rows.Count; i += 2) scored.Rows[i]["XWeight"] = 3.0;
                Wizard.ShowPage(form, Labels.b13ScoresText);
                Wizard.Member<TextBox>(form, "textBoxNewName").Text = "Scale500";
                Wizard.Member<TextBox>(form, "textBoxMean").Text = "500";
                Wizard.Member<TextBox>(form, "textBoxSD").Text = "100";
                Wizard.Member<Button>(form, "btnCalculateScale").PerformClick();
                DescriptiveResult result = new Descriptive(scored.Rows.Cast<DataRow>().Select(r => r.Field<double>("Scale500")).ToArray(),
                    scored.Rows.Cast<DataRow>().Select(r => r.Field<double>("XWeight")).ToArray()).Result;
                Assert.Equal(500, result.Mean, 6);
                Assert.Equal(100, result.StdDev, 6);
                Assert.Contains(Wizard.Member<DataGridView>(form, "dataGrid5").Columns.Cast<DataGridViewColumn>(), c => c.DataPropertyName == "Scale500");

                Wizard.Member<RadioButton>(form, "rdoRescale").Checked = true;
                Wizard.Member<TextBox>(form, "textBoxNewName").Text = "Rescaled";
                Wizard.Member<Button>(form, "btnCalculateScale").PerformClick();
                Assert.All(scored.Rows.Cast<DataRow>(), r => Assert.Equal(500 + 100 * r.Field<double>("IRTscore"), r.Field<double>("Rescaled"), 9));
            }
        }

        [Fact]
        public void FactorAnalysisOfOneDimensionalItemsFindsOneStrongFactor()
        {
            using (Form3 form = Wizard.Analyzed(Labels.radioButton2Text, _wizard.WriteResponses(400)))
            {
                DataTable eigenvalues = form.ds.Tables["Eigenvalues"];
                Assert.Equal(10, eigenvalues.Rows.Count);
                Assert.True(eigenvalues.Rows[0].Field<double>("Eigenvalue") > 2 * eigenvalues.Rows[1].Field<double>("Eigenvalue"));
                DataTable pattern = form.ds.Tables["PatternMatrix"];
                Assert.Equal(11, pattern.Columns.Count);
                Assert.True(form.ds.Tables[Labels.Items1].Select("Key='A'").All(r => r.Field<double>("Loading") > 0.3 && r.Field<int>("F") == 0));
                Wizard.ShowPage(form, Labels.b5Validity);
                Wizard.Call(form, "DataGrid8RowEnter", form, new DataGridViewCellEventArgs(0, 0));
                Assert.Equal(Labels.factGood, Wizard.Member<RichTextBox>(form, "richTextBox1").Text);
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
    
        [Fact]
        public void DifMarksTheItemThatFavoursOneGroup()
        {
            using (Form3 form = Wizard.Open(Labels.radioButton2Text))
            {
                form.LoadResponses(_wizard.WriteResponses(2000, 1.0), "");
                Wizard.KeyAllItems(form);
                Wizard.Member<ComboBox>(form, "comboBoxId").SelectedItem = "ID";
                Wizard.Call(form, "BtnAnalyzeClick", form, EventArgs.Empty);
                Assert.True(form.ds.Tables["Scored"].Columns.Contains("ID"));
                Wizard.ShowPage(form, Labels.b6DIFText);
                var variable = Wizard.Member<ComboBox>(form, "comboBox7");
                variable.SelectedItem = "Group";
                Wizard.Call(form, "ComboBox7SelectionChangeCommitted", variable, EventArgs.Empty);
                Assert.Equal(new[] { 0, 1 }, form.ds.Tables["DifValues"].Rows.Cast<DataRow>().Select(r => r.Field<int>("PossibleValues")));
                Wizard.Member<TextBox>(form, "textBox7").Text = "1";
                Wizard.Member<TextBox>(form, "textBox8").Text = "0";
                Wizard.Call(form, "BtnCalculateClick", form, EventArgs.Empty);
                DataRow[] items = form.ds.Tables[Labels.Items1].Select("Key='A'", "Name");
                Assert.True(items[0].Field<double>("S-DIF") < -10);
                Assert.Equal(2, items[0].Field<int>("D"));
                Assert.True(items.Skip(1).All(r => r.Field<int>("D") == 0), string.Join(" ", items.Select(r => r["S-DIF"])));
                Wizard.Call(form, "DifAnalysisPlot", "0", "1", "Group", "Q01");
                var curves = Wizard.Member<ZedGraph.ZedGraphControl>(form, "zedGraphControl2").GraphPane.CurveList;
                Assert.True(Enumerable.Range(0, curves[0].Points.Count).Average(i => curves[0].Points[i].Y - curves[1].Points[i].Y) > 10);
            }
        }

        private static DataTable TwoLevelItems()
        {
            DataTable items = TestData.Items();
            for (int i = 0; i < items.Rows.Count; i++)
            {
                items.Rows[i]["b"] = TestData.B[i];
                items.Rows[i]["Level"] = i < 5 ? "1" : "2";
            }
            return items;
        }

        [Fact]
        public void CutScoresFollowTheThresholdAndRankExaminees()
        {
            DataTable items = TwoLevelItems();
            DataTable levels = PerformanceLevels.Table(items, 50);
            Assert.Equal(new[] { "1", "2" }, levels.Rows.Cast<DataRow>().Select(r => r.Field<string>("Level")));
            double cut1 = levels.Rows[0].Field<double>("CutScore"), cut2 = levels.Rows[1].Field<double>("CutScore");
            Assert.True(cut1 < cut2);
            Assert.Equal(50, PerformanceLevels.ExpectedPercent(items.Select("Level='1'"), cut1), 0);

            var scored = new DataTable("Scored");
            scored.Columns.Add("IRTscore", typeof(double));
            scored.Columns.Add("Level", typeof(double));
            foreach (double score in new[] { cut1 - 1, (cut1 + cut2) / 2, cut2 + 1 })
                scored.Rows.Add(score, 1.0);
            PerformanceLevels.Assign(scored, levels);
            Assert.Equal(new[] { 0.0, 1.0, 2.0 }, scored.Rows.Cast<DataRow>().Select(r => r.Field<double>("Level")));

            levels.Rows[0]["Threshold"] = 80.0;
            PerformanceLevels.UpdateCutScores(levels, items);
            Assert.True(levels.Rows[0].Field<double>("CutScore") > cut1 + 0.3);
        }

        [Fact]
        public void EquatingRecoversAShiftOfTheReferenceBank()
        {
            using (Form3 form = Wizard.Analyzed(Labels.radioButton3Text, _wizard.WriteResponses(400)))
            {
                DataTable reference = form.ds.Tables[Labels.Items1].Clone();
                foreach (DataRow row in form.ds.Tables[Labels.Items1].Select("Key='A'"))
                    reference.Rows.Add(row.ItemArray)["b"] = row.Field<double>("b") + 0.5;
                string file = Path.Combine(Path.GetTempPath(), "reference" + Guid.NewGuid().ToString("N") + ".csv");
                PelreNo.Misc.DataFiles.Save(reference, file);
                Wizard.ShowPage(form, Labels.b14ItemsText);
                form.LoadItemFile(file, "");
                File.Delete(file);
                Wizard.ShowPage(form, Labels.b8EquatingText);
                DataTable merged = form.ds.Tables["MergedItems"];
                Assert.Equal(10, merged.Rows.Count);
                Wizard.Call(form, "BtnEquateClick", form, EventArgs.Empty);
                var linking = Wizard.Member<Linking>(form, "_linking");
                Assert.Equal(0.5, linking.Intercept, 2);
                Assert.Equal(1.0, linking.Slope, 2);
                Assert.True(merged.Rows.Cast<DataRow>().All(r => r.Field<int>("L") == 0));
                Wizard.Call(form, "PlotLinkedItem", "Q02");
                Assert.Equal(3, Wizard.Member<ZedGraph.ZedGraphControl>(form, "zedGraphControl4").GraphPane.CurveList.Count);

                Wizard.Call(form, "BtnUpdateClick", form, EventArgs.Empty);
                DataRow item = form.ds.Tables[Labels.Items1].Select("Name='Q02'")[0];
                Assert.Equal(item.Field<double>("b") + 0.5, item.Field<double>("b_Link"), 2);
                DataRow examinee = form.ds.Tables["Scored"].Rows[0];
                Assert.Equal(examinee.Field<double>("IRTscore") + 0.5, examinee.Field<double>("LinkedScore"), 2);
            }
        }

        [Fact]
        public void LinkingLightsItemsThatDrift()
        {
            var merged = new DataTable();
            merged.Columns.Add("L", typeof(int)); merged.Columns.Add("Use", typeof(bool));
            merged.Columns.Add("b", typeof(double)); merged.Columns.Add("b_2", typeof(double));
            foreach (double b in new[] { -1.0, 0.0, 1.0, 2.0 }) merged.Rows.Add(DBNull.Value, true, b, b + 0.5);
            merged.Rows.Add(DBNull.Value, false, 0.5, 2.0);
            Linking linking = Linking.Compute(merged);
            Assert.Equal(0.5, linking.Intercept, 6);
            Assert.Equal(new[] { 0, 0, 0, 0, 2 }, merged.Rows.Cast<DataRow>().Select(r => r.Field<int>("L")));
            merged.Rows[1]["Use"] = merged.Rows[2]["Use"] = merged.Rows[3]["Use"] = false;
            Assert.Throws<InvalidOperationException>(() => Linking.Compute(merged));
        }

        private static DataTable Bank()
        {
            DataTable bank = TestData.Items();
            bank.Columns.Add("Inc", typeof(bool));
            bank.Rows.Clear();
            for (int i = 0; i < 30; i++)
                bank.Rows.Add(true, "B" + i.ToString("00"), "A", null, null, null, null, null, null, null, 1.0, -2.9 + 0.2 * i, 0.0,
                    null, null, null, null, (i % 3 + 1).ToString(), i % 2 == 0 ? "Algebra" : "Geometry", null, false);
            return bank;
        }

        [Fact]
        public void SelectionPicksTheMostInformativeItemsAfterTheForcedOnes()
        {
            DataTable bank = Bank();
            bool tooMany;
            DataTable high = ItemSelection.Select(bank, 10, ItemSelection.HighScore, out tooMany);
            Assert.False(tooMany);
            Assert.True(high.Rows.Cast<DataRow>().All(r => r.Field<double>("b") > 0.4));
            DataTable low = ItemSelection.Select(bank, 10, ItemSelection.LowScore, out tooMany);
            Assert.True(low.Rows.Cast<DataRow>().All(r => r.Field<double>("b") < -0.4));
            DataTable norm = ItemSelection.Select(bank, 10, double.NaN, out tooMany);
            Assert.True(norm.Rows.Cast<DataRow>().All(r => Math.Abs(r.Field<double>("b")) < 1.1));

            bank.Rows[0]["Inc"] = true;
            high = ItemSelection.Select(bank, 10, ItemSelection.HighScore, out tooMany);
            Assert.Contains("B00", high.Rows.Cast<DataRow>().Select(r => r.Field<string>("Name")));
            DataTable summary = ItemSelection.Summary(high);
            Assert.Equal(10, summary.Rows[summary.Rows.Count - 1].Field<int>(Labels.total));
            Assert.Equal(high.Select("Content='Algebra'").Length, summary.Select("Content='Algebra'")[0].Field<int>(Labels.total));
        }

        [Fact]
        public void ForcedItemsBeyondTheTotalKeepTheBestOfThem()
        {
            DataTable bank = Bank();
            foreach (DataRow row in bank.Rows.Cast<DataRow>().Take(12)) row["Inc"] = true;
            bool tooMany;
            DataTable selected = ItemSelection.Select(bank, 5, ItemSelection.LowScore, out tooMany);
            Assert.True(tooMany);
            Assert.Equal(new[] { "B05", "B06", "B07", "B08", "B09" }, selected.Rows.Cast<DataRow>().Select(r => r.Field<string>("Name")).OrderBy(n => n));
        }

        [Fact]
        public void AssignScoresKeepsTheBanksParameters()
        {
            string bankFile = Path.Combine(Path.GetTempPath(), "bank" + Guid.NewGuid().ToString("N") + ".csv");
            DataTable bank = TwoLevelItems();
            PelreNo.Misc.DataFiles.Save(bank, bankFile);
            using (Form3 form = Wizard.Open(Labels.radioButton6Text))
            {
                Wizard.ShowPage(form, Labels.b15ItemsText);
                form.LoadItemFile(bankFile, "");
                File.Delete(bankFile);
                form.LoadResponses(_wizard.WriteResponses(300), "");
                Assert.Equal("A", form.ds.Tables[Labels.Items1].Select("Name='Q03'")[0]["Key"]);
                Wizard.ShowPage(form, Labels.b3ItemKeysText);
                Wizard.Call(form, "BtnAnalyzeClick", form, EventArgs.Empty);
                DataRow[] items = form.ds.Tables[Labels.Items1].Select("Key='A'", "Name");
                Assert.Equal(TestData.B, items.Select(r => r.Field<double>("b")));
                Assert.True(items.All(r => r.Field<double>("a") == 1.0 && !r.IsNull("PVal")));
                Assert.Equal(300, form.ds.Tables["Scored"].Rows.Count);
                Wizard.ShowPage(form, Labels.b7Interpret);
                Assert.Equal(2, form.ds.Tables["Levels"].Rows.Count);
            }
        }
    }
}
