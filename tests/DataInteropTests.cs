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
            File.WriteAllText(FileOf("a.csv"), "Name,Score,Code\n\"Smith, Ann\",1.5,7\n\"Bob \"\"B\"\"\",,x\n\nCy,3,8\nDi,4\n");
            DataTable table = ImportFile(FileOf("a.csv"), "csv");
            Assert.Equal(4, table.Rows.Count);
            Assert.True(table.Rows[3].IsNull("Code"));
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
            Assert.Throws<CSVReaderException>(() => ImportFile(FileOf("bad.csv"), "csv"));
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
            DataTable sample = Sample();
            sample.Rows.Add("<b>Al & Co</b>", 3.0);
            string html = DataInterop.Export.TextHtml.ConvertDataTableToHtmlFile(sample);
            Assert.Contains("<td align='left' valign='top'>Score</td>", html);
            Assert.Contains("<td align='left' valign='top'>Bob</td>", html);
            Assert.Contains("<td align='left' valign='top'>&lt;b&gt;Al &amp; Co&lt;/b&gt;</td>", html);
        }

        [Fact]
        public void XlsWrittenThenReadBack()
        {
            DataInterop.Export.Excel.AddNewExcel(FileOf("a.xls"), Sample());
            Assert.Equal(new[] { "Sample" }, Excel.GetExcelSheetNames(FileOf("a.xls")));
            DataTable table = ImportFile(FileOf("a.xls"), "xls", "Sample");
            Assert.Equal(new object[] { "Bob", "2" }, table.Rows[1].ItemArray.Select(Convert.ToString).ToArray());

            // A blank cell inside the header's width and a boolean cell read as they stand.
            var workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var sheet = workbook.CreateSheet("Cells");
            sheet.CreateRow(0).Also(r => { r.CreateCell(0).SetCellValue("Name"); r.CreateCell(1).SetCellValue("Done"); r.CreateCell(2).SetCellValue("Score"); });
            sheet.CreateRow(1).Also(r => { r.CreateCell(0).SetCellValue("Ann"); r.CreateCell(2).SetCellValue(3); });
            sheet.CreateRow(2).Also(r => { r.CreateCell(0).SetCellValue("Bob"); r.CreateCell(1).SetCellValue(true); r.CreateCell(2).SetCellValue(4); });
            using (var stream = File.Create(FileOf("cells.xls"))) workbook.Write(stream);
            table = ImportFile(FileOf("cells.xls"), "xls", "Cells");
            Assert.Equal(new[] { "Ann||3", "Bob|True|4" }, table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }

        [Fact]
        public void XlsxWrittenThenReadBack()
        {
            DataInterop.Export.ExcelX.CreateNewExcel(FileOf("a.xlsx"), Sample());
            DataInterop.Export.ExcelX.AddNewExcel(FileOf("a.xlsx"), Sample().Copy().Also(t => t.TableName = "Second"));
            Assert.Equal(new[] { "Sample", "Second" }, Excel.GetExcelSheetNames(FileOf("a.xlsx")));
            DataTable table = ImportFile(FileOf("a.xlsx"), "xlsx", "Second");
            Assert.Equal(new object[] { "Bob", "2" }, table.Rows[1].ItemArray.Select(Convert.ToString).ToArray());
            Assert.ThrowsAny<Exception>(() => ImportFile(FileOf("a.xlsx"), "xlsx", "NoSuchSheet"));
            var formula = new DocumentFormat.OpenXml.Spreadsheet.Cell(new DocumentFormat.OpenXml.Spreadsheet.CellFormula("1+1"),
                new DocumentFormat.OpenXml.Spreadsheet.CellValue("2"));
            Assert.Equal("2", Excel.GetCellStringValue(null, formula));
        }

        [Fact]
        public void ArrayListOfStringsBecomesATableOfTheirProperties()
        {
            DataTable table = DataTables.ArrayListToDataTable(new System.Collections.ArrayList { "ab", "c" });
            Assert.Equal(new object[] { "2", "1" }, table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["Length"])).ToArray());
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
