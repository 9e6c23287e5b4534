using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelreNo.Analysis;
using PelreNo.Maths;
using PelreNo.Misc;
using PelreNo.Resources;
using ZedGraph;

namespace PelreNo
{
    /// <summary>
    /// The wizard of one process: its pages, the navigation between them and what each page does.
    /// </summary>
    public partial class Form3 : Form
    {
        public DataSet ds = new DataSet();
        public List<string> testitems = new List<string>();
        public string ProcessDescr;
        public int CurrentPage;
        public int MaxPages;
        public List<string> Instr = new List<string>();
        public List<string> Pages = new List<string>();
        private object navSource;
        private bool selectRefDif;
        private readonly TabControl _referenceTabControl = new TabControl();
        private readonly Bitmap _safeImage = TrafficLight(Color.LimeGreen);
        private readonly Bitmap _cautionImage = TrafficLight(Color.Gold);
        private readonly Bitmap _warningImage = TrafficLight(Color.Red);
        private readonly List<string> _bankItems = new List<string>();
        private Linking _linking;
        private string _responsesFile, _itemFile;

        public Form3(string processDescr, params string[] pages)
        {
            InitializeComponent();
            ProcessDescr = processDescr;
            Pages = pages.ToList();
            Instr = Pages.Select(p => InstructionOf(p).Replace("\r", Environment.NewLine)).ToList();
            MaxPages = Pages.Count;

            tabWelcome.Text = Labels.b1WelcomeText;
            tabResponses.Text = Labels.b2ImportText;
            tabKey.Text = Labels.b3ItemKeysText;
            tabItems.Text = Labels.b4ItemAn;
            tabFactor.Text = Labels.b5Validity;
            tabBias.Text = Labels.b6DIFText;
            tabLevels.Text = Labels.b7Interpret;
            tabEquate.Text = Labels.b8EquatingText;
            tabSelect.Text = Labels.b9ItemSelectionText;
            tabFinish.Text = Labels.b10ExportText;
            tabScale.Text = Labels.b13ScoresText;
            tabReference.Text = Labels.b14ItemsText;
            tabItemBank.Text = Labels.b15ItemsText;
            labelWelcome.Text = processDescr;
            button16.Text = Labels.b16AdvanceText;
            button17.Text = Labels.b17BackText;
            btnOpenResponses.Text = btnOpenReference.Text = btnOpenItemBank.Text = Labels.btnOpenFile;
            btnCheckItems.Text = Labels.btnCheckItems;
            labelWeight.Text = Labels.selectWeight;
            labelId.Text = Labels.idLabeltext;
            labelMethod.Text = Labels.scoringMethod;
            labelParameters.Text = Labels.numParameters;
            btnAnalyzeKey.Text = btnAnalyzeItems.Text = Labels.btnAnalyze;
            labelVariable.Text = Labels.group;
            labelFocal.Text = Labels.focusGroup;
            labelReference.Text = Labels.referenceGroup;
            btnCalculate.Text = btnCalculateScale.Text = Labels.btnCalculate;
            groupNewScore.Text = Labels.addnewScore;
            labelNewName.Text = Labels.lblNewTestName;
            toolTipScale.SetToolTip(textBoxNewName, Labels.typenewNameHere);
            labelSetMean.Text = Labels.lblSetMean;
            labelSetSD.Text = Labels.lblSetSD;
            rdoSetScale.Text = Labels.rdoSetScale;
            rdoRescale.Text = Labels.rdoRescale;
            btnAddLevels.Text = Labels.addlevels;
            btnEquate.Text = Labels.btnEquate;
            btnUpdate.Text = Labels.btnUpdate;
            labelTotal.Text = Labels.totalItems;
            btnLow.Text = Labels.low;
            btnMedium.Text = Labels.medium;
            btnHigh.Text = Labels.high;
            btnNorm.Text = Labels.norm;
            labelSelect.Text = Labels.selectItems;
            btnSaveFile.Text = Labels.btnSaveFile;
            comboBoxMethod.SelectedIndex = 0;
            comboBoxParameters.SelectedIndex = 1;

            Loader(Pages);
        }

