/*
 * Event handlers and helpers for a Windows Forms form. They connect item-statistics grids to
 * ZedGraph charts and explanatory text, pick items for DIF comparison, fill review grids from data
 * tables, hide and restore tab pages, and step through help pages. The handlers share the form's
 * `ds` DataSet and its tables: "Eigenvalues", "PatternMatrix" and the table named by
 * Resources.Labels.Items1. Hidden tab pages are parked in `_referenceTabControl` until ShowTabPage
 * returns them to `tabControl1`. Help navigation keeps `CurrentPage` within 0..MaxPages-1 and
 * moves the selected tab in step with it.
 */
#region

using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

#endregion

namespace PelreNo {
    public partial class Form3 : Form {
        //Handlers  for statistic tab
        private void DataGrid8RowEnter(object sender, DataGridViewCellEventArgs e) {
            // The row index refers to the grid's current view, and DataView.ToTable copies rows in
            // view order, so the same index selects the displayed row even after sorting or
            // filtering.
            int rIndex = e.RowIndex;

            try {
                // The eigenvalue chart is redrawn on every row entry, before any loading curve for
                // the selected item is added or removed below.
                DrawEigenGraph(zedGraphControl5, ds.Tables["Eigenvalues"], "Factor Loadings", "Eigenvalue");
                var table = (DataView)dataGrid8.DataSource;
                DataRow dr = table.ToTable().Rows[rIndex];
                string name = Convert.ToString(dr["Name"]);
                double loading = Convert.ToDouble(dr["Loading"]);
                GraphPane pane = zedGraphControl5.GraphPane;
                bool isOK = Convert.ToBoolean(dr["OK"]);
                if (isOK && !Double.IsNaN(loading)) {
                    DataTable dgrid = ((DataView)dataGrid8.DataSource).ToTable();
                    // Single quotes in the name are doubled so the DataTable.Select filter parses.
                    // If no pattern row matches, [0] throws, and the catch below shows the
                    // message.
                    DataRow patternVector = ds.Tables["PatternMatrix"].Select("Name='" + name.Replace("'", "''") + "'")[0];

                    // The F cell is read as an object and parsed through its string form. The
                    // branches below treat 0, 1 and 2 as diagnostic codes and clear the text for
                    // any other value.
                    int diagnostic = Convert.ToInt32(dgrid.Rows[rIndex].Field<Object>("F").ToString());
                    double pval = dgrid.Rows[rIndex].Field<double>("Pval");

                    // Names containing "@" get the categorical text and skip the diagnostic checks
                    // entirely.
                    if (name.Contains("@"))
                        richTextBox1.Text = Resources.Labels.interpCategorical;
                    else {
                        // The checks run in order. Code 0 with a > 0 gives factGood, and code 0
                        // with a <= 0 gives factGoodButMiskeyed. Codes 1 or 2 with Pval below 0.15
                        // or above 0.85 give the two interpretations, and otherwise code 1 warns
                        // and code 2 is bad. For example, code 2 with Pval 0.5 gives factBad,
                        // while code 1 with Pval exactly 0.85 gives factWarn.
                        if (diagnostic == 0 && dgrid.Rows[rIndex].Field<double>("a") > 0)
                            richTextBox1.Text = Resources.Labels.factGood;
                        else
                            if (diagnostic == 0 && dgrid.Rows[rIndex].Field<double>("a") <= 0)
                                richTextBox1.Text = Resources.Labels.factGoodButMiskeyed;
                            else
                                if ((diagnostic == 1 || diagnostic == 2) && pval < 0.15)
                                    richTextBox1.Text = Resources.Labels.interpretation1;
                                else
                                    if ((diagnostic == 1 || diagnostic == 2) && pval > 0.85)
                                        richTextBox1.Text = Resources.Labels.interpretation2;
                                    else
                                        if (diagnostic == 1)
                                            richTextBox1.Text = Resources.Labels.factWarn;
                                        else
                                            if (diagnostic == 2)
                                                richTextBox1.Text = Resources.Labels.factBad;
                                            else
                                                richTextBox1.Clear();
                    }
                    richTextBox2.ZoomFactor = 0.7f;

                    // When the pane already has more than one curve, the first entry in its curve
                    // list is dropped before the new curve is added.
                    if (pane.CurveList.Count > 1)
                        pane.CurveList.Remove(pane.CurveList.First());

                    // Each point uses the pattern column position as x and the squared pattern
                    // value as y. A value of 0.6 becomes 0.36, and -0.6 also becomes 0.36.
                    var list1 = new PointPairList();

                    //Fill pointlist

                    for (int i = 1; i < patternVector.ItemArray.Count(); i++) {
                        // The loop starts at column 1, which skips the Name column. Any column
                        // that is not a boxed double makes the cast throw, and the catch reports
                        // it.
                        list1.Add(i, Math.Pow((double)patternVector.ItemArray[i], 2));
                    }
                    pane.Legend.IsHStack = false;

                    //Add curve
                    LineItem curve1 = pane.AddCurve(name + "", list1, Color.Blue, SymbolType.Circle);

                    // The curve is drawn against the secondary Y axis, so squared loadings get
                    // their own scale next to the graph drawn by DrawEigenGraph.
                    curve1.IsY2Axis = true;
                    curve1.Line.IsSmooth = false;
                    curve1.Symbol.Type = SymbolType.Square;
                    curve1.Symbol.IsVisible = true;
                    curve1.Line.Width = 2;

                    pane.Y2Axis.IsVisible = true;
                    pane.Y2Axis.Title.Text = Resources.Labels.loading;
                    pane.Y2Axis.Scale.FontSpec.FontColor = Color.Black;
                    pane.Y2Axis.Title.FontSpec.FontColor = Color.Black;
                    pane.Y2Axis.MajorTic.IsOpposite = false;
                    pane.Y2Axis.MinorTic.IsOpposite = false;
                    pane.Y2Axis.MajorGrid.IsVisible = true;
                    pane.Y2Axis.Scale.Align = AlignP.Inside;

                    pane.Chart.Fill = new Fill(Color.WhiteSmoke, Color.WhiteSmoke);
                    // Scales are recalculated after the curve and axis changes, and the control is
                    // repainted, so the new curve fits the visible range.
                    pane.CalcScaleFactor();
                    zedGraphControl5.AxisChange();
                    zedGraphControl5.Refresh();
                }
                else {
                    // A row that is not OK, or that has a NaN loading, clears the text and drops
                    // the extra curve without drawing a new one.
                    richTextBox1.Clear();

                    if (pane.CurveList.Count > 1)
                        pane.CurveList.Remove(pane.CurveList.First());
                    zedGraphControl5.Refresh();
                }
            }
            catch (Exception ex) {
                // A missing table, column or matching row, or a bad cast, ends the handler with a
                // message box instead of an unhandled exception.
                MessageBox.Show(ex.Message);
            }
        }

