using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DataInterop.Export;
using DataInterop.Import;

namespace PelreNo.Misc
{
    /// <summary>
    /// Opens and saves data files through DataInterop, by the file's extension.
    /// </summary>
    public static class DataFiles
    {
        public static string ExtensionOf(string fileName)
        {
            return Path.GetExtension(fileName).TrimStart('.').ToLowerInvariant();
        }

        /// <summary>The sheets of an Excel workbook or the tables of an Access file; none for the others.</summary>
        public static string[] TablesOf(string fileName)
        {
            switch (ExtensionOf(fileName))
            {
                case "xls":
                case "xlsx":
                    return DataInterop.Import.Excel.GetExcelSheetNames(fileName);
                case "mdb":
                    return Access.GetAccessTableNames(fileName);
                default:
                    return new string[0];
            }
        }

        /// <summary>The data of a file (of one sheet or table where it has several).</summary>
        public static DataTable Open(string fileName, string table)
        {
            string extension = ExtensionOf(fileName);
            if (extension == "mdb")
                return Access.GetAccessData(fileName, table);
            var ds = new DataSet();
            Import.ImportData(fileName, ds, extension, table ?? "");
            DataTable data = ds.Tables[0];
            ds.Tables.Remove(data);
            return data;
        }

        /// <summary>Saves a table as xlsx, xls, csv, txt, html or sav, by the file's extension.</summary>
        public static void Save(DataTable table, string fileName)
        {
            switch (ExtensionOf(fileName))
            {
                case "xlsx":
                    ExcelX.CreateNewExcel(fileName, table);
                    break;
                case "xls":
                    DataInterop.Export.Excel.AddNewExcel(fileName, table);
                    break;
                case "csv":
                    TextHtml.CreateDelimitedTextFile(table, fileName, ",");
                    break;
                case "txt":
                    TextHtml.CreateDelimitedTextFile(table, fileName);
                    break;
                case "html":
                    File.WriteAllText(fileName, TextHtml.ConvertDataTableToHtmlFile(table));
                    break;
                case "sav":
                    DataInterop.Export.SPSS.SaveSpss(table, fileName);
                    break;
                default:
                    throw new ArgumentException("Unknown file type: " + fileName);
            }
        }

        /// <summary>
        /// Saves several tables: as the sheets of one workbook for xlsx, else each in a file of its
        /// own, named after the file and the table. Returns the files written.
        /// </summary>
        public static List<string> SaveAll(IEnumerable<DataTable> tables, string fileName)
        {
            var written = new List<string>();
            bool workbook = ExtensionOf(fileName) == "xlsx";
            foreach (DataTable table in tables)
            {
                if (workbook)
                {
                    if (written.Count == 0)
                        ExcelX.CreateNewExcel(fileName, table);
                    else
                        ExcelX.AddNewExcel(fileName, table);
                    written.Add(fileName);
                    continue;
                }
                string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)),
                    Path.GetFileNameWithoutExtension(fileName) + "_" + table.TableName + Path.GetExtension(fileName));
                Save(table, file);
                written.Add(file);
            }
            return written.Distinct().ToList();
        }
    
        /// <summary>
        /// The rows of an item parameter file (Name, a, b, c, Key, Level, Content) in a table shaped
        /// like items (Items1). A row without Name or Key, or without a numeric a or b, is left out and
        /// told of by the message it gives (missingNameOrKey, missingAOrB).
        /// </summary>
        public static DataTable ItemParameters(DataTable source, DataTable items, List<string> messages)
        {
            DataTable result = items.Clone();
            foreach (DataRow row in source.Rows)
            {
                string name = Text(source, row, "Name"), key = Text(source, row, "Key");
                double a = Number(source, row, "a"), b = Number(source, row, "b"), c = Number(source, row, "c");
                if (name == "" || key == "")
                {
                    if (!messages.Contains(Resources.Labels.missingNameOrKey)) messages.Add(Resources.Labels.missingNameOrKey);
                    continue;
                }
                if (double.IsNaN(a) || double.IsNaN(b))
                {
                    if (!messages.Contains(Resources.Labels.missingAOrB)) messages.Add(Resources.Labels.missingAOrB);
                    continue;
                }
                DataRow item = result.NewRow();
                item["Name"] = name;
                item["Key"] = key;
                item["a"] = a;
                item["b"] = b;
                item["c"] = double.IsNaN(c) ? 0 : c;
                item["Level"] = Text(source, row, "Level") == "" ? "1" : Text(source, row, "Level");
                item["Content"] = Text(source, row, "Content");
                if (result.Columns.Contains("Inc")) item["Inc"] = false;
                result.Rows.Add(item);
            }
            result.AcceptChanges();
            return result;
        }

        private static string Text(DataTable table, DataRow row, string column)
        {
            return table.Columns.Contains(column) ? Convert.ToString(row[column], CultureInfo.InvariantCulture).Trim() : "";
        }

        private static double Number(DataTable table, DataRow row, string column)
        {
            double number;
            return double.TryParse(Text(table, row, column), NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? number : double.NaN;
        }
    }
}
