using System;
using System.Data;
using System.IO;
using System.Linq;
using DataInterop;
using DataInterop.Import;
using Xunit;

namespace Tests
{
    public class DataInteropTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "interop" + Guid.NewGuid().ToString("N"));

        public DataInteropTests() { Directory.CreateDirectory(_folder); }

        public void Dispose() { Directory.Delete(_folder, true); }

        private string FileOf(string name) { return Path.Combine(_folder, name); }

        private static DataTable Sample()
        {
            var table = new DataTable("Sample");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Score", typeof(double));
            table.Rows.Add("Ann", 1.5);
            table.Rows.Add("Bob", 2.0);
            return table;
        }

        private static DataTable ImportFile(string file, string extension, string sheet = "")
        {
            var ds = new DataSet();
            Import.ImportData(file, ds, extension, sheet);
            return ds.Tables[0];
        }

        [Fact]
        public void CsvImportReadsQuotedFieldsAndTypesEachColumnByAllRows()
        {
            File.WriteAllText(FileOf("a.csv"), "Name,Score,Code\n\"Smith, Ann\",1.5,7\n\"Bob \"\"B\"\"\",,x\n\nCy,3,8\n");
            DataTable table = ImportFile(FileOf("a.csv"), "csv");
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("Smith, Ann", table.Rows[0]["Name"]);
            Assert.Equal("Bob \"B\"", table.Rows[1]["Name"]);
            Assert.Equal(typeof(string), table.Columns["Score"].DataType);
            Assert.Equal(typeof(string), table.Columns["Code"].DataType);
            Assert.Equal("x", table.Rows[1]["Code"]);
        }

        [Fact]
        public void CsvReaderRefusesAnUnterminatedQuote()
        {
            File.WriteAllText(FileOf("bad.csv"), "Name,Score\n\"Ann,1\n");
            using (var reader = new CSVReader(FileOf("bad.csv")))
            {
                reader.GetCSVLine();
                Assert.Throws<CSVReaderException>(() => reader.GetCSVLine());
            }
            Assert.Equal(0, ImportFile(FileOf("bad.csv"), "csv").Rows.Count);
        }

        [Fact]
        public void DelimitedTextExportReadsBackAsTabText()
        {
            DataInterop.Export.TextHtml.CreateDelimitedTextFile(Sample(), FileOf("a.txt"));
            DataTable table = ImportFile(FileOf("a.txt"), "txt");
            Assert.Equal(typeof(double), table.Columns["Score"].DataType);
            Assert.Equal(new object[] { "Bob", 2.0 }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void HtmlExportHoldsHeaderAndCells()
        {
            string html = DataInterop.Export.TextHtml.ConvertDataTableToHtmlFile(Sample());
            Assert.Contains("<td align='left' valign='top'>Score</td>", html);
            Assert.Contains("<td align='left' valign='top'>Bob</td>", html);
        }

        [Fact]
        public void XlsWrittenThenReadBack()
        {
            DataInterop.Export.Excel.AddNewExcel(FileOf("a.xls"), Sample());
            Assert.Equal(new[] { "Sample" }, Excel.GetExcelSheetNames(FileOf("a.xls")));
            DataTable table = ImportFile(FileOf("a.xls"), "xls", "Sample");
            Assert.Equal(new object[] { "Bob", "2" }, table.Rows[1].ItemArray.Select(Convert.ToString).ToArray());
        }

        [Fact]
        public void XlsxWrittenThenReadBack()
        {
            DataInterop.Export.ExcelX.CreateNewExcel(FileOf("a.xlsx"), Sample());
            DataInterop.Export.ExcelX.AddNewExcel(FileOf("a.xlsx"), Sample().Copy().Also(t => t.TableName = "Second"));
            Assert.Equal(new[] { "Sample", "Second" }, Excel.GetExcelSheetNames(FileOf("a.xlsx")));
            DataTable table = ImportFile(FileOf("a.xlsx"), "xlsx", "Second");
            Assert.Equal(new object[] { "Bob", "2" }, table.Rows[1].ItemArray.Select(Convert.ToString).ToArray());
        }

        [Fact]
        public void SavThroughTheStandInKeepsTypes()
        {
            DataInterop.Export.SPSS.SaveSpss(Sample(), FileOf("a.sav"));
            DataTable table = ImportFile(FileOf("a.sav"), "sav");
            Assert.Equal(typeof(double), table.Columns["Score"].DataType);
            Assert.Equal(1.5, table.Rows[0]["Score"]);
        }
    }

    internal static class Extensions
    {
        public static T Also<T>(this T value, Action<T> action) { action(value); return value; }
    }
}