        //DIF instrument connection
        private void DataGrid9CellContentClick(object sender, DataGridViewCellEventArgs e) {
            try {
                int rIndex = e.RowIndex;
                var table = (DataView)dataGrid9.DataSource;
                DataRow dr = table.ToTable().Rows[rIndex];
                // The clicked row's first column is used as the value placed in the text boxes.
                string name = Convert.ToString(dr.ItemArray[0]);
                // The flag makes clicks alternate between the two boxes. Starting empty, the first
                // click fills textBox7 and sets the flag false. The second click fills textBox8
                // and sets it true. The third click replaces textBox7 again.
                if (textBox7.Text == "" || selectRefDif == true) {
                    textBox7.Text = name;
                    selectRefDif = false;
                }
                else if (textBox8.Text == "" || selectRefDif == false) {
                    textBox8.Text = name;
                    selectRefDif = true;
                }
                else
                    textBox7.Text = name;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        //Handler for Item selection over differential item functioning
        private void DiFgridSelectItem(object sender, DataGridViewCellEventArgs e) {
            try {
                int rIndex = e.RowIndex;
                var view = (DataView)dataGrid10.DataSource;
                DataRow row = view.ToTable().Rows[rIndex];

                // This is the item which actually we are highlighting in item selection tab panel
                string name = row.Field<string>("Name");

                // Get country names over textboxes 
                string refC = textBox8.Text;
                // Elsewhere textBox7 is the focal group and textBox8 the reference group, so they
                // must match the order that the textBox7/textBox8 selection handler fills them.
                string focC = textBox7.Text;
                string variable = comboBox7.Text;

                // The plot runs only when the reference group, focal group and grouping variable
                // are all set, the row index is not negative, and the item is marked OK in the
                // items table. A null name is turned into an empty string before it is escaped.
                if (refC != String.Empty && focC != String.Empty && variable != String.Empty
                    && rIndex >= 0 && ds.Tables[Resources.Labels.Items1].Select("OK=True AND Name='" + (name ?? String.Empty).Replace("'", "''") + "'").Count() != 0)
                    DifAnalysisPlot(refC, focC, variable, name);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        //Handlers

        //Check selected items to compute or to be used for analysis
        private void CheckItems(object sender, EventArgs e) {
            // Nothing happens until the items table has been loaded into the DataSet.
            if (!ds.Tables.Contains(Resources.Labels.Items1))
                return;
            testitems.Clear();

            // Level and Content are first filled or cleared from each row's Key, then every row
            // with a non-empty Key is marked OK. Rows whose Key is empty or missing keep their
            // existing OK value.
            AddLevelContent(dataGrid4);
            dataGrid4.Update();

            foreach (DataRow row in ds.Tables[Resources.Labels.Items1].Select("Convert(Key,'System.String')<>''")) {
                row.SetField("OK", true);
            }
            RefreshItemList(true);
            RefreshItemList(false);
        }

        //If items selected for plotting add category and level with emptie values
        private static void AddLevelContent(object sender) {
            // Rows are read by position from the view's underlying table, using the grid's row
            // count as the bound.
            var grid = (DataGridView)sender;
            var view = (DataView)grid.DataSource;

            for (int i = 0; i < grid.RowCount; i++) {
                DataRow row = view.Table.Rows[i];
                if (row["Key"].ToString() != string.Empty) {
                    // A DBNull cell gives an empty string from ToString, so both missing and empty
                    // values receive the defaults: level 1.0 and the text "Content area".
                    if (row["Level"].ToString() == string.Empty)
                        row.SetField("Level", 1.0);
                    if (row["Content"].ToString() == string.Empty)
                        row.SetField("Content", "Content area");
                }
                else {
                    // Rows without a key lose their Level and Content values, so only keyed items
                    // carry them.
                    row.SetField("Level", (object)null);
                    row.SetField("Content", (string)null);
                }
            }
            grid.Refresh();
        }

        /// <summary>
        /// The type code selects a row filter, the columns to show, a list of names passed as
        /// `none`, a numeric mode, an optional last column and a target grid. All of these are
        /// handed to AddDCstoGrid in one call. Types 9 onward, and any unknown type, show every
        /// column of `datat` with no filter.
        /// </summary>
        public void AddReviewGrid(DataTable datat, int type) {
            try {
                int dstType = 0;
                var none = new[] {""};
                string[] columns;
                var lastColumn = "XXXXXX";
                string statement;
                DataGridView dg;

                switch (type) {
                    case 1:
                        // The filter excludes the row named "OK" and every name containing "@".
                        statement = @"Convert(Name,'System.String')<>'OK' AND Convert(Name,'System.String') NOT LIKE '%@%'";
                        dstType = 1;
                        none = new[] {"Key", "Level", "Content"};
                        columns = new[] {"Name", "Key", "Level", "Content"};
                        dg = dataGrid4;
                        break;
                    case 2:
                        statement = @"Convert(Key,'System.String')>'' ";
                        none = new[] {"OK"};
                        dstType = 3;
                        columns = new[] {"OK", "O", "Name", "Discr", "PBis", "a", "b", "c", "PVal", "Miss"};
                        dg = dataGrid6;
                        lastColumn = "O";
                        break;
                    case 3:
                        statement = @"Convert(Key,'System.String')>'' ";
                        dstType = 2;
                        columns = new[] {"F", "Name", "Loading", "PVal"};
                        dg = dataGrid8;
                        lastColumn = "F";
                        break;
                    case 4:
                        // Only keyed items marked OK are shown. Type 12 also targets dataGrid9,
                        // but with all columns and no filter.
                        statement = @"Convert(Key,'System.String')>'' AND OK=True";
                        none = new[] {""};
                        dstType = 1;
                        columns = new[] {"Name", "a", "b", "c"};
                        dg = dataGrid9;
                        break;
                    case 5:
                        statement = @"Convert(Key,'System.String')>'' AND OK=True";
                        none = new[] {""};
                        dstType = 2;
                        columns = new[] {"Name", "D", "S-DIF", "U-DIF"};
                        dg = dataGrid10;
                        lastColumn = "D";
                        break;
                    case 6:
                        var pattern = "b";
                        var pattern1 = "a";
                        // This type stops silently when no "Items1" table exists.
                        if (!ds.Tables.Contains("Items1"))
                            return;
                        // When the combo box shows the items label and the table has linked
                        // parameter columns, a_Link and b_Link are shown in place of a and b.
                        if (comboBox8.Text == Resources.Labels.Items1 && datat.Columns.Contains("a_Link") &&
                            datat.Columns.Contains("b_Link")) {
                            pattern1 = "a_Link";
                            pattern = "b_Link";
                        }
                        // The keyed-and-OK filter applies only when the items label is selected,
                        // and any other selection shows every row.
                        statement = comboBox8.Text == Resources.Labels.Items1
                                        ? @"Convert(Key,'System.String')>'' AND OK=True"
                                        : "";
                        none = new[] {"Level"};
                        dstType = 1;
                        columns = new[] {"Name", "Level", pattern1, pattern, "c"};
                        dg = dataGrid12;
                        break;
                    case 7:
                        // This type keeps positive-a items whose Key contains no semicolon.
                        statement = @"a>0 AND Convert(Name,'System.String')<>'' AND Key NOT LIKE '%;%'";
                        none = new[] {"Inc", "Level", "Content"};
                        dstType = 2;
                        columns = new[] {"Inc", "Name", "Level", "Content"};
                        dg = dataGrid15;
                        break;
                    case 8:
                        // This filter adds finite-looking difficulty bounds. For example, b = 999
                        // or b = -999 is excluded, while b = 998.5 passes.
                        statement = @"Convert(Name,'System.String')<>'' " +
                                    @"AND Key NOT LIKE '%;%' " +
                                    @"AND a>0 " +
                                    @"AND b<999 " +
                                    @"AND b>-999";
                        dstType = 3;
                        columns = new[] {"Use", "L", "Name"};
                        dg = dataGrid14;
                        lastColumn = "L";
                        break;
                    case 9:
                        statement = "";
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 0;
                        dg = dataGrid18;
                        break;
                    case 10:
                        statement = "";
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 1;
                        dg = dataGrid7;
                        break;
                    case 11:
                        statement = "";
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 2;
                        dg = dataGrid5;
                        break;
                    case 12:
                        statement = "";
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 0;
                        dg = dataGrid9;
                        break;
                    case 13:
                        statement = "";
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 1;
                        none = new[] {"Threshold"};
                        dg = dataGrid13;
                        break;
                    case 14:
                        statement = "";
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 1;
                        dg = dataGrid17;
                        break;
                    case 15:
                        statement = "";
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 0;
                        dg = dataGrid2;
                        break;
                    case 16:
                        statement = "";
                        none = new[] {"Use"};
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 2;
                        dg = dataGrid19;
                        break;
                    case 17:
                        statement = "";
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 2;
                        dg = dataGrid20;
                        break;
                    default:
                        statement = "";
                        // Unknown type codes fall back to the same setup as type 17.
                        columns = DataInterop.Import.DataTables.GetColumnsToArray(datat);
                        dstType = 2;
                        dg = dataGrid20;
                        break;
                }
                AddDCstoGrid(columns, none, datat, statement, dstType, lastColumn, dg);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Performance levels are replotted after each edit in this grid is committed.
        /// </summary>
        private void dataGrid13_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            PlotPerfLevels();
        }

        /// <summary>
        /// Hidden pages are moved into `_referenceTabControl` rather than discarded, so ShowTabPage
        /// can bring them back. A page that is not in `tabControl1` is left alone.
        /// </summary>
        private void HideTabPage(TabPage tp) {
            try {
                int index;
                index = tabControl1.TabPages.IndexOf(tp);
                if (tabControl1.TabPages.IndexOf(tp) >= 0) {
                    _referenceTabControl.TabPages.Add(tabControl1.TabPages[index]);
                    tabControl1.TabPages.Remove(tp);
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A page that was never hidden is ignored. A restored page is added at the end of
        /// `tabControl1`, not at its former position.
        /// </summary>
        private void ShowTabPage(TabPage tp) {
            try {
                if (_referenceTabControl.TabPages.IndexOf(tp) >= 0) {
                    tabControl1.TabPages.Add(_referenceTabControl.TabPages[_referenceTabControl.TabPages.IndexOf(tp)]);
                    _referenceTabControl.TabPages.Remove(tp);
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        #region "Help tree navigation"

        //Advance or retrieve help tree
        private void AdvancePage(object sender, EventArgs e) {
            // CurrentPage stops at MaxPages - 1. With MaxPages 5, a click at page 4 does nothing.
            try {
                if (CurrentPage >= MaxPages - 1)
                    return;
                CurrentPage = CurrentPage + 1;
                // navSource holds the button only while SelectedIndex changes, which raises the
                // tab control's selection events. It is cleared afterwards, so other tab changes
                // see null.
                navSource = sender;
                tabControl1.SelectedIndex = tabControl1.SelectedIndex + 1;
                navSource = null;
                // The instruction text is indexed by the new page, so Instr needs at least
                // MaxPages entries.
                instructions.Text = Instr[CurrentPage];
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        private void ReversePage(object sender, EventArgs e) {
            try {
                // Page 0 is the lower bound, and the tab moves back one step together with the
                // page counter.
                if (CurrentPage <= 0)
                    return;
                CurrentPage = CurrentPage - 1;
                navSource = sender;
                tabControl1.SelectedIndex = tabControl1.SelectedIndex - 1;
                navSource = null;
                instructions.Text = Instr[CurrentPage];
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion
    }
}
