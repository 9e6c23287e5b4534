using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PelreNo;
using PelreNo.Misc;
using PelreNo.Resources;
using Xunit;
using MainMenu = PelreNo.MainMenu;

namespace Tests
{
    /// <summary>Drives the wizard (Form3) as the program runs it, shown under Xvfb.</summary>
    public static class Wizard
    {
        public static string[] Processes()
        {
            return new[] { Labels.radioButton1Text, Labels.radioButton2Text, Labels.radioButton3Text,
                           Labels.radioButton4Text, Labels.radioButton5Text, Labels.radioButton6Text };
        }

        public static Form3 Open(string process)
        {
            var form = new Form3(process, MainMenu.PagesOf(process));
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Member<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Call(object form, string name, params object[] arguments)
        {
            form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, arguments);
        }

        /// <summary>Keys every item "A" on the Key page and updates the value list, as the user does.</summary>
        public static void KeyAllItems(Form3 form)
        {
            ShowPage(form, Labels.b3ItemKeysText);
            foreach (DataRow row in form.ds.Tables[Labels.Items1].Rows)
                if (Convert.ToString(row["Name"]).StartsWith("Q")) row["Key"] = "A";
            Call(form, "CheckItems", form, EventArgs.Empty);
        }

        public static void ShowPage(Form3 form, string page)
        {
            var tabs = Member<TabControl>(form, "tabControl1");
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(t => t.Text == page);
            Application.DoEvents();
        }

        public static Form3 Analyzed(string process, string responsesFile)
        {
            Form3 form = Open(process);
            form.LoadResponses(responsesFile, "");
            KeyAllItems(form);
            Call(form, "BtnAnalyzeClick", form, EventArgs.Empty);
            return form;
        }
    }

    /// <summary>The wizard's pages, navigation, import, key and save.</summary>
    public class WizardTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "wizard" + Guid.NewGuid().ToString("N"));

        public WizardTests() { Directory.CreateDirectory(_folder); }

        public void Dispose() { Directory.Delete(_folder, true); }

        public string WriteResponses(int examinees = 300, double groupShift = 0)
        {
            string file = Path.Combine(_folder, "responses.csv");
            DataInterop.Export.TextHtml.CreateDelimitedTextFile(TestData.Responses(examinees, 1, groupShift), file, ",");
            return file;
        }

        [Fact]
        public void NextAndBackWalkEveryProcessPages()
        {
            foreach (string process in Wizard.Processes())
            {
                string[] pages = MainMenu.PagesOf(process);
                using (Form3 form = Wizard.Open(process))
                {
                    var tabs = Wizard.Member<TabControl>(form, "tabControl1");
                    Assert.Equal(pages, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                    var next = Wizard.Member<Button>(form, "button16");
                    var back = Wizard.Member<Button>(form, "button17");
                    for (int i = 1; i < pages.Length + 1; i++)
                    {
                        next.PerformClick();
                        Assert.Equal(pages[Math.Min(i, pages.Length - 1)], tabs.SelectedTab.Text);
                        Assert.Equal(form.Instr[form.CurrentPage], Wizard.Member<RichTextBox>(form, "instructions").Text);
                    }
                    for (int i = pages.Length - 2; i >= -1; i--)
                        back.PerformClick();
                    Assert.Equal(pages[0], tabs.SelectedTab.Text);
                    Assert.Equal(0, form.CurrentPage);
                }
            }
        }

        [Fact]
        public void ResponsesImportThroughTheProgramsDispatch()
        {
            string xlsx = Path.Combine(_folder, "responses.xlsx");
            DataInterop.Export.ExcelX.CreateNewExcel(xlsx, TestData.Responses(40));
            foreach (string file in new[] { WriteResponses(40), xlsx })
            {
                using (Form3 form = Wizard.Open(Labels.radioButton1Text))
                {
                    form.LoadResponses(file, DataFiles.TablesOf(file).FirstOrDefault());
                    Assert.Equal(40, form.ds.Tables["Responses"].Rows.Count);
                    DataTable items = form.ds.Tables[Labels.Items1];
                    Assert.Equal(form.ds.Tables["Responses"].Columns.Cast<DataColumn>().Select(c => c.ColumnName),
                        items.Rows.Cast<DataRow>().Select(r => r.Field<string>("Name")));
                    Assert.True(items.Rows.Cast<DataRow>().All(r => r.IsNull("Key")));
                    Wizard.ShowPage(form, Labels.b3ItemKeysText);
                    Assert.Equal(13, Wizard.Member<DataGridView>(form, "dataGrid4").Rows.Count);
                    Assert.Contains("40", Wizard.Member<Label>(form, "labelRecords").Text);
                }
            }
        }

        [Fact]
        public void KeyedItemsListTheirResponseCodes()
        {
            using (Form3 form = Wizard.Open(Labels.radioButton1Text))
            {
                form.LoadResponses(WriteResponses(60), "");
                Wizard.ShowPage(form, Labels.b3ItemKeysText);
                DataTable items = form.ds.Tables[Labels.Items1];
                items.Select("Name='Q01'")[0]["Key"] = "A";
                items.Select("Name='Q02'")[0]["Key"] = "A";
                Wizard.Call(form, "CheckItems", form, EventArgs.Empty);
                Assert.Equal(new[] { "Q01", "Q02" }, form.testitems);
                Assert.Equal(new[] { "A", "B", "C" }, form.ds.Tables["Values"].Rows.Cast<DataRow>().Select(r => r.Field<string>("Values")));
                Assert.Equal("1", items.Select("Name='Q01'")[0]["Level"]);

                // Shift+Insert pastes spreadsheet lines into the keys; Ctrl+Insert copies.
                var grid = Wizard.Member<DataGridView>(form, "dataGrid4");
                int row = items.Rows.IndexOf(items.Select("Name='Q03'")[0]);
                grid.CurrentCell = grid[grid.Columns["Key"].Index, row];
                form.ActiveControl = grid;
                Clipboard.SetText("B\r\nC\r\n");
                Wizard.Call(form, "DgDataKeyDown", grid, new KeyEventArgs(Keys.Shift | Keys.Insert));
                Assert.Equal(new object[] { "B", "C" }, new[] { "Q03", "Q04" }.Select(n => items.Select("Name='" + n + "'")[0]["Key"]));
                Clipboard.SetText("Z");
                Wizard.Call(form, "DgDataKeyDown", grid, new KeyEventArgs(Keys.Control | Keys.Insert));
                Assert.Equal("B", items.Select("Name='Q03'")[0]["Key"]);
                Assert.Equal("B", Clipboard.GetText().Trim());
            }
        }

        [Fact]
        public void TablesSaveAndReadBack()
        {
            DataTable table = TestData.Items();
            foreach (string extension in new[] { "xlsx", "csv", "sav" })
            {
                string file = Path.Combine(_folder, "items." + extension);
                DataFiles.Save(table, file);
                DataTable back = DataFiles.Open(file, DataFiles.TablesOf(file).FirstOrDefault());
                Assert.Equal(table.Rows.Count, back.Rows.Count);
                Assert.Equal("Q10", Convert.ToString(back.Rows[9]["Name"]));
                Assert.Equal(1.0, Convert.ToDouble(back.Rows[9]["a"]));
                Assert.Equal("True", Convert.ToString(back.Rows[9]["OK"]));
            }
            List<string> written = DataFiles.SaveAll(new[] { table, TestData.Responses(5) }, Path.Combine(_folder, "all.csv"));
            Assert.Equal(new[] { "all_Items1.csv", "all_Responses.csv" }, written.Select(Path.GetFileName));
        }
    }
}