        private string InstructionOf(string page)
        {
            if (page == Labels.b1WelcomeText) return Labels.i1WelcomeText;
            if (page == Labels.b2ImportText) return Labels.i2ImportEText;
            if (page == Labels.b15ItemsText) return Labels.i2ImportIText;
            if (page == Labels.b14ItemsText) return Labels.i2ImportIRefText;
            if (page == Labels.b3ItemKeysText) return ProcessDescr == Labels.radioButton6Text ? Labels.i3ItemKeysRefText : Labels.i3ItemKeysText;
            if (page == Labels.b4ItemAn) return Labels.i4ItemAn;
            if (page == Labels.b5Validity) return Labels.i5Validity;
            if (page == Labels.b6DIFText) return Labels.i6DIFText;
            if (page == Labels.b7Interpret) return Labels.i7Interpret;
            if (page == Labels.b8EquatingText) return Labels.i8EquatingText;
            if (page == Labels.b9ItemSelectionText) return Labels.i9ItemSelectionText;
            if (page == Labels.b10ExportText) return Labels.i10ExportText;
            if (page == Labels.b13ScoresText) return Labels.i13ScoresText;
            return "";
        }

        private static Bitmap TrafficLight(Color color)
        {
            var image = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(image))
            using (var brush = new SolidBrush(color))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.FillEllipse(brush, 2, 2, 12, 12);
                g.DrawEllipse(Pens.DimGray, 2, 2, 12, 12);
            }
            return image;
        }

        private static RichTextBox[] GetAll(Control control, Type type)
        {
            return control.Controls.Cast<Control>().SelectMany(c => GetAll(c, type))
                .Concat(control.Controls.OfType<RichTextBox>().Where(c => c.GetType() == type)).ToArray();
        }

        private void CopyCtrlCToolStripMenuItemClickText(object sender, EventArgs e)
        {
            var menu = (ToolStripMenuItem)sender;
            var box = ((ContextMenuStrip)menu.Owner).SourceControl as RichTextBox;
            if (box != null && box.Text.Length > 0)
                Clipboard.SetText(box.SelectionLength > 0 ? box.SelectedText : box.Text);
        }

        /// <summary>Empties the grids, graphs and texts of the pages; all=false keeps the imported data's grids.</summary>
        private void ClearInterface(bool all)
        {
            foreach (DataGridView grid in new[] { dataGrid3, dataGrid4, dataGrid5, dataGrid6, dataGrid7, dataGrid8, dataGrid9, dataGrid10,
                         dataGrid12, dataGrid13, dataGrid14, dataGrid15, dataGrid17, dataGrid18, dataGrid20 })
                grid.DataSource = null;
            if (all)
            {
                dataGrid2.DataSource = dataGrid16.DataSource = dataGrid19.DataSource = null;
                labelRecords.Text = "";
                comboBoxSheet.Items.Clear();
            }
            foreach (ZedGraphControl graph in new[] { zedGraphControl2, zedGraphControl3, zedGraphControl4, zedGraphControl5, zedGraphControl6 })
            {
                graph.GraphPane.CurveList.Clear();
                graph.GraphPane.GraphObjList.Clear();
                graph.GraphPane.Title.Text = "";
                graph.Invalidate();
            }
            richTextBox1.Clear();
            richTextBox2.Clear();
            labelEquating.Text = "";
            textBox7.Text = textBox8.Text = "";
        }

        private void TabControl1SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabControl1.SelectedIndex < 0 || tabControl1.SelectedIndex >= Instr.Count)
                    return;
                CurrentPage = tabControl1.SelectedIndex;
                Text = Labels.formlabel + Labels.FormText_Page + (CurrentPage + 1) + Labels.slash + MaxPages;
                instructions.Text = navSource == null && sender is TabControl
                    ? Labels.instrwarning + Environment.NewLine + Environment.NewLine + Instr[CurrentPage]
                    : Instr[CurrentPage];
                EnterPage(tabControl1.SelectedTab);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>Sets a page up from the tables that the earlier pages made.</summary>
        private void EnterPage(TabPage page)
        {
            if (page == tabKey) EnterKey();
            else if (page == tabBias) EnterBias();
            else if (page == tabLevels) EnterLevels();
            else if (page == tabEquate) EnterEquate();
            else if (page == tabSelect) EnterSelect();
            else if (page == tabScale) ShowResults();
            else if (page == tabFinish) EnterFinish();
        }

        private DataTable Table(string name)
        {
            return ds.Tables.Contains(name) ? ds.Tables[name] : null;
        }

        private void PutTable(DataTable table)
        {
            if (ds.Tables.Contains(table.TableName))
                ds.Tables.Remove(table.TableName);
            ds.Tables.Add(table);
        }

        #region Responses, Reference Bank and Item Bank pages

        private string OpenDataFile()
        {
            using (var dialog = new OpenFileDialog { Filter = Labels.dataFileFilter })
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
        }

        private static string[] ListTables(string file, ComboBox combo)
        {
            string[] tables = DataFiles.TablesOf(file);
            combo.Items.Clear();
            combo.Items.AddRange(tables);
            if (tables.Length > 0) combo.SelectedIndex = 0;
            return tables;
        }

        private void BtnOpenResponsesClick(object sender, EventArgs e)
        {
            string file = OpenDataFile();
            if (file == null) return;
            try
            {
                _responsesFile = file;
                ListTables(file, comboBoxSheet);
                LoadResponses(file, comboBoxSheet.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Labels.Could_not_load_the_file_ + file + Environment.NewLine + ex.Message);
            }
        }

        private void ComboBoxSheetSelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (sender == comboBoxSheet && _responsesFile != null)
                    LoadResponses(_responsesFile, comboBoxSheet.Text);
                else if (_itemFile != null)
                    LoadItemFile(_itemFile, ((ComboBox)sender).Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Labels.Could_not_load_the_file_ + ex.Message);
            }
        }

        /// <summary>
        /// Imports a response file as "Responses"; Items1 gets a row for each variable (the Item Bank's
        /// row where the bank holds the variable).
        /// </summary>
        public void LoadResponses(string file, string sheet)
        {
            DataTable responses = DataFiles.Open(file, sheet);
            if (responses == null || responses.Columns.Count == 0 || responses.Rows.Count == 0)
            {
                MessageBox.Show(Labels.Could_not_load_the_file_ + file);
                return;
            }
            responses.TableName = "Responses";
            PutTable(responses);
            DataTable items = Table(Labels.Items1);
            var bank = items.Rows.Cast<DataRow>().Where(r => _bankItems.Contains(Convert.ToString(r["Name"])))
                .ToDictionary(r => Convert.ToString(r["Name"]), r => r.ItemArray);
            items.Rows.Clear();
            foreach (DataColumn column in responses.Columns)
            {
                DataRow row = items.NewRow();
                if (bank.ContainsKey(column.ColumnName))
                    row.ItemArray = bank[column.ColumnName];
                else
                {
                    row["Name"] = column.ColumnName;
                    row["Key"] = DBNull.Value;
                }
                items.Rows.Add(row);
            }
            items.AcceptChanges();
            testitems.Clear();
            ClearInterface(false);
            AddReviewGrid(responses, 15);
            labelRecords.Text = Labels.Number_of_records_in_file_ + responses.Rows.Count + "    " + Labels.Number_of_variables__ + responses.Columns.Count;
        }

        private void BtnOpenItemFileClick(object sender, EventArgs e)
        {
            string file = OpenDataFile();
            if (file == null) return;
            try
            {
                _itemFile = file;
                LoadItemFile(file, ListTables(file, sender == btnOpenReference ? comboBoxReferenceSheet : comboBoxItemBankSheet).FirstOrDefault());
            }
            catch (Exception ex)
            {
                MessageBox.Show(Labels.Could_not_load_the_file_ + file + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Imports an item parameter file: on the Reference Bank page as "Items2", on the Item Bank
        /// page as the rows of "Items1", whose parameters then stay fixed.
        /// </summary>
        public void LoadItemFile(string file, string sheet)
        {
            var messages = new List<string>();
            DataTable items = DataFiles.ItemParameters(DataFiles.Open(file, sheet), Table(Labels.Items1), messages);
            if (items.Rows.Count == 0)
                messages.Insert(0, Labels.Could_not_load_the_file_ + file);
            if (messages.Count > 0)
                MessageBox.Show(string.Join(Environment.NewLine, messages));
            if (items.Rows.Count == 0)
                return;
            if (tabControl1.SelectedTab == tabReference)
            {
                items.TableName = Labels.Items2;
                PutTable(items);
                AddReviewGrid(items, 16);
                return;
            }
            DataTable items1 = Table(Labels.Items1);
            items1.Rows.Clear();
            items1.Merge(items);
            items1.AcceptChanges();
            _bankItems.Clear();
            _bankItems.AddRange(items.Rows.Cast<DataRow>().Select(r => r.Field<string>("Name")));
            dataGrid16.DataSource = items1;
        }

        #endregion

        #region Key page

        /// <summary>Sets the Key page up: the item list, and the variables for weight and ID.</summary>
        private void EnterKey()
        {
            DataTable responses = Table("Responses");
            string weight = comboBoxWeight.Text, id = comboBoxId.Text;
            comboBoxWeight.Items.Clear();
            comboBoxId.Items.Clear();
            comboBoxWeight.Items.Add("");
            comboBoxId.Items.Add("");
            if (responses != null)
            {
                foreach (DataColumn column in responses.Columns)
                {
                    if (column.DataType == typeof(double) || column.DataType == typeof(int))
                        comboBoxWeight.Items.Add(column.ColumnName);
                    comboBoxId.Items.Add(column.ColumnName);
                }
            }
            comboBoxWeight.SelectedItem = comboBoxWeight.Items.Contains(weight) ? weight : "";
            comboBoxId.SelectedItem = comboBoxId.Items.Contains(id) ? id : "";
            if (Table(Labels.Items1) != null)
            {
                AddReviewGrid(Table(Labels.Items1), 1);
                // Mono binds the key grid's columns only when its data source is set again.
                object source = dataGrid4.DataSource;
                dataGrid4.DataSource = null;
                dataGrid4.DataSource = source;
                foreach (DataGridViewColumn column in dataGrid4.Columns)
                    column.Width = Math.Max(column.Width, 80);
            }
            if (Table("Values") != null)
                dataGrid3.DataSource = Table("Values");
        }

        /// <summary>
        /// true: testitems becomes the keyed items that the responses hold; false: the "Values" table
        /// becomes the distinct response codes of those items, keeping the codes' ticks.
        /// </summary>
        private void RefreshItemList(bool items)
        {
            DataTable responses = Table("Responses");
            if (items)
            {
                testitems.Clear();
                foreach (DataRow row in Table(Labels.Items1).Rows)
                {
                    string name = Convert.ToString(row["Name"]);
                    if (Convert.ToString(row["Key"]).Trim() != "" && (!(row["OK"] is bool) || (bool)row["OK"])
                        && responses != null && responses.Columns.Contains(name))
                        testitems.Add(name);
                }
                return;
            }
            DataTable old = Table("Values");
            var values = new DataTable("Values");
            values.Columns.Add("Values", typeof(string));
            values.Columns.Add("DoNotScore", typeof(bool));
            values.Columns.Add("Incorrect", typeof(bool));
            if (responses != null)
            {
                var codes = testitems.SelectMany(item => responses.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[item]).Trim()))
                    .Distinct().OrderBy(c => c, StringComparer.Ordinal);
                foreach (string code in codes)
                {
                    DataRow before = old == null ? null : old.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToString(r["Values"]) == code);
                    values.Rows.Add(code, before != null && before["DoNotScore"] is bool && (bool)before["DoNotScore"],
                        before != null && before["Incorrect"] is bool && (bool)before["Incorrect"]);
                }
            }
            values.AcceptChanges();
            PutTable(values);
            dataGrid3.DataSource = values;
            dataGrid3.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>The response codes ticked DoNotScore: missing values, not scored.</summary>
        private string[] MissingCodes()
        {
            DataTable values = Table("Values");
            return values == null ? new string[0]
                : values.Rows.Cast<DataRow>().Where(r => r["DoNotScore"] is bool && (bool)r["DoNotScore"])
                    .Select(r => Convert.ToString(r["Values"])).ToArray();
        }

        #endregion

        #region Analyze: Items, Factor and Scale pages

        private void BtnAnalyzeClick(object sender, EventArgs e)
        {
            DataTable responses = Table("Responses");
            if (responses == null || responses.Rows.Count == 0 || !responses.Columns.Cast<DataColumn>().Any(c => Table(Labels.Items1).Select("Name='" + c.ColumnName.Replace("'", "''") + "'").Length > 0))
            {
                MessageBox.Show(Labels.Load_a_response_data_file_first_);
                return;
            }
            dataGrid4.EndEdit();
            RefreshItemList(true);
            if (testitems.Count == 0)
            {
                MessageBox.Show(Labels.msgSpecifyKeys);
                return;
            }
            if (Table("Values") == null)
                RefreshItemList(false);
            var progress = new Form2(Labels.progresstext);
            try
            {
                Cursor = Cursors.WaitCursor;
                progress.Show(this);
                TestAnalysis result = TestAnalysis.Run(responses, Table(Labels.Items1), testitems, comboBoxWeight.Text, comboBoxId.Text,
                    MissingCodes(), comboBoxMethod.Text, Convert.ToInt32(comboBoxParameters.Text), _bankItems,
                    step => { progress.UpdateLabel(step); Application.DoEvents(); });
                TakeResults(result);
                ShowResults();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Labels.msgAnalysisFailed + Environment.NewLine + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
                progress.ForceClose();
                progress.Close();
            }
        }

        /// <summary>Puts the analysis into ds: its statistics merged into Items1 by Name, and its tables.</summary>
        public void TakeResults(TestAnalysis result)
        {
            DataTable items1 = Table(Labels.Items1);
            foreach (DataRow analysed in result.Items.Rows)
            {
                foreach (DataRow item in items1.Select("Name='" + Convert.ToString(analysed["Name"]).Replace("'", "''") + "'"))
                {
                    foreach (DataColumn column in result.Items.Columns)
                    {
                        if (items1.Columns.Contains(column.ColumnName) && column.ColumnName != "Name" && column.ColumnName != "Key")
                            item[column.ColumnName] = analysed[column];
                    }
                }
            }
            items1.AcceptChanges();
            result.Scored.TableName = "Scored";
            result.Test.TableName = "Test";
            foreach (DataTable table in new[] { result.Scored, result.Test, result.Stats, result.Eigenvalues, result.PatternMatrix })
                PutTable(table);
        }

        private void ShowResults()
        {
            DataTable items1 = Table(Labels.Items1);
            if (Table("Scored") == null) return;
            AddReviewGrid(items1, 2);
            AddReviewGrid(items1, 3);
            AddReviewGrid(Table("PercentScore_stats"), 9);
            AddReviewGrid(Table("Scored"), 11);
            if (Table("Eigenvalues") != null)
                DrawEigenGraph(zedGraphControl5, Table("Eigenvalues"), "Factor Loadings", "Eigenvalue");
        }

        private void BtnCalculateScaleClick(object sender, EventArgs e)
        {
            double mean, sd;
            if (Table("Scored") == null) return;
            if (textBoxNewName.Text.Trim() == "") MessageBox.Show(Labels.typenewNameHere);
            else if (!double.TryParse(textBoxMean.Text, out mean)) MessageBox.Show(Labels.lblSetMean);
            else if (!double.TryParse(textBoxSD.Text, out sd)) MessageBox.Show(Labels.lblSetSD);
            else
            {
                ScaleScores.Add(Table("Scored"), textBoxNewName.Text.Trim(), mean, sd, rdoSetScale.Checked);
                AddReviewGrid(Table("Scored"), 11);
            }
        }

        private void DrawEigenGraph(ZedGraphControl graph, DataTable eigenvalues, string title, string yTitle)
        {
            GraphPane pane = graph.GraphPane;
            pane.CurveList.Clear();
            pane.GraphObjList.Clear();
            pane.Title.Text = title;
            pane.XAxis.Title.Text = "Factor";
            pane.YAxis.Title.Text = yTitle;
            var points = new PointPairList();
            foreach (DataRow row in eigenvalues.Rows)
                points.Add(Convert.ToDouble(row["Factor"]), Convert.ToDouble(row["Eigenvalue"]));
            LineItem curve = pane.AddCurve(yTitle, points, Color.Black, SymbolType.Circle);
            curve.Line.Width = 2;
            graph.AxisChange();
            graph.Invalidate();
        }

        private void AnalyzeSingleItem(string name)
        {
            DataTable table = SingleItemAnalysis.Distractors(Table("Responses"), Table("Scored"), name);
            PutTable(table);
            AddReviewGrid(table, 10);
            DataRow item = Table(Labels.Items1).Select("Name='" + name.Replace("'", "''") + "'").First();
            richTextBox2.Text = SingleItemAnalysis.Advice(item, table, MissingCodes());
        }

        /// <summary>Draws the item's response function; keepCurves adds it to the curves already drawn.</summary>
        private void PlotSingleItem(string name, bool keepCurves)
        {
            DataRow item = Table(Labels.Items1).Select("Name='" + name.Replace("'", "''") + "'").First();
            GraphPane pane = zedGraphControl6.GraphPane;
            if (!keepCurves) pane.CurveList.Clear();
            pane.Title.Text = Labels.itemResponseFunction + name;
            pane.XAxis.Title.Text = Labels.proficiency;
            pane.YAxis.Title.Text = Labels.probability;
            pane.YAxis.Scale.Min = 0;
            pane.YAxis.Scale.Max = 1;
            pane.AddCurve(name, Curve(Convert.ToDouble(item["a"]), Convert.ToDouble(item["b"]), item.IsNull("c") ? 0 : Convert.ToDouble(item["c"])),
                Color.Blue, SymbolType.None).Line.Width = 2;
            zedGraphControl6.AxisChange();
            zedGraphControl6.Invalidate();
        }

        private static PointPairList Curve(double a, double b, double c)
        {
            var points = new PointPairList();
            for (double theta = -4; theta <= 4.0001; theta += 0.1)
                points.Add(theta, Irt.Probability(a, b, c, theta));
            return points;
        }

        #endregion

        #region Bias page

        private void EnterBias()
        {
            DataTable responses = Table("Responses");
            if (responses == null) return;
            string chosen = comboBox7.Text;
            comboBox7.Items.Clear();
            comboBox7.Items.AddRange(responses.Columns.Cast<DataColumn>().Select(c => (object)c.ColumnName).ToArray());
            if (comboBox7.Items.Contains(chosen)) comboBox7.SelectedItem = chosen;
            AddReviewGrid(Table(Labels.Items1), 5);
        }

        private void ComboBox7SelectionChangeCommitted(object sender, EventArgs e)
        {
            DataTable values = DifAnalysis.Values(Table("Responses"), comboBox7.Text);
            PutTable(values);
            AddReviewGrid(values, 12);
            textBox7.Text = textBox8.Text = "";
        }

        private void BtnCalculateClick(object sender, EventArgs e)
        {
            try
            {
                if (Table("Scored") == null || comboBox7.Text == "" || textBox7.Text == "" || textBox8.Text == "")
                    return;
                DifAnalysis.Compute(Table(Labels.Items1), Table("Responses"), Table("Scored"), comboBox7.Text, textBox7.Text, textBox8.Text);
                AddReviewGrid(Table(Labels.Items1), 5);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Labels.calculationNotCompleted + Environment.NewLine + ex.Message);
            }
        }

        private void DifAnalysisPlot(string reference, string focal, string variable, string item)
        {
            GraphPane pane = zedGraphControl2.GraphPane;
            pane.CurveList.Clear();
            pane.Title.Text = Labels.differentialItemFunc + item;
            pane.XAxis.Title.Text = Labels.total;
            pane.YAxis.Title.Text = "%";
            foreach (var group in new[] { new { Name = reference, Color = Color.Blue }, new { Name = focal, Color = Color.Red } })
            {
                var points = new PointPairList();
                foreach (DataRow row in DifAnalysis.ByStratum(Table("Responses"), Table("Scored"), variable, group.Name, item).Rows)
                    points.Add(Convert.ToDouble(row["Stratum"]) * 10 + 5, Convert.ToDouble(row["mean"]));
                pane.AddCurve(variable + " = " + group.Name, points, group.Color, SymbolType.Circle).Line.Width = 2;
            }
            zedGraphControl2.AxisChange();
            zedGraphControl2.Invalidate();
        }

        #endregion

        #region Levels page

        private void EnterLevels()
        {
            if (Table(Labels.Items1) == null) return;
            DataTable levels = PerformanceLevels.Table(Table(Labels.Items1), 50);
            PutTable(levels);
            AddReviewGrid(levels, 13);
            PlotPerfLevels();
        }

        /// <summary>Recomputes the cut scores and draws each level's expected percentage correct with its threshold.</summary>
        private void PlotPerfLevels()
        {
            DataTable levels = Table("Levels");
            if (levels == null) return;
            PerformanceLevels.UpdateCutScores(levels, Table(Labels.Items1));
            var byLevel = PerformanceLevels.ItemsByLevel(Table(Labels.Items1));
            GraphPane pane = zedGraphControl3.GraphPane;
            pane.CurveList.Clear();
            pane.Title.Text = Labels.performanceLevels;
            pane.XAxis.Title.Text = Labels.proficiency;
            pane.YAxis.Title.Text = Labels.threshold + " (%)";
            Color[] colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown };
            int i = 0;
            foreach (DataRow level in levels.Rows)
            {
                List<DataRow> items;
                if (!byLevel.TryGetValue(Convert.ToString(level["Level"]), out items)) continue;
                var points = new PointPairList();
                for (double theta = -4; theta <= 4.0001; theta += 0.1)
                    points.Add(theta, PerformanceLevels.ExpectedPercent(items, theta));
                Color color = colors[i++ % colors.Length];
                pane.AddCurve(Labels.Level + " " + level["Level"], points, color, SymbolType.None).Line.Width = 2;
                if (!level.IsNull("Threshold"))
                {
                    double threshold = Convert.ToDouble(level["Threshold"]);
                    pane.AddCurve("", new PointPairList(new[] { -4.0, 4.0 }, new[] { threshold, threshold }), color, SymbolType.None).Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                }
            }
            zedGraphControl3.AxisChange();
            zedGraphControl3.Invalidate();
            dataGrid13.Refresh();
        }

        private void BtnAddLevelsClick(object sender, EventArgs e)
        {
            if (Table("Scored") == null || Table("Levels") == null) return;
            PlotPerfLevels();
            PerformanceLevels.Assign(Table("Scored"), Table("Levels"));
            MessageBox.Show(Labels.levelsAssigned);
        }

        #endregion

        #region Equate page

        private void EnterEquate()
        {
            if (Table(Labels.Items2) == null || Table("MergedItems") == null) return;
            DataTable merged = Linking.Merge(Table("MergedItems"), Table(Labels.Items1), Table(Labels.Items2));
            PutTable(merged);
            AddReviewGrid(merged, 8);
        }

        private void BtnEquateClick(object sender, EventArgs e)
        {
            try
            {
                if (Table("MergedItems") == null) return;
                dataGrid14.EndEdit();
                _linking = Linking.Compute(Table("MergedItems"));
                labelEquating.Text = Labels.testEquatingResults + ":  " + Labels.lblScaleText + " " + _linking.Slope.ToString("0.###")
                                     + "   " + Labels.lblLocationText + " " + _linking.Intercept.ToString("0.###");
                AddReviewGrid(Table("MergedItems"), 8);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void PlotLinkedItem(string name)
        {
            DataRow row = Table("MergedItems").Select("Name='" + name.Replace("'", "''") + "'").FirstOrDefault();
            if (row == null || row.IsNull("a") || row.IsNull("b") || row.IsNull("a_2") || row.IsNull("b_2")) return;
            GraphPane pane = zedGraphControl4.GraphPane;
            pane.CurveList.Clear();
            pane.Title.Text = Labels.itemResponseFunction + name;
            pane.XAxis.Title.Text = Labels.proficiency;
            pane.YAxis.Title.Text = Labels.probability;
            double a = row.Field<double>("a"), b = row.Field<double>("b"), c = row.IsNull("c") ? 0 : row.Field<double>("c");
            pane.AddCurve(Labels.original, Curve(a, b, c), Color.Gray, SymbolType.None).Line.Width = 2;
            pane.AddCurve(Labels.target, Curve(row.Field<double>("a_2"), row.Field<double>("b_2"), row.IsNull("c_2") ? 0 : row.Field<double>("c_2")),
                Color.Blue, SymbolType.None).Line.Width = 2;
            if (_linking != null)
                pane.AddCurve(Labels.linked, Curve(_linking.LinkA(a), _linking.LinkB(b), c), Color.Red, SymbolType.None).Line.Width = 2;
            zedGraphControl4.AxisChange();
            zedGraphControl4.Invalidate();
        }

        private void BtnUpdateClick(object sender, EventArgs e)
        {
            if (_linking == null) return;
            _linking.Update(Table(Labels.Items1), Table("Scored"));
            labelEquating.Text += "   " + Labels.calculationCompleted;
        }

        #endregion

        #region Select page

        private void EnterSelect()
        {
            AddReviewGrid(Table(Labels.Items1), 7);
            if (comboBox8.Items.Count == 0)
            {
                comboBox8.Items.Add(Labels.Items1);
                comboBox8.SelectedIndex = 0;
            }
        }

        private void BtnSelectClick(object sender, EventArgs e)
        {
            dataGrid15.EndEdit();
            double theta = sender == btnLow ? ItemSelection.LowScore : sender == btnHigh ? ItemSelection.HighScore
                : sender == btnMedium ? ItemSelection.MediumScore : double.NaN;
            bool tooMany;
            DataTable selected = ItemSelection.Select(Table(Labels.Items1), (int)numericUpDownTotal.Value, theta, out tooMany);
            if (tooMany)
                MessageBox.Show(Labels.tooManyItems);
            PutTable(selected);
            DataTable summary = ItemSelection.Summary(selected);
            PutTable(summary);
            AddReviewGrid(summary, 14);
            if (!comboBox8.Items.Contains(selected.TableName))
                comboBox8.Items.Add(selected.TableName);
            comboBox8.SelectedItem = selected.TableName;
            AddReviewGrid(selected, 6);
            labelSelect.Text = "";
        }

        private void ComboBox8SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (Table(comboBox8.Text) != null)
                AddReviewGrid(Table(comboBox8.Text), 6);
        }

        #endregion

        #region Finish page

        private void EnterFinish()
        {
            string chosen = comboBoxTable.Text;
            comboBoxTable.Items.Clear();
            foreach (DataTable table in ds.Tables)
                comboBoxTable.Items.Add(table.TableName);
            if (comboBoxTable.Items.Count == 0) return;
            comboBoxTable.SelectedItem = comboBoxTable.Items.Contains(chosen) ? chosen : comboBoxTable.Items[0];
            AddReviewGrid(Table(comboBoxTable.Text), 17);
        }

        private void ComboBoxTableSelectionChangeCommitted(object sender, EventArgs e)
        {
            AddReviewGrid(Table(comboBoxTable.Text), 17);
        }

        private void BtnSaveFileClick(object sender, EventArgs e)
        {
            if (comboBoxTable.Text == "") return;
            DialogResult all = MessageBox.Show(Labels.saveAllTables, Labels.btnSaveFile, MessageBoxButtons.YesNoCancel);
            if (all == DialogResult.Cancel) return;
            using (var dialog = new SaveFileDialog
                   {
                       Title = Labels.saveLocation,
                       FileName = all == DialogResult.Yes ? Labels.formlabel : comboBoxTable.Text,
                       Filter = "Excel (*.xlsx)|*.xlsx|Excel 97-2003 (*.xls)|*.xls|Comma separated (*.csv)|*.csv|Tab delimited text (*.txt)|*.txt|Web page (*.html)|*.html|SPSS (*.sav)|*.sav"
                   })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    MessageBox.Show(Labels.hitCancel);
                    return;
                }
                try
                {
                    if (all == DialogResult.Yes)
                    {
                        DataFiles.SaveAll(ds.Tables.Cast<DataTable>().Where(t => t.Rows.Count > 0), dialog.FileName);
                        MessageBox.Show(Labels.allTablesSaved);
                    }
                    else
                    {
                        DataFiles.Save(Table(comboBoxTable.Text), dialog.FileName);
                        MessageBox.Show(dialog.FileName + " " + Labels.hasBeenSaved);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show((all == DialogResult.Yes ? Labels.allTablesNotSaved : dialog.FileName + " " + Labels.hasNotBeenSaved)
                                    + Environment.NewLine + ex.Message);
                }
            }
        }

        #endregion
    }
}
