/*
 * Sets up the item-analysis window and binds its data grids. Loader hides all tabs, then shows the
 * pages whose text matches a requested name. It also empties the shared DataSet ds and refills it
 * with placeholder tables whose set depends on ProcessDescr, passing them to AddReviewGrid.
 * AddDCstoGrid binds a DataTable to a DataGridView through a filtered view, builds typed columns
 * by hand and sizes them, and TrafficLightCellFormatting draws coded cells as images. Clipboard
 * handlers find the focused grid by walking the ActiveControl chain, and the row-enter handlers
 * read the selected row back from the bound view to analyse, plot or clear one item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelreNo.Analysis;
using PelreNo.Maths;
using ZedGraph;
using System.Data.SqlClient;
using PelreNo.Misc;

namespace PelreNo
{
    public partial class Form3 : Form
    {
        /// <summary>
        /// Rebuilds the form for a new set of pages. Each name in pages is matched exactly and
        /// case-sensitively against the Text of the tabs in _referenceTabControl. Names with no
        /// matching tab are ignored, and a name given twice calls ShowTabPage twice. Any exception
        /// stops the remaining steps and is only reported in a message box, so the steps already
        /// done stay in effect.
        /// </summary>
        void Loader(IEnumerable<String> pages)
        {
            try
            {
                // The tab control stays hidden while pages are hidden, shown and its tables
                // rebuilt, and is made visible again further down.
                tabControl1.Visible = false;

                button16.BackColor = ColorTranslator.FromHtml("#003EBA");
                button16.ForeColor = ColorTranslator.FromHtml("#FFFFFF");

                // Looping over a copied list keeps the loop valid even if hiding a page changes
                // tabControl1.TabPages.
                foreach (TabPage item in tabControl1.TabPages.Cast<TabPage>().ToList())
                { HideTabPage(item); }

                // Pages are looked up in _referenceTabControl, not in tabControl1, so a page
                // hidden by the loop above can still be found and shown again.
                foreach (string page in pages)
                {
                    foreach (System.Windows.Forms.TabPage item in _referenceTabControl.TabPages.Cast<TabPage>().ToList())
                    {
                        if (page == item.Text)
                        {
                            ShowTabPage(item);
                        }
                    }
                }

                // Clearing ds first means every table added below is the only table of that name,
                // so DataSet.Tables.Add does not fail on a duplicate name from an earlier load.
                ds.Tables.Clear();
                ds.AcceptChanges();

                ClearInterface(true);

                tabControl1.Visible = true;
                tabControl1.Refresh();

                panel29.Visible = true;
                button16.Visible = true;
                button17.Visible = true;

                // The page number shown is one-based while the total is MaxPages - 1. For example,
                // CurrentPage 0 and MaxPages 5 give a title ending in "1" + slash + "4".
                this.Text = Resources.Labels.formlabel + Resources.Labels.FormText_Page + (CurrentPage + 1).ToString()
                        + Resources.Labels.slash + (MaxPages - 1).ToString();

                tabControl1.SelectedIndex = 0;

                // The handler is called directly because setting SelectedIndex to a value it
                // already has raises no SelectedIndexChanged event. Without this call, the first
                // tab's setup would be skipped when index 0 was already selected.
                TabControl1SelectedIndexChanged(new object(), new EventArgs());

                tabControl1.Visible = true;

                // One context menu instance is shared by every rich text box on the form, so its
                // single Copy item serves them all.
                ContextMenuStrip menu = new ContextMenuStrip();
              
                ToolStripMenuItem copyItem = new ToolStripMenuItem("&Copy2");
                menu.Items.Add(copyItem);
                // Ctrl+C is set as the item's shortcut, and the ampersand in the caption makes C
                // its access key.
                copyItem.ShortcutKeys = (Keys.Control | Keys.C);
                copyItem.Size = new Size(164, 24);
                copyItem.Click += CopyCtrlCToolStripMenuItemClickText;

                // The boxes are made enabled but read-only, so their text can be selected and
                // copied but not edited.
                System.Windows.Forms.RichTextBox[] textBoxes = GetAll(this, typeof(System.Windows.Forms.RichTextBox));

                foreach (System.Windows.Forms.RichTextBox t in textBoxes)
                {
                    t.Enabled = true;
                    t.ReadOnly = true;
                    t.ContextMenuStrip = menu;
                }

                // Only the four process kinds named here get the Values, statistics and DifValues
                // tables and the EnterKey step. Every other kind skips straight to the Items1
                // table.
                if (ProcessDescr == Resources.Labels.radioButton1Text ||
                    ProcessDescr == Resources.Labels.radioButton2Text || ProcessDescr == Resources.Labels.radioButton3Text || ProcessDescr == Resources.Labels.radioButton4Text)
                {
                    // The table is built with one string column and two flag columns, plus one
                    // empty row so the grid has a line to type into. dataGrid3 is bound to this
                    // instance while ds receives a copy, so edits in the grid do not reach the
                    // copy in ds.
                    var values = new DataTable("Values") { TableName = "Values" };
                    values.Columns.Add("Values", typeof(string));
                    var column = new DataColumn("DoNotScore", typeof(bool));
                    values.Columns.Add(column);
                    values.AcceptChanges();
                    column = new DataColumn("Incorrect", typeof(bool));
                    values.Columns.Add(column);
                    values.Rows.Add(values.NewRow()); values.AcceptChanges();
                    dataGrid3.DataSource = values;
                    dataGrid3.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    ds.Tables.Add(values.Copy()); ds.AcceptChanges();

                    // Thirteen named statistics are added in a fixed order, each with value 0 and
                    // each committed on its own. The inner braces only limit the scope of column2
                    // and row.
                    var stats = new DataTable("PercentScore_stats");
                    {
                        var column2 = new DataColumn("Statistic", typeof(string));
                        stats.Columns.Add(column2);
                        column2 = new DataColumn("Value", typeof(decimal));
                        stats.Columns.Add(column2);
                        stats.AcceptChanges();
                        var row = stats.NewRow();
                        row.SetField("Statistic", "Mean");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "StDev");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "Skewness");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "Kurtosis");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "InterQuartileRange");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "P-25");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "Median");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "P-75");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "ResponseRate");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "Reliability");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "#Respondents");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();

                        row = stats.NewRow();
                        row.SetField("Statistic", "#Items");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();
                        
                        row = stats.NewRow();
                        row.SetField("Statistic", "#OkayItems");
                        row.SetField("Value", 0.0);
                        stats.Rows.Add(row); stats.AcceptChanges();
                    }
                    // Only the copy lands in ds. The stats instance itself is not bound to any
                    // grid here.
                    ds.Tables.Add(stats.Copy());
                    ds.AcceptChanges();

                    // DifValues holds two integer columns and one empty row. It goes to review
                    // grid 12 but, unlike the tables around it, is not added to ds.
                    var difValues = new DataTable("DifValues") { TableName = "DifValues" };
                    difValues.Columns.Add("PossibleValues", typeof(int));
                    difValues.Columns.Add("[%]", typeof(int));
                    difValues.Rows.Add(difValues.NewRow()); difValues.AcceptChanges();
                    AddReviewGrid(difValues, 12);
                    
                    EnterKey();
                }
                // Items1 is built for every process kind. Its columns are created untyped and
                // retyped afterwards, which DataColumn allows only while the table holds no data;
                // that is why the single row is added only after all types are set. The defaults
                // are true for OK, Use and Inc, a single space for Name and Key, 1 for a and 0 for
                // b.
                var items1 = new DataTable("Items1") { TableName = "Items1" };
                items1.Columns.Add("OK"); items1.Columns.Add("Name"); items1.Columns.Add("Use"); items1.Columns.Add("Inc");
                items1.Columns.Add("O"); items1.Columns.Add("D"); items1.Columns.Add("F");
                items1.Columns.Add("Key"); items1.Columns.Add("Discr"); items1.Columns.Add("PVal"); items1.Columns.Add("PValueLow");
                items1.Columns.Add("PValueMiddle"); items1.Columns.Add("PValueHigh"); items1.Columns.Add("MeanCorrect"); items1.Columns.Add("PBis");
                items1.Columns.Add("a"); items1.Columns.Add("b"); items1.Columns.Add("c"); items1.Columns.Add("Mean");
                items1.Columns.Add("Sigma"); items1.Columns.Add("nCategories"); items1.Columns.Add("ResponseRate"); items1.Columns.Add("Level");
                items1.Columns.Add("Content"); items1.Columns.Add("Loading");
                items1.Columns["OK"].DataType = typeof(bool); items1.Columns["OK"].DefaultValue = true;
                items1.Columns["Use"].DataType = typeof(bool); items1.Columns["Use"].DefaultValue = true;
                items1.Columns["Inc"].DataType = typeof(bool); items1.Columns["Inc"].DefaultValue = true;
                items1.Columns["O"].DataType = typeof(int);
                items1.Columns["D"].DataType = typeof(int);
                items1.Columns["F"].DataType = typeof(int);
                items1.Columns["Name"].DataType = typeof(string); items1.Columns["Name"].DefaultValue = " ";
                items1.Columns["Key"].DataType = typeof(string); items1.Columns["Key"].DefaultValue = " ";
                items1.Columns["Discr"].DataType = typeof(double);
                items1.Columns["PVal"].DataType = typeof(double);
                items1.Columns["PValueLow"].DataType = typeof(double);
                items1.Columns["PValueMiddle"].DataType = typeof(double);
                items1.Columns["PValueHigh"].DataType = typeof(double);
                items1.Columns["MeanCorrect"].DataType = typeof(double);
                items1.Columns["PBis"].DataType = typeof(double);
                items1.Columns["a"].DataType = typeof(double);
                items1.Columns["b"].DataType = typeof(double);
                items1.Columns["a"].DefaultValue = 1;
                items1.Columns["b"].DefaultValue = 0;
                items1.Columns["c"].DataType = typeof(double);
                items1.Columns["Mean"].DataType = typeof(double);
                items1.Columns["Sigma"].DataType = typeof(double);
                items1.Columns["nCategories"].DataType = typeof(double);
                items1.Columns["ResponseRate"].DataType = typeof(double);
                items1.Columns["Level"].DataType = typeof(string);
                items1.Columns["Content"].DataType = typeof(string);
                items1.Columns["Loading"].DataType = typeof(double);
                // One default row is added and committed, so the grids show a placeholder item
                // until real data arrives.
                items1.Rows.Add(items1.NewRow()); items1.AcceptChanges();

                // The same items1 instance is handed to six review grids, while ds receives a
                // separate copy.
                AddReviewGrid(items1, 1);
                AddReviewGrid(items1, 2);
                AddReviewGrid(items1, 3);
                AddReviewGrid(items1, 5);
                AddReviewGrid(items1, 6);
                AddReviewGrid(items1, 7);
              
                ds.Tables.Add(items1.Copy()); ds.AcceptChanges();

                // MergedItems exists only for the third and fourth process kinds. It pairs a first
                // set of item parameters with a second set, suffixed _2, and starts with no rows.
                // Its L column is one of the columns that TrafficLightCellFormatting turns into an
                // image.
                if (ProcessDescr == Resources.Labels.radioButton3Text || ProcessDescr == Resources.Labels.radioButton4Text)
                {
                    var merged = new DataTable("MergedItems") { TableName = "MergedItems" };
                    merged.Columns.Add("L", typeof(int)); merged.Columns.Add("Use", typeof(bool)); merged.Columns.Add("Inc", typeof(bool));
                    merged.Columns.Add("Name", typeof(string));
                    merged.Columns.Add("a", typeof(double)); merged.Columns.Add("b", typeof(double)); merged.Columns.Add("c", typeof(double));
                    merged.Columns.Add("Level", typeof(int)); merged.Columns.Add("Content", typeof(string));
                    merged.Columns.Add("Key", typeof(string));
                    merged.Columns.Add("a_2", typeof(double)); merged.Columns.Add("b_2", typeof(double)); merged.Columns.Add("c_2", typeof(double));
                    merged.Columns.Add("Level_2", typeof(int)); merged.Columns.Add("Content_2", typeof(string));
                    merged.Columns.Add("Key_2", typeof(string));
                    merged.AcceptChanges();
                    AddReviewGrid(merged, 8);
                    ds.Tables.Add(merged.Copy()); ds.AcceptChanges();
                }
        
                // Every process kind except the fifth and sixth gets a Responses table with a
                // single untyped Variable column and one empty row. The table is stored only in
                // ds.
                if (ProcessDescr != Resources.Labels.radioButton5Text && ProcessDescr != Resources.Labels.radioButton6Text)
                {
                    var responses = new DataTable("Responses") { TableName = "Responses" };

                    responses.Columns.Add("Variable");
                
                    responses.Rows.Add(responses.NewRow()); responses.AcceptChanges();
               
                    ds.Tables.Add(responses.Copy()); ds.AcceptChanges();
                   }

            }
            catch (Exception errorException)
            {
                // The exception is only shown as a message, and the form keeps whatever state the
                // steps before the failure produced.
                MessageBox.Show(errorException.Message);
            }
        }

        #region Copy/Paste

        /// <summary>
        /// Menu handler that runs the same copy path as the keyboard shortcuts in DgDataKeyDown.
        /// </summary>
        void CopyCtrlCToolStripMenuItemClick(object sender, EventArgs e)
        { CopyClipboard(); }

        /// <summary>
        /// Menu handler that runs the same paste path as Shift+Insert in DgDataKeyDown.
        /// </summary>
        void PasteCtrlVToolStripMenuItemClick(object sender, EventArgs e)
        { PasteClipboard(); }

        /// <summary>
        /// Copies only when the focused control's exact type is DataGridView; a subclass or any
        /// other control is ignored. GetClipboardContent takes the grid's selected cells in its
        /// standard clipboard formats.
        /// </summary>
        void CopyClipboard()
        {
            Control c = FindFocusedControl(this);
            if (c.GetType() == typeof(DataGridView))
            {
                DataGridView d = (DataGridView)c;


                DataObject dataObj = d.GetClipboardContent();
                Clipboard.SetDataObject(dataObj);
            }
        }

        /// <summary>
        /// Pastes tab-separated rows into the focused grid, starting at its current cell. Text
        /// beyond the last row or column is dropped, and pasting stops at the first empty line.
        /// Example: "1\t2\r\n3\t4\r\n" with the current cell at row 0, column 1 of a three-column
        /// grid writes 1 and 2 into columns 1 and 2 of row 0 and 3 and 4 into row 1. The trailing
        /// empty line then ends the loop. Only a FormatException from a bad value is caught.
        /// </summary>
        void PasteClipboard()
        {
            try
            {
                Control c = FindFocusedControl(this);

                if (c.GetType() == typeof(DataGridView))
                {
                    string s = Clipboard.GetText();
                    // Normalising CRLF to LF lets text with either line ending split the same way.
                    string[] lines = s.Replace("\r\n", "\n").Split('\n');

                    DataGridView d = (DataGridView)c;


                    int irow = d.CurrentCell.RowIndex;
                    int icol = d.CurrentCell.ColumnIndex;
                    foreach (string line in lines)
                    {
                        // This break ends the whole paste, not just the current line. That is also
                        // how the empty string left after a final newline stops the loop.
                        if (irow >= d.RowCount || line.Length <= 0) break;
                        {
                            string[] values = line.Split('\t');
                            for (int i = 0; i < values.GetLength(0); ++i)
                            {
                                if (icol + i >= d.ColumnCount)
                                    break;

                                var cell = d[icol + i, irow];

                                // Read-only cells are skipped, and a cell whose text already
                                // equals the pasted value is not reassigned. Other values are
                                // converted to the cell's ValueType, and text that cannot be
                                // converted raises the FormatException handled below.
                                if (!cell.ReadOnly && cell.Value.ToString() != values[i])
                                    cell.Value = Convert.ChangeType(values[i], cell.ValueType);
                            }
                            irow++;
                        }
                    }

                    // Pasting into dataGrid4 ends with AddLevelContent, the same step
                    // DataGrid4CellEndEdit runs after a manual edit.
                    if (d.Name == dataGrid4.Name)
                    { AddLevelContent(d); }

                }
            }
            catch (FormatException)
            {
                MessageBox.Show(Resources.Labels.msgPastedWrongFormat);
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this copies on Ctrl+Delete, Ctrl+Insert or
        /// Shift+Delete. Shift+Delete only copies here and removes nothing. Ctrl+C is not handled
        /// in this method.
        /// </summary>
        void DgDataKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Insert) || (e.Shift && e.KeyCode == Keys.Delete))
            {
                CopyClipboard();
            }
            if (e.Shift && e.KeyCode == Keys.Insert)
            {
                PasteClipboard();
            }
        }

        /// <summary>
        /// Walks down the ActiveControl chain from control to the innermost active control. A
        /// control that is not a ContainerControl is returned as it is. If a container along the
        /// chain has no active control, the result is null.
        /// </summary>
        public static Control FindFocusedControl(Control control)
        {
            ContainerControl container = control as ContainerControl;
            while (container != null)
            {
                control = container.ActiveControl;
                container = control as ContainerControl;
            }
            return control;
        }



        #endregion


        /// <summary>
        /// Binds datatbl to dGrid and builds its columns by hand, because automatic column
        /// generation is switched off. columns lists the data columns to show, and editables lists
        /// those that stay editable. filter is used only on the generic binding path, and the first
        /// nFixedcolumns columns are frozen. trafficvariable names a column drawn as an image. A
        /// null table returns at once, and any other exception is shown in a message box.
        /// </summary>
        void AddDCstoGrid(string[] columns,
            string[] editables, DataTable datatbl, string filter, int nFixedcolumns,
            string trafficvariable, DataGridView dGrid)
        {

            try
            {
                if (datatbl == null) return;

                // Existing columns are removed so that a repeated call rebuilds the grid instead
                // of adding a second set of columns.
                dGrid.Columns.Clear();

                dGrid.RowHeadersWidth = 20;
                dGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;

                dGrid.RowHeadersVisible = true;
                dGrid.ContextMenuStrip = contextMenuStrip1;

                dGrid.AllowUserToAddRows = false;
                dGrid.AllowUserToDeleteRows = false;
                dGrid.AllowUserToOrderColumns = false;
                dGrid.AllowUserToResizeColumns = true;
                dGrid.AllowUserToResizeRows = false;

                dGrid.AutoGenerateColumns = false;
                dGrid.BorderStyle = BorderStyle.None;
                dGrid.TabStop = true;

                dGrid.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular,
                    GraphicsUnit.Point, 0);

                // Item tables bound to any grid other than dataGrid4 get their own DataView. It
                // keeps rows whose Key is non-empty and contains no semicolon, and the filter
                // parameter is ignored on this path.
                if ((datatbl.TableName == Resources.Labels.Items1 || datatbl.TableName == Resources.Labels.Items2)
                    && dGrid.Name != dataGrid4.Name)
                {
                    {


                        // A new DataView leaves the table's DefaultView and its filter untouched
                        // for other bindings.
                        var filterrows = new DataView(datatbl);
                        filterrows.RowFilter = "Convert(Key,'System.String')<>'' AND Key NOT LIKE '%;%' ";
                        dGrid.DataSource = filterrows;
                        // dataGrid12 and dataGrid15 keep cell selection, while every other grid on
                        // this path selects whole rows.
                        if (dGrid.Name == dataGrid12.Name || dGrid.Name == dataGrid15.Name)
                        { }
                        else
                        {
                            dGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                        }
                    }
                }
                else if (dGrid.Name == dataGrid4.Name)
                {
                    {
                        // dataGrid4 always gets exactly these four columns, whatever the columns
                        // argument lists. The column-building block below is skipped for this
                        // grid.
                        dGrid.Columns.Clear();
                        dGrid.AutoGenerateColumns = false;

                        dGrid.Columns.Add("Name", "Name");
                        dGrid.Columns.Add("Key", "Key");
                        dGrid.Columns.Add("Level", "Level");
                        dGrid.Columns.Add("Content", "Content Area");
                        
                        var filterrows = new DataView(datatbl);
                        // Rows whose Key contains '@' are hidden. If that would leave no rows at
                        // all, the filter is dropped and every row is shown; ToTable is used here
                        // only to count the filtered rows.
                        filterrows.RowFilter = "Convert(Key,'System.String')<>'' AND Key NOT LIKE '%@%' ";

                        if (filterrows.ToTable().Rows.Count == 0)
                        { filterrows.RowFilter = ""; }


                        dGrid.DataSource = filterrows;

                        dGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

                        dGrid.Columns["Name"].Visible = true;
                        dGrid.Columns["Name"].Frozen = true;
                        dGrid.Columns["Name"].DataPropertyName = "Name";
                        dGrid.Columns["Name"].ReadOnly = true;

                        dGrid.Columns["Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

                        dGrid.Columns["Key"].Visible = true;
                        dGrid.Columns["Key"].DataPropertyName = "Key";
                        // The Key, Level and Content widths are fixed once to their content at
                        // bind time, while the frozen, read-only Name column keeps auto-sizing.
                        dGrid.Columns["Key"].Width = dGrid.Columns["Key"].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);

                        dGrid.Columns["Level"].Visible = true;
                        dGrid.Columns["Level"].DataPropertyName = "Level";
                        dGrid.Columns["Level"].Width = dGrid.Columns["Level"].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);

                        dGrid.Columns["Content"].Visible = true;
                        dGrid.Columns["Content"].DataPropertyName = "Content";
                        dGrid.Columns["Content"].Width = dGrid.Columns["Content"].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                        dGrid.Refresh();
                    }
                }
                else
                {
                    // This sets the filter on the table's shared DefaultView, so any other control
                    // bound to that view is filtered too. The filter applies only when the table
                    // has both Key and OK columns; otherwise an earlier filter is cleared.
                    datatbl.DefaultView.RowFilter = (datatbl.Columns.Contains("Key") && datatbl.Columns.Contains("OK")) ? filter : "";
                    dGrid.DataSource = datatbl.DefaultView;
                }


                dGrid.Font = new Font("Microsoft Sans Serif", 7.85F, FontStyle.Regular, GraphicsUnit.Point, 0);

                int nColumns = columns.Length;

                // With an empty columns list, no columns are built, so grids other than dataGrid4
                // end up with no columns.
                if (nColumns > 0 && dGrid.Name != dataGrid4.Name)
                {
                    DataGridViewColumn column;

                    // Checkbox columns for OK, Use and Inc come first, all headed "Use". OK is
                    // left out on dataGrid19 and dataGrid20. The traffic-light column follows,
                    // then the remaining listed columns in table order.
                    if (columns.Contains("OK") && dGrid.Name != dataGrid20.Name && dGrid.Name != dataGrid19.Name)
                    {
                        column = new DataGridViewCheckBoxColumn
                        {
                            Name = "OK",
                            HeaderText = "Use",
                            DataPropertyName = "OK",
                            MinimumWidth = 30
                        };

                        column.Width = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                        dGrid.Columns.Add(column);
                    }

                    if (columns.Contains("Use"))
                    {
                        column = new DataGridViewCheckBoxColumn
                        {
                            Name = "Use",
                            HeaderText = "Use",
                            DataPropertyName = "Use",
                            MinimumWidth = 30
                        };

                        column.Width = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                        dGrid.Columns.Add(column);
                    }

                    if (columns.Contains("Inc"))
                    {
                        column = new DataGridViewCheckBoxColumn
                        {
                            Name = "Inc",
                            HeaderText = "Use",
                            DataPropertyName = "Inc",
                            MinimumWidth = 30
                        };

                        column.Width = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                        dGrid.Columns.Add(column);
                    }
                    // The traffic-light column is a read-only image column at least 24 pixels
                    // wide. Its cells are turned into images by TrafficLightCellFormatting, which
                    // is attached here.
                    if (datatbl.Columns.Contains(trafficvariable))
                    {
                        DataColumn datacol = datatbl.Columns[trafficvariable];
                        dGrid.CellFormatting += TrafficLightCellFormatting;
                        column = new DataGridViewImageColumn
                        {
                            Name = datacol.ColumnName,
                            HeaderText = datacol.ColumnName,
                            DataPropertyName = datacol.ColumnName,
                            ReadOnly = true
                        };
                        dGrid.Columns.Add(column);
                        column.Width = Math.Max(24, column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true));


                    }

                    // Columns not in the list, the three flag columns already added and the
                    // traffic-light column are skipped. Each remaining column's style follows its
                    // type and whether it is listed in editables.
                    foreach (DataColumn datacol in datatbl.Columns)
                    {
                        if (!columns.Contains(datacol.ColumnName) || datacol.ColumnName == "OK" || datacol.ColumnName == "Use") continue;
                        if (datacol.ColumnName == "Inc") continue;
                        if (datacol.ColumnName == trafficvariable)
                        { continue; }

                        // Editable columns show doubles with two decimals and ints with none.
                        // Bools become checkboxes, and any other type becomes plain text.
                        if (editables.Contains(datacol.ColumnName))
                        {
                            if (datacol.DataType == typeof(bool))
                            {
                                column = new DataGridViewCheckBoxColumn
                                {
                                    Name = datacol.ColumnName,
                                    HeaderText = datacol.ColumnName,
                                    DataPropertyName = datacol.ColumnName
                                };
                                dGrid.Columns.Add(column);
                            }
                            else if (datacol.DataType == typeof(double))
                            {
                                column = new DataGridViewTextBoxColumn
                                {
                                    Name = datacol.ColumnName,
                                    HeaderText = datacol.ColumnName,
                                    DataPropertyName = datacol.ColumnName
                                };

                                var cellstyle = new DataGridViewCellStyle
                                {
                                    Format = "N2"
                                };

                                column.DefaultCellStyle = cellstyle;
                                dGrid.Columns.Add(column);
                            }

                            else if (datacol.DataType == typeof(int))
                            {
                                column = new DataGridViewTextBoxColumn
                                {
                                    Name = datacol.ColumnName,
                                    HeaderText = datacol.ColumnName,
                                    DataPropertyName = datacol.ColumnName
                                };
                                var cellstyle = new DataGridViewCellStyle
                                {
                                    Format = "N0"
                                };
                                column.DefaultCellStyle = cellstyle;
                                dGrid.Columns.Add(column);
                            }
                            else
                            {
                                column = new DataGridViewTextBoxColumn
                                {
                                    Name = datacol.ColumnName,
                                    HeaderText = datacol.ColumnName,
                                    DataPropertyName = datacol.ColumnName
                                };
                                dGrid.Columns.Add(column);
                            }

                        }
                        else if (datacol.DataType == typeof(bool))
                        {
                            column = new DataGridViewCheckBoxColumn
                            {
                                Name = datacol.ColumnName,
                                HeaderText = datacol.ColumnName,
                                DataPropertyName = datacol.ColumnName,
                                ReadOnly = true
                            };
                            dGrid.Columns.Add(column);
                        }
                        else if (datacol.DataType == typeof(int))

                        {
                            column = new DataGridViewTextBoxColumn
                            {
                                Name = datacol.ColumnName,
                                HeaderText = datacol.ColumnName,
                                DataPropertyName = datacol.ColumnName
                            };
                            var cellstyle = new DataGridViewCellStyle
                            {
                                Format = "N0"
                            };
                            column.DefaultCellStyle = cellstyle;
                            dGrid.Columns.Add(column);
                        }

                        else if (datacol.DataType.IsValueType && datatbl.TableName == "Item Analysis")
                        {
                            column = new DataGridViewTextBoxColumn
                            {
                                Name = datacol.ColumnName,
                                HeaderText = datacol.ColumnName,
                                DataPropertyName = datacol.ColumnName
                            };

                            var cellstyle = new DataGridViewCellStyle
                            {
                                Format = "N1"
                            };
                            column.DefaultCellStyle = cellstyle;

                            dGrid.Columns.Add(column);
                        }
                        else if (datacol.DataType.IsValueType)
                        {
                            column = new DataGridViewTextBoxColumn
                            {
                                Name = datacol.ColumnName,
                                HeaderText = datacol.ColumnName,
                                DataPropertyName = datacol.ColumnName,
                                ReadOnly = true
                            };

                            var cellstyle = new DataGridViewCellStyle
                            {
                                Format = "N2"
                            };
                            column.DefaultCellStyle = cellstyle;
                            dGrid.Columns.Add(column);
                        }
                        else
                        {
                            column = new DataGridViewTextBoxColumn
                            {
                                Name = datacol.ColumnName,
                                HeaderText = datacol.ColumnName,
                                DataPropertyName = datacol.ColumnName,
                                ReadOnly = true
                            };
                            dGrid.Columns.Add(column);
                        }

                        // Every column added in this loop first sizes to its content, and the
                        // width check below may then switch it to Fill.
                        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

                    }

                    dGrid.Visible = true;

                    // If the columns fit, the spare width is shared out. For example, columns
                    // totalling 400 pixels plus a 17-pixel scrollbar, the 20-pixel row header and
                    // 3 give 440, which fits a 500-pixel grid, so columns switch to Fill. Image
                    // columns, "Use"-headed columns, Level, and Name (except on dataGrid14) keep
                    // their width. If the total does not fit, as in a 430-pixel grid, every column
                    // sizes to its content and the grid scrolls horizontally.
                    if (dGrid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible)
                        + SystemInformation.VerticalScrollBarWidth + dGrid.RowHeadersWidth + 3 <= dGrid.Width)
                    {
                        foreach (DataGridViewColumn item in dGrid.Columns)
                        {
                            if (item.GetType() == typeof(DataGridViewImageColumn))
                                continue;

                            if (item.HeaderText == "Name" && dGrid.Name != dataGrid14.Name)
                                continue;

                            if (item.HeaderText == "Use" || item.HeaderText == "Level") continue;

                            item.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                        }
                    }
                    else
                    {
                        foreach (DataGridViewColumn item in dGrid.Columns)
                        { item.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells; }

                    }
                }
                {
                    // Freezing runs on every path, dataGrid4 included. An nFixedcolumns larger
                    // than the column count throws, and the exception is reported by the catch
                    // below.
                    for (int i = 0; i < nFixedcolumns; i++)
                    { dGrid.Columns[i].Frozen = true; }


                    dGrid.ResumeLayout(false);

                    // The KeyDown handler gives the grid the copy and paste keys of DgDataKeyDown.
                    dGrid.KeyDown += DgDataKeyDown;

                    dGrid.Visible = true;
                    dGrid.Refresh();
                    dGrid.Show();
                }
            }
            catch (Exception errorException)
            {
                MessageBox.Show(errorException.Message);
            }
        }

        /// <summary>
        /// Shows codes in the O, D, F and L columns as images: "2" gives _warningImage, "1" gives
        /// _cautionImage and "0" gives _safeImage. The raw code becomes the cell's tooltip, and any
        /// other value is shown unchanged. Only the displayed value changes; the bound data keeps
        /// the code.
        /// </summary>
        private void TrafficLightCellFormatting(object sender,
            System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            var view = (DataGridView)sender;

            if (view.Columns[e.ColumnIndex].Name.Equals("O")
                || view.Columns[e.ColumnIndex].Name.Equals("D")
                || view.Columns[e.ColumnIndex].Name.Equals("F")
                || view.Columns[e.ColumnIndex].Name.Equals("L"))
            {
                string cellValue = Convert.ToString(e.Value);

                // Convert.ToString turns DBNull and null into an empty string, so missing values
                // get no image and no tooltip.
                if (cellValue == "") { e.Value = null; return; }

                DataGridViewCell cell = view[e.ColumnIndex, e.RowIndex];
                cell.ToolTipText = cellValue;

                switch (cellValue)
                {
                    case "2":
                        e.Value = _warningImage;
                        break;
                    case "1":
                        e.Value = _cautionImage;
                        break;
                    case "0":
                        e.Value = _safeImage;
                        break;
                }
            }
        }

        #region Events


        /// <summary>
        /// Edits reported with a negative row index are ignored. Any other edit in dataGrid4 runs
        /// AddLevelContent, as a paste into that grid does.
        /// </summary>
        private void DataGrid4CellEndEdit(object sender,
            System.Windows.Forms.DataGridViewCellEventArgs e)
        {

            int row = e.RowIndex;
            if (row < 0) return;
            AddLevelContent(sender);
        }


        private void DataGrid6RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;

            try
            {
                // ToTable copies the whole bound view on each row change, and the grid's row index
                // is used as a position in that copy.
                DataRow row = ((DataView)dataGrid6.DataSource).ToTable().Rows[rowIndex];
                string name = Convert.ToString(row["Name"]);
                var a = Convert.ToDouble(row["a"]);
                var b = Convert.ToDouble(row["b"]);
                bool use = Convert.ToBoolean(row["Use"]);

                // The exact pair a = -1 and b = -999 takes the else branch. For example, a = -1
                // with b = 0 is still analysed, and so is a = 2 with b = -999.
                if (use && !double.IsNaN(a) && (a != -1 || b != -999))
                {
                    AnalyzeSingleItem(name);

                    PlotSingleItem(name, false);
                }
                else
                {
                    richTextBox2.Text = Resources.Labels.reanalyze;

                    dataGrid7.DataSource = null;
                    dataGrid7.Refresh();
                    zedGraphControl6.GraphPane.Title.Text = "";
                    zedGraphControl6.GraphPane.CurveList.Clear();
                    zedGraphControl6.Refresh();

                }
            }
            catch (Exception errorException)
            {
                MessageBox.Show(errorException.Message);
            }
        }





        /// <summary>
        /// When a row of dataGrid14 is entered, the item is plotted only if its Use flag is true.
        /// Otherwise nothing is cleared, unlike DataGrid6RowEnter, and this handler has no try
        /// block, so conversion errors propagate to the caller.
        /// </summary>
        private void DataGrid14RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            DataRow row = ((DataView)dataGrid14.DataSource).ToTable().Rows[rowIndex];

            string name = Convert.ToString(row["Name"]);
            bool use = Convert.ToBoolean(row["Use"]);

            if (use)
            {
                PlotLinkedItem(name);
            }
        }
        #endregion
    }
}
