namespace PelreNo
{
    partial class Form3
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel29 = new System.Windows.Forms.Panel();
            this.button16 = new System.Windows.Forms.Button();
            this.button17 = new System.Windows.Forms.Button();
            this.instructions = new System.Windows.Forms.RichTextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyCtrlCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteCtrlVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabWelcome = new System.Windows.Forms.TabPage();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.tabResponses = new System.Windows.Forms.TabPage();
            this.flowResponses = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOpenResponses = new System.Windows.Forms.Button();
            this.comboBoxSheet = new System.Windows.Forms.ComboBox();
            this.labelRecords = new System.Windows.Forms.Label();
            this.dataGrid2 = new System.Windows.Forms.DataGridView();
            this.tabKey = new System.Windows.Forms.TabPage();
            this.flowKey = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCheckItems = new System.Windows.Forms.Button();
            this.labelWeight = new System.Windows.Forms.Label();
            this.comboBoxWeight = new System.Windows.Forms.ComboBox();
            this.labelId = new System.Windows.Forms.Label();
            this.comboBoxId = new System.Windows.Forms.ComboBox();
            this.labelMethod = new System.Windows.Forms.Label();
            this.comboBoxMethod = new System.Windows.Forms.ComboBox();
            this.labelParameters = new System.Windows.Forms.Label();
            this.comboBoxParameters = new System.Windows.Forms.ComboBox();
            this.btnAnalyzeKey = new System.Windows.Forms.Button();
            this.splitKey = new System.Windows.Forms.SplitContainer();
            this.dataGrid4 = new System.Windows.Forms.DataGridView();
            this.dataGrid3 = new System.Windows.Forms.DataGridView();
            this.tabItems = new System.Windows.Forms.TabPage();
            this.flowItems = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAnalyzeItems = new System.Windows.Forms.Button();
            this.splitItems = new System.Windows.Forms.SplitContainer();
            this.dataGrid6 = new System.Windows.Forms.DataGridView();
            this.zedGraphControl6 = new ZedGraph.ZedGraphControl();
            this.dataGrid7 = new System.Windows.Forms.DataGridView();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.tabFactor = new System.Windows.Forms.TabPage();
            this.splitFactor = new System.Windows.Forms.SplitContainer();
            this.dataGrid8 = new System.Windows.Forms.DataGridView();
            this.zedGraphControl5 = new ZedGraph.ZedGraphControl();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.tabBias = new System.Windows.Forms.TabPage();
            this.flowBias = new System.Windows.Forms.FlowLayoutPanel();
            this.labelVariable = new System.Windows.Forms.Label();
            this.comboBox7 = new System.Windows.Forms.ComboBox();
            this.labelFocal = new System.Windows.Forms.Label();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.labelReference = new System.Windows.Forms.Label();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.splitBias = new System.Windows.Forms.SplitContainer();
            this.dataGrid10 = new System.Windows.Forms.DataGridView();
            this.dataGrid9 = new System.Windows.Forms.DataGridView();
            this.zedGraphControl2 = new ZedGraph.ZedGraphControl();
            this.tabLevels = new System.Windows.Forms.TabPage();
            this.flowLevels = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAddLevels = new System.Windows.Forms.Button();
            this.splitLevels = new System.Windows.Forms.SplitContainer();
            this.dataGrid13 = new System.Windows.Forms.DataGridView();
            this.zedGraphControl3 = new ZedGraph.ZedGraphControl();
            this.tabScale = new System.Windows.Forms.TabPage();
            this.dataGrid5 = new System.Windows.Forms.DataGridView();
            this.dataGrid18 = new System.Windows.Forms.DataGridView();
            this.panelScale = new System.Windows.Forms.Panel();
            this.groupNewScore = new System.Windows.Forms.GroupBox();
            this.flowNewScore = new System.Windows.Forms.FlowLayoutPanel();
            this.labelNewName = new System.Windows.Forms.Label();
            this.textBoxNewName = new System.Windows.Forms.TextBox();
            this.labelSetMean = new System.Windows.Forms.Label();
            this.textBoxMean = new System.Windows.Forms.TextBox();
            this.labelSetSD = new System.Windows.Forms.Label();
            this.textBoxSD = new System.Windows.Forms.TextBox();
            this.rdoSetScale = new System.Windows.Forms.RadioButton();
            this.rdoRescale = new System.Windows.Forms.RadioButton();
            this.btnCalculateScale = new System.Windows.Forms.Button();
            this.toolTipScale = new System.Windows.Forms.ToolTip(this.components);
            this.tabReference = new System.Windows.Forms.TabPage();
            this.flowReference = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOpenReference = new System.Windows.Forms.Button();
            this.comboBoxReferenceSheet = new System.Windows.Forms.ComboBox();
            this.dataGrid19 = new System.Windows.Forms.DataGridView();
            this.tabItemBank = new System.Windows.Forms.TabPage();
            this.flowItemBank = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOpenItemBank = new System.Windows.Forms.Button();
            this.comboBoxItemBankSheet = new System.Windows.Forms.ComboBox();
            this.dataGrid16 = new System.Windows.Forms.DataGridView();
            this.tabEquate = new System.Windows.Forms.TabPage();
            this.flowEquate = new System.Windows.Forms.FlowLayoutPanel();
            this.btnEquate = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.labelEquating = new System.Windows.Forms.Label();
            this.splitEquate = new System.Windows.Forms.SplitContainer();
            this.dataGrid14 = new System.Windows.Forms.DataGridView();
            this.zedGraphControl4 = new ZedGraph.ZedGraphControl();
            this.tabSelect = new System.Windows.Forms.TabPage();
            this.flowSelect = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTotal = new System.Windows.Forms.Label();
            this.numericUpDownTotal = new System.Windows.Forms.NumericUpDown();
            this.btnLow = new System.Windows.Forms.Button();
            this.btnMedium = new System.Windows.Forms.Button();
            this.btnHigh = new System.Windows.Forms.Button();
            this.btnNorm = new System.Windows.Forms.Button();
            this.comboBox8 = new System.Windows.Forms.ComboBox();
            this.labelSelect = new System.Windows.Forms.Label();
            this.splitSelect = new System.Windows.Forms.SplitContainer();
            this.dataGrid15 = new System.Windows.Forms.DataGridView();
            this.dataGrid12 = new System.Windows.Forms.DataGridView();
            this.dataGrid17 = new System.Windows.Forms.DataGridView();
            this.tabFinish = new System.Windows.Forms.TabPage();
            this.flowFinish = new System.Windows.Forms.FlowLayoutPanel();
            this.comboBoxTable = new System.Windows.Forms.ComboBox();
            this.btnSaveFile = new System.Windows.Forms.Button();
            this.dataGrid20 = new System.Windows.Forms.DataGridView();
            this.SuspendLayout();
            //
            // contextMenuStrip1
            //
            this.copyCtrlCToolStripMenuItem.Name = "copyCtrlCToolStripMenuItem";
            this.copyCtrlCToolStripMenuItem.Text = "&Copy";
            this.copyCtrlCToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
            this.copyCtrlCToolStripMenuItem.Click += new System.EventHandler(this.CopyCtrlCToolStripMenuItemClick);
            this.pasteCtrlVToolStripMenuItem.Name = "pasteCtrlVToolStripMenuItem";
            this.pasteCtrlVToolStripMenuItem.Text = "&Paste";
            this.pasteCtrlVToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
            this.pasteCtrlVToolStripMenuItem.Click += new System.EventHandler(this.PasteCtrlVToolStripMenuItemClick);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.copyCtrlCToolStripMenuItem, this.pasteCtrlVToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            //
            // panel29: Back and Next
            //
            this.panel29.Controls.Add(this.button16);
            this.panel29.Controls.Add(this.button17);
            this.panel29.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel29.Name = "panel29";
            this.panel29.Size = new System.Drawing.Size(1000, 40);
            this.button17.Location = new System.Drawing.Point(800, 6);
            this.button17.Name = "button17";
            this.button17.Size = new System.Drawing.Size(90, 28);
            this.button17.Click += new System.EventHandler(this.ReversePage);
            this.button16.Location = new System.Drawing.Point(900, 6);
            this.button16.Name = "button16";
            this.button16.Size = new System.Drawing.Size(90, 28);
            this.button16.UseVisualStyleBackColor = false;
            this.button16.Click += new System.EventHandler(this.AdvancePage);
            //
            // instructions
            //
            this.instructions.Dock = System.Windows.Forms.DockStyle.Top;
            this.instructions.Name = "instructions";
            this.instructions.Size = new System.Drawing.Size(1000, 90);
            //
            // tabControl1
            //
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.tabWelcome, this.tabResponses, this.tabItemBank, this.tabKey, this.tabItems, this.tabFactor, this.tabBias,
                this.tabLevels, this.tabReference, this.tabEquate, this.tabSelect, this.tabScale, this.tabFinish });
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.TabControl1SelectedIndexChanged);
            //
            // tabWelcome
            //
            this.labelWelcome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelWelcome.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tabWelcome.Controls.Add(this.labelWelcome);
            this.tabWelcome.Name = "tabWelcome";
            //
            // tabResponses
            //
            this.btnOpenResponses.AutoSize = true;
            this.btnOpenResponses.Name = "btnOpenResponses";
            this.btnOpenResponses.Click += new System.EventHandler(this.BtnOpenResponsesClick);
            this.comboBoxSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSheet.Name = "comboBoxSheet";
            this.comboBoxSheet.Size = new System.Drawing.Size(200, 24);
            this.comboBoxSheet.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxSheetSelectionChangeCommitted);
            this.labelRecords.AutoSize = true;
            this.labelRecords.Name = "labelRecords";
            this.labelRecords.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.flowResponses.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnOpenResponses, this.comboBoxSheet, this.labelRecords });
            this.flowResponses.AutoSize = true;
            this.flowResponses.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowResponses.Name = "flowResponses";
            this.dataGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid2.Name = "dataGrid2";
            this.tabResponses.Controls.Add(this.dataGrid2);
            this.tabResponses.Controls.Add(this.flowResponses);
            this.tabResponses.Name = "tabResponses";
            //
            // tabKey
            //
            this.btnCheckItems.AutoSize = true;
            this.btnCheckItems.Name = "btnCheckItems";
            this.btnCheckItems.Click += new System.EventHandler(this.CheckItems);
            this.labelWeight.AutoSize = true;
            this.labelWeight.Name = "labelWeight";
            this.labelWeight.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.comboBoxWeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWeight.Name = "comboBoxWeight";
            this.labelId.AutoSize = true;
            this.labelId.Name = "labelId";
            this.labelId.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.comboBoxId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxId.Name = "comboBoxId";
            this.labelMethod.AutoSize = true;
            this.labelMethod.Name = "labelMethod";
            this.labelMethod.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMethod.Items.AddRange(new object[] { "EAP", "WEAP", "MLE" });
            this.comboBoxMethod.Name = "comboBoxMethod";
            this.comboBoxMethod.Size = new System.Drawing.Size(70, 24);
            this.labelParameters.AutoSize = true;
            this.labelParameters.Name = "labelParameters";
            this.labelParameters.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.comboBoxParameters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParameters.Items.AddRange(new object[] { "1", "2", "3" });
            this.comboBoxParameters.Name = "comboBoxParameters";
            this.comboBoxParameters.Size = new System.Drawing.Size(50, 24);
            this.btnAnalyzeKey.AutoSize = true;
            this.btnAnalyzeKey.Name = "btnAnalyzeKey";
            this.btnAnalyzeKey.Click += new System.EventHandler(this.BtnAnalyzeClick);
            this.flowKey.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.btnCheckItems, this.labelWeight, this.comboBoxWeight, this.labelId, this.comboBoxId,
                this.labelMethod, this.comboBoxMethod, this.labelParameters, this.comboBoxParameters, this.btnAnalyzeKey });
            this.flowKey.AutoSize = true;
            this.flowKey.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowKey.Name = "flowKey";
            this.dataGrid4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid4.Name = "dataGrid4";
            this.dataGrid4.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid4CellEndEdit);
            this.dataGrid3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid3.Name = "dataGrid3";
            this.splitKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitKey.Name = "splitKey";
            this.splitKey.Panel1.Controls.Add(this.dataGrid4);
            this.splitKey.Panel2.Controls.Add(this.dataGrid3);
            this.splitKey.Size = new System.Drawing.Size(1000, 500);
            this.splitKey.SplitterDistance = 700;
            this.tabKey.Controls.Add(this.splitKey);
            this.tabKey.Controls.Add(this.flowKey);
            this.tabKey.Name = "tabKey";
            //
            // tabItems
            //
            this.btnAnalyzeItems.AutoSize = true;
            this.btnAnalyzeItems.Name = "btnAnalyzeItems";
            this.btnAnalyzeItems.Click += new System.EventHandler(this.BtnAnalyzeClick);
            this.flowItems.Controls.Add(this.btnAnalyzeItems);
            this.flowItems.AutoSize = true;
            this.flowItems.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowItems.Name = "flowItems";
            this.dataGrid6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid6.Name = "dataGrid6";
            this.dataGrid6.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid6RowEnter);
            this.zedGraphControl6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl6.Name = "zedGraphControl6";
            this.dataGrid7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataGrid7.Name = "dataGrid7";
            this.dataGrid7.Size = new System.Drawing.Size(400, 150);
            this.richTextBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.Size = new System.Drawing.Size(400, 90);
            this.splitItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitItems.Name = "splitItems";
            this.splitItems.Panel1.Controls.Add(this.dataGrid6);
            this.splitItems.Panel2.Controls.Add(this.zedGraphControl6);
            this.splitItems.Panel2.Controls.Add(this.dataGrid7);
            this.splitItems.Panel2.Controls.Add(this.richTextBox2);
            this.splitItems.Size = new System.Drawing.Size(1000, 500);
            this.splitItems.SplitterDistance = 560;
            this.tabItems.Controls.Add(this.splitItems);
            this.tabItems.Controls.Add(this.flowItems);
            this.tabItems.Name = "tabItems";
            //
            // tabFactor
            //
            this.dataGrid8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid8.Name = "dataGrid8";
            this.dataGrid8.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid8RowEnter);
            this.zedGraphControl5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl5.Name = "zedGraphControl5";
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(400, 90);
            this.splitFactor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitFactor.Name = "splitFactor";
            this.splitFactor.Panel1.Controls.Add(this.dataGrid8);
            this.splitFactor.Panel2.Controls.Add(this.zedGraphControl5);
            this.splitFactor.Panel2.Controls.Add(this.richTextBox1);
            this.splitFactor.Size = new System.Drawing.Size(1000, 500);
            this.splitFactor.SplitterDistance = 560;
            this.tabFactor.Controls.Add(this.splitFactor);
            this.tabFactor.Name = "tabFactor";
            //
            // tabBias
            //
            this.labelVariable.AutoSize = true;
            this.labelVariable.Name = "labelVariable";
            this.labelVariable.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.comboBox7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.SelectionChangeCommitted += new System.EventHandler(this.ComboBox7SelectionChangeCommitted);
            this.labelFocal.AutoSize = true;
            this.labelFocal.Name = "labelFocal";
            this.labelFocal.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(70, 22);
            this.labelReference.AutoSize = true;
            this.labelReference.Name = "labelReference";
            this.labelReference.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.textBox8.Name = "textBox8";
            this.textBox8.Size = new System.Drawing.Size(70, 22);
            this.btnCalculate.AutoSize = true;
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Click += new System.EventHandler(this.BtnCalculateClick);
            this.flowBias.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.labelVariable, this.comboBox7, this.labelFocal, this.textBox7, this.labelReference, this.textBox8, this.btnCalculate });
            this.flowBias.AutoSize = true;
            this.flowBias.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowBias.Name = "flowBias";
            this.dataGrid10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid10.Name = "dataGrid10";
            this.dataGrid10.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DiFgridSelectItem);
            this.dataGrid9.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataGrid9.Name = "dataGrid9";
            this.dataGrid9.Size = new System.Drawing.Size(300, 150);
            this.dataGrid9.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid9CellContentClick);
            this.zedGraphControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl2.Name = "zedGraphControl2";
            this.splitBias.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitBias.Name = "splitBias";
            this.splitBias.Panel1.Controls.Add(this.dataGrid10);
            this.splitBias.Panel1.Controls.Add(this.dataGrid9);
            this.splitBias.Panel2.Controls.Add(this.zedGraphControl2);
            this.splitBias.Size = new System.Drawing.Size(1000, 500);
            this.splitBias.SplitterDistance = 560;
            this.tabBias.Controls.Add(this.splitBias);
            this.tabBias.Controls.Add(this.flowBias);
            this.tabBias.Name = "tabBias";
            //
            // tabLevels
            //
            this.btnAddLevels.AutoSize = true;
            this.btnAddLevels.Name = "btnAddLevels";
            this.btnAddLevels.Click += new System.EventHandler(this.BtnAddLevelsClick);
            this.flowLevels.Controls.Add(this.btnAddLevels);
            this.flowLevels.AutoSize = true;
            this.flowLevels.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLevels.Name = "flowLevels";
            this.dataGrid13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid13.Name = "dataGrid13";
            this.dataGrid13.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid13_CellEndEdit);
            this.zedGraphControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl3.Name = "zedGraphControl3";
            this.splitLevels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitLevels.Name = "splitLevels";
            this.splitLevels.Panel1.Controls.Add(this.dataGrid13);
            this.splitLevels.Panel2.Controls.Add(this.zedGraphControl3);
            this.splitLevels.Size = new System.Drawing.Size(1000, 500);
            this.splitLevels.SplitterDistance = 560;
            this.tabLevels.Controls.Add(this.splitLevels);
            this.tabLevels.Controls.Add(this.flowLevels);
            this.tabLevels.Name = "tabLevels";
            //
            // tabScale
            //
            this.dataGrid5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid5.Name = "dataGrid5";
            this.dataGrid18.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataGrid18.Name = "dataGrid18";
            this.dataGrid18.Size = new System.Drawing.Size(400, 200);
            this.labelNewName.AutoSize = true;
            this.labelNewName.Name = "labelNewName";
            this.labelNewName.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.textBoxNewName.Name = "textBoxNewName";
            this.textBoxNewName.Size = new System.Drawing.Size(120, 22);
            this.labelSetMean.AutoSize = true;
            this.labelSetMean.Name = "labelSetMean";
            this.labelSetMean.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.textBoxMean.Name = "textBoxMean";
            this.textBoxMean.Size = new System.Drawing.Size(60, 22);
            this.labelSetSD.AutoSize = true;
            this.labelSetSD.Name = "labelSetSD";
            this.labelSetSD.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.textBoxSD.Name = "textBoxSD";
            this.textBoxSD.Size = new System.Drawing.Size(60, 22);
            this.rdoSetScale.AutoSize = true;
            this.rdoSetScale.Checked = true;
            this.rdoSetScale.Name = "rdoSetScale";
            this.rdoRescale.AutoSize = true;
            this.rdoRescale.Name = "rdoRescale";
            this.btnCalculateScale.AutoSize = true;
            this.btnCalculateScale.Name = "btnCalculateScale";
            this.btnCalculateScale.Click += new System.EventHandler(this.BtnCalculateScaleClick);
            this.flowNewScore.Controls.AddRange(new System.Windows.Forms.Control[] { this.labelNewName, this.textBoxNewName,
                this.labelSetMean, this.textBoxMean, this.labelSetSD, this.textBoxSD, this.rdoSetScale, this.rdoRescale, this.btnCalculateScale });
            this.flowNewScore.SetFlowBreak(this.textBoxSD, true);
            this.flowNewScore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowNewScore.Name = "flowNewScore";
            this.groupNewScore.Controls.Add(this.flowNewScore);
            this.groupNewScore.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupNewScore.Name = "groupNewScore";
            this.groupNewScore.Size = new System.Drawing.Size(640, 90);
            this.panelScale.Controls.Add(this.groupNewScore);
            this.panelScale.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelScale.Name = "panelScale";
            this.panelScale.Size = new System.Drawing.Size(1000, 90);
            this.tabScale.Controls.Add(this.dataGrid5);
            this.tabScale.Controls.Add(this.dataGrid18);
            this.tabScale.Controls.Add(this.panelScale);
            this.tabScale.Name = "tabScale";
            //
            // tabReference
            //
            this.btnOpenReference.AutoSize = true;
            this.btnOpenReference.Name = "btnOpenReference";
            this.btnOpenReference.Click += new System.EventHandler(this.BtnOpenItemFileClick);
            this.comboBoxReferenceSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReferenceSheet.Name = "comboBoxReferenceSheet";
            this.comboBoxReferenceSheet.Size = new System.Drawing.Size(200, 24);
            this.comboBoxReferenceSheet.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxSheetSelectionChangeCommitted);
            this.flowReference.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnOpenReference, this.comboBoxReferenceSheet });
            this.flowReference.AutoSize = true;
            this.flowReference.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowReference.Name = "flowReference";
            this.dataGrid19.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid19.Name = "dataGrid19";
            this.tabReference.Controls.Add(this.dataGrid19);
            this.tabReference.Controls.Add(this.flowReference);
            this.tabReference.Name = "tabReference";
            //
            // tabItemBank
            //
            this.btnOpenItemBank.AutoSize = true;
            this.btnOpenItemBank.Name = "btnOpenItemBank";
            this.btnOpenItemBank.Click += new System.EventHandler(this.BtnOpenItemFileClick);
            this.comboBoxItemBankSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxItemBankSheet.Name = "comboBoxItemBankSheet";
            this.comboBoxItemBankSheet.Size = new System.Drawing.Size(200, 24);
            this.comboBoxItemBankSheet.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxSheetSelectionChangeCommitted);
            this.flowItemBank.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnOpenItemBank, this.comboBoxItemBankSheet });
            this.flowItemBank.AutoSize = true;
            this.flowItemBank.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowItemBank.Name = "flowItemBank";
            this.dataGrid16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid16.Name = "dataGrid16";
            this.dataGrid16.ReadOnly = true;
            this.dataGrid16.AllowUserToAddRows = false;
            this.tabItemBank.Controls.Add(this.dataGrid16);
            this.tabItemBank.Controls.Add(this.flowItemBank);
            this.tabItemBank.Name = "tabItemBank";
            //
            // tabEquate
            //
            this.btnEquate.AutoSize = true;
            this.btnEquate.Name = "btnEquate";
            this.btnEquate.Click += new System.EventHandler(this.BtnEquateClick);
            this.btnUpdate.AutoSize = true;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Click += new System.EventHandler(this.BtnUpdateClick);
            this.labelEquating.AutoSize = true;
            this.labelEquating.Name = "labelEquating";
            this.labelEquating.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.flowEquate.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnEquate, this.btnUpdate, this.labelEquating });
            this.flowEquate.AutoSize = true;
            this.flowEquate.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowEquate.Name = "flowEquate";
            this.dataGrid14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid14.Name = "dataGrid14";
            this.dataGrid14.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid14RowEnter);
            this.zedGraphControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl4.Name = "zedGraphControl4";
            this.splitEquate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitEquate.Name = "splitEquate";
            this.splitEquate.Panel1.Controls.Add(this.dataGrid14);
            this.splitEquate.Panel2.Controls.Add(this.zedGraphControl4);
            this.splitEquate.Size = new System.Drawing.Size(1000, 500);
            this.splitEquate.SplitterDistance = 560;
            this.tabEquate.Controls.Add(this.splitEquate);
            this.tabEquate.Controls.Add(this.flowEquate);
            this.tabEquate.Name = "tabEquate";
            //
            // tabSelect
            //
            this.labelTotal.AutoSize = true;
            this.labelTotal.Name = "labelTotal";
            this.labelTotal.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.numericUpDownTotal.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDownTotal.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownTotal.Name = "numericUpDownTotal";
            this.numericUpDownTotal.Size = new System.Drawing.Size(60, 22);
            this.numericUpDownTotal.Value = new decimal(new int[] { 10, 0, 0, 0 });
            System.Windows.Forms.Button[] selectButtons = { this.btnLow, this.btnMedium, this.btnHigh, this.btnNorm };
            string[] selectNames = { "btnLow", "btnMedium", "btnHigh", "btnNorm" };
            for (int i = 0; i < selectButtons.Length; i++)
            {
                selectButtons[i].AutoSize = true;
                selectButtons[i].Name = selectNames[i];
                selectButtons[i].Click += new System.EventHandler(this.BtnSelectClick);
            }
            this.comboBox8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox8.Name = "comboBox8";
            this.comboBox8.Size = new System.Drawing.Size(160, 24);
            this.comboBox8.SelectionChangeCommitted += new System.EventHandler(this.ComboBox8SelectionChangeCommitted);
            this.labelSelect.AutoSize = true;
            this.labelSelect.Name = "labelSelect";
            this.labelSelect.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.flowSelect.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.labelTotal, this.numericUpDownTotal, this.btnLow, this.btnMedium, this.btnHigh, this.btnNorm, this.comboBox8, this.labelSelect });
            this.flowSelect.AutoSize = true;
            this.flowSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowSelect.Name = "flowSelect";
            this.dataGrid15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid15.Name = "dataGrid15";
            this.dataGrid12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid12.Name = "dataGrid12";
            this.dataGrid17.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataGrid17.Name = "dataGrid17";
            this.dataGrid17.Size = new System.Drawing.Size(400, 130);
            this.splitSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSelect.Name = "splitSelect";
            this.splitSelect.Panel1.Controls.Add(this.dataGrid15);
            this.splitSelect.Panel2.Controls.Add(this.dataGrid12);
            this.splitSelect.Panel2.Controls.Add(this.dataGrid17);
            this.splitSelect.Size = new System.Drawing.Size(1000, 500);
            this.splitSelect.SplitterDistance = 500;
            this.tabSelect.Controls.Add(this.splitSelect);
            this.tabSelect.Controls.Add(this.flowSelect);
            this.tabSelect.Name = "tabSelect";
            //
            // tabFinish
            //
            this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.Size = new System.Drawing.Size(200, 24);
            this.comboBoxTable.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxTableSelectionChangeCommitted);
            this.btnSaveFile.AutoSize = true;
            this.btnSaveFile.Name = "btnSaveFile";
            this.btnSaveFile.Click += new System.EventHandler(this.BtnSaveFileClick);
            this.flowFinish.Controls.AddRange(new System.Windows.Forms.Control[] { this.comboBoxTable, this.btnSaveFile });
            this.flowFinish.AutoSize = true;
            this.flowFinish.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowFinish.Name = "flowFinish";
            this.dataGrid20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid20.Name = "dataGrid20";
            this.tabFinish.Controls.Add(this.dataGrid20);
            this.tabFinish.Controls.Add(this.flowFinish);
            this.tabFinish.Name = "tabFinish";
            //
            // Form3
            //
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.instructions);
            this.Controls.Add(this.panel29);
            this.Name = "Form3";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel29;
        private System.Windows.Forms.Button button16;
        private System.Windows.Forms.Button button17;
        private System.Windows.Forms.RichTextBox instructions;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copyCtrlCToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteCtrlVToolStripMenuItem;
        private System.Windows.Forms.TabPage tabWelcome;
        private System.Windows.Forms.Label labelWelcome;
        private System.Windows.Forms.TabPage tabResponses;
        private System.Windows.Forms.FlowLayoutPanel flowResponses;
        private System.Windows.Forms.Button btnOpenResponses;
        private System.Windows.Forms.ComboBox comboBoxSheet;
        private System.Windows.Forms.Label labelRecords;
        private System.Windows.Forms.DataGridView dataGrid2;
        private System.Windows.Forms.TabPage tabKey;
        private System.Windows.Forms.FlowLayoutPanel flowKey;
        private System.Windows.Forms.Button btnCheckItems;
        private System.Windows.Forms.Label labelWeight;
        private System.Windows.Forms.ComboBox comboBoxWeight;
        private System.Windows.Forms.Label labelId;
        private System.Windows.Forms.ComboBox comboBoxId;
        private System.Windows.Forms.Label labelMethod;
        private System.Windows.Forms.ComboBox comboBoxMethod;
        private System.Windows.Forms.Label labelParameters;
        private System.Windows.Forms.ComboBox comboBoxParameters;
        private System.Windows.Forms.Button btnAnalyzeKey;
        private System.Windows.Forms.SplitContainer splitKey;
        private System.Windows.Forms.DataGridView dataGrid4;
        private System.Windows.Forms.DataGridView dataGrid3;
        private System.Windows.Forms.TabPage tabItems;
        private System.Windows.Forms.FlowLayoutPanel flowItems;
        private System.Windows.Forms.Button btnAnalyzeItems;
        private System.Windows.Forms.SplitContainer splitItems;
        private System.Windows.Forms.DataGridView dataGrid6;
        private ZedGraph.ZedGraphControl zedGraphControl6;
        private System.Windows.Forms.DataGridView dataGrid7;
        private System.Windows.Forms.RichTextBox richTextBox2;
        private System.Windows.Forms.TabPage tabFactor;
        private System.Windows.Forms.SplitContainer splitFactor;
        private System.Windows.Forms.DataGridView dataGrid8;
        private ZedGraph.ZedGraphControl zedGraphControl5;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.TabPage tabBias;
        private System.Windows.Forms.FlowLayoutPanel flowBias;
        private System.Windows.Forms.Label labelVariable;
        private System.Windows.Forms.ComboBox comboBox7;
        private System.Windows.Forms.Label labelFocal;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Label labelReference;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.SplitContainer splitBias;
        private System.Windows.Forms.DataGridView dataGrid10;
        private System.Windows.Forms.DataGridView dataGrid9;
        private ZedGraph.ZedGraphControl zedGraphControl2;
        private System.Windows.Forms.TabPage tabLevels;
        private System.Windows.Forms.FlowLayoutPanel flowLevels;
        private System.Windows.Forms.Button btnAddLevels;
        private System.Windows.Forms.SplitContainer splitLevels;
        private System.Windows.Forms.DataGridView dataGrid13;
        private ZedGraph.ZedGraphControl zedGraphControl3;
        private System.Windows.Forms.TabPage tabScale;
        private System.Windows.Forms.DataGridView dataGrid5;
        private System.Windows.Forms.DataGridView dataGrid18;
        private System.Windows.Forms.Panel panelScale;
        private System.Windows.Forms.GroupBox groupNewScore;
        private System.Windows.Forms.FlowLayoutPanel flowNewScore;
        private System.Windows.Forms.Label labelNewName;
        private System.Windows.Forms.TextBox textBoxNewName;
        private System.Windows.Forms.Label labelSetMean;
        private System.Windows.Forms.TextBox textBoxMean;
        private System.Windows.Forms.Label labelSetSD;
        private System.Windows.Forms.TextBox textBoxSD;
        private System.Windows.Forms.RadioButton rdoSetScale;
        private System.Windows.Forms.RadioButton rdoRescale;
        private System.Windows.Forms.Button btnCalculateScale;
        private System.Windows.Forms.ToolTip toolTipScale;
        private System.Windows.Forms.TabPage tabReference;
        private System.Windows.Forms.FlowLayoutPanel flowReference;
        private System.Windows.Forms.Button btnOpenReference;
        private System.Windows.Forms.ComboBox comboBoxReferenceSheet;
        private System.Windows.Forms.DataGridView dataGrid19;
        private System.Windows.Forms.TabPage tabItemBank;
        private System.Windows.Forms.FlowLayoutPanel flowItemBank;
        private System.Windows.Forms.Button btnOpenItemBank;
        private System.Windows.Forms.ComboBox comboBoxItemBankSheet;
        private System.Windows.Forms.DataGridView dataGrid16;
        private System.Windows.Forms.TabPage tabEquate;
        private System.Windows.Forms.FlowLayoutPanel flowEquate;
        private System.Windows.Forms.Button btnEquate;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Label labelEquating;
        private System.Windows.Forms.SplitContainer splitEquate;
        private System.Windows.Forms.DataGridView dataGrid14;
        private ZedGraph.ZedGraphControl zedGraphControl4;
        private System.Windows.Forms.TabPage tabSelect;
        private System.Windows.Forms.FlowLayoutPanel flowSelect;
        private System.Windows.Forms.Label labelTotal;
        private System.Windows.Forms.NumericUpDown numericUpDownTotal;
        private System.Windows.Forms.Button btnLow;
        private System.Windows.Forms.Button btnMedium;
        private System.Windows.Forms.Button btnHigh;
        private System.Windows.Forms.Button btnNorm;
        private System.Windows.Forms.ComboBox comboBox8;
        private System.Windows.Forms.Label labelSelect;
        private System.Windows.Forms.SplitContainer splitSelect;
        private System.Windows.Forms.DataGridView dataGrid15;
        private System.Windows.Forms.DataGridView dataGrid12;
        private System.Windows.Forms.DataGridView dataGrid17;
        private System.Windows.Forms.TabPage tabFinish;
        private System.Windows.Forms.FlowLayoutPanel flowFinish;
        private System.Windows.Forms.ComboBox comboBoxTable;
        private System.Windows.Forms.Button btnSaveFile;
        private System.Windows.Forms.DataGridView dataGrid20;
    }
}
