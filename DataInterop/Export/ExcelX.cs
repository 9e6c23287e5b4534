/*
 * Writes a DataTable to an .xlsx workbook. It first tries an OLE DB connection to the Excel
 * provider, and if anything on that path throws it writes the file through EPPlus instead.
 * CreateNewExcel and AddNewExcel both hand the table to AddBulkRecords, which builds a CREATE
 * TABLE statement with CreateTableQuery and then inserts one parameterised row per DataRow. The
 * two entry points differ only in their fallback: CreateNewExcel deletes an existing file before
 * EPPlus writes it, while AddNewExcel opens the existing file and adds a worksheet to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// ReSharper disable once CheckNamespace
namespace DataInterop.Export
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once IdentifierTypo
    public class ExcelX
    {
        /// <summary>
        /// Create new Excell spereadsheet
        /// </summary>
        /// <param name="fileName">FileName destination for file creation</param>
        /// <param name="dt">DataTable DatatableToSave</param>
        public static void CreateNewExcel(string fileName, System.Data.DataTable dt)
        {
            var fileExt = System.IO.Path.GetExtension(fileName);
            // The comparison is case-sensitive, so "Report.XLSX" or a name with no extension
            // returns without writing anything.
            if (fileExt != ".xlsx") return;
            try
            {
                //Attempt using OLEDB driver to create the spreadsheet
                fileName = fileName.Replace(fileExt, ".xlsx");
                // The using block disposes the connection before control reaches the catch block,
                // even when AddBulkRecords throws part way.
                using (
                    System.Data.OleDb.OleDbConnection con =
                        new System.Data.OleDb.OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" +
                                                              fileName + ";Extended Properties=Excel 12.0 Xml"))
                {
                    AddBulkRecords(dt.TableName, dt, con);
                }
            }
            catch
            {
                //Fall back to attempt to create an EPPlus spreadsheet
                var file = new System.IO.FileInfo(fileName);
                // Deleting first means the package starts empty rather than loading the old
                // workbook, so the saved file holds only this table's sheet.
                if (file.Exists)
                {
                    file.Delete();
                    file = new System.IO.FileInfo(fileName);
                }
                using (var pck = new OfficeOpenXml.ExcelPackage(file))
                {
                    // The sheet takes the DataTable's name. EPPlus cell indexes are 1-based, hence
                    // the +1 offsets and data starting at row 2 below the header: row 0, column 0
                    // of the table lands in cell A2.
                    var wk = pck.Workbook.Worksheets.Add(dt.TableName);
                    // write the column names in the first row
                    for (var i = 0; i < dt.Columns.Count; i++)
                    {
                        wk.Cells[1, i + 1].Value = dt.Columns[i].ColumnName;
                    }

                    // put data in the correct columns
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        // Values are written as their original objects rather than as text, so
                        // numeric cells stay numeric in the sheet.
                        var itemArray = dt.Rows[i].ItemArray;
                        for (var j = 0; j < dt.Columns.Count; j++)
                        {
                            wk.Cells[i + 2, j + 1].Value = itemArray[j];
                        }
                    }
                    // Sizes every column to its content, with a minimum width of zero.
                    wk.Cells.AutoFitColumns(0);
                    // Workbook metadata: the title repeats the sheet name, and author and company
                    // are fixed strings.
                    pck.Workbook.Properties.Title = dt.TableName;
                    pck.Workbook.Properties.Author = "BRAROVEL";
                    pck.Workbook.Properties.Company = "BRAROVEL";
                    pck.Save();
                }
            }
        }

        /// <summary>
        /// Add new sheet into and existing spereadsheet
        /// </summary>
        /// <param name="fileName">FileName destination</param>
        /// <param name="dt">DatatableToSave</param>
        public static void AddNewExcel(string fileName, System.Data.DataTable dt)
        {
            var fileExt = System.IO.Path.GetExtension(fileName);
            if (fileExt != ".xlsx") return;
            try
            {
                fileName = fileName.Replace(fileExt, ".xlsx");
                using (
                    System.Data.OleDb.OleDbConnection con =
                        new System.Data.OleDb.OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" +
                                                              fileName + ";Extended Properties=Excel 12.0 Xml"))
                {
                    // This is the same OLE DB call CreateNewExcel makes; the two methods differ
                    // only in what the catch block does.
                    AddBulkRecords(dt.TableName, dt, con);
                }
            }
            catch
            {
                var file = new System.IO.FileInfo(fileName);
                // Nothing is deleted here, so when the file exists ExcelPackage loads it and
                // Worksheets.Add places this sheet beside the ones already there.
                using (var pck = new OfficeOpenXml.ExcelPackage(file))
                {
                    var wk = pck.Workbook.Worksheets.Add(dt.TableName);
                    for (var i = 0; i < dt.Columns.Count; i++)
                    {
                        wk.Cells[1, i + 1].Value = dt.Columns[i].ColumnName;
                    }
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        var itemArray = dt.Rows[i].ItemArray;
                        for (var j = 0; j < dt.Columns.Count; j++)
                        {
                            wk.Cells[i + 2, j + 1].Value = itemArray[j]; // put data in the correct columns
                        }
                    }
                    wk.Cells.AutoFitColumns(0);
                    pck.Workbook.Properties.Title = dt.TableName;
                    pck.Workbook.Properties.Author = "BRAROVEL";
                    pck.Workbook.Properties.Company = "BRAROVEL";
                    pck.Save();
                }
            }
        }

        // ReSharper disable once UnusedMember.Global
        public static string CreateTableQuery(List<string> al, List<string> types, string tableName)
        {
            // Builds "create TABLE [name] ( [col] type, ... )", with every identifier bracketed
            // and any "]" doubled so it cannot close the bracket early. For al = {"Age", "Name"},
            // types = {"numeric", "text"} and tableName "T", the result is "create TABLE [T] (
            // [Age] numeric, [Name] text )". types is indexed in step with al, so it needs at
            // least as many entries.
            var sb = new StringBuilder();
            sb.Append("create TABLE [");
            sb.Append(tableName.Replace("]", "]]"));
            sb.Append("] ( ");
            for (var i = 0; i < al.Count; i++)
            {
                // Only the first column goes in without a leading ", " separator.
                if (i == 0)
                {
                    sb.Append("[");
                    sb.Append(al[i].Replace("]", "]]"));
                    sb.Append("] ");
                    sb.Append(types[i]);
                }
                else
                {
                    sb.Append(", [");
                    sb.Append(al[i].Replace("]", "]]"));
                    sb.Append("] ");
                    sb.Append(types[i]);
                }
            }
            sb.Append(" )");
            return sb.ToString().Substring(0, sb.ToString().Length);
        }

        /// <summary>
        /// Convert a datatable into an Excel spreadsheet
        /// </summary>
        /// <param name="tblName">Datatable Name</param>
        /// <param name="values">Datatable to convert</param>
        /// <param name="con">The OLE DB connection to use</param>
        public static void AddBulkRecords(string tblName, System.Data.DataTable values, 
            System.Data.OleDb.OleDbConnection con)
        {
            //Create the table and insert records into it
            con.Open();
            var count = 0;
            var ColumnNames = new List<string>();
            var datatypes = new List<string>();
            // Only double columns map to the provider's numeric type; every other DataType,
            // including int and DateTime, becomes text.
            foreach (System.Data.DataColumn dc in values.Columns)
            {
                count = count + 1;
                ColumnNames.Add(dc.ColumnName);
                if (dc.DataType == typeof(double))
                {
                    datatypes.Add("numeric");
                }
                else
                {
                    datatypes.Add("text");
                }
            }

            // Any "Values" in the table name becomes "Numeric_values", and the query gets the same
            // swap for " Values". sheetName keeps the renamed form so the INSERT targets the sheet
            // that was just created.
            var sheetName = tblName.Replace("Values", "Numeric_values");
            var creationQuery = CreateTableQuery(ColumnNames, datatypes, sheetName);
            creationQuery = creationQuery.Replace(" Values", " Numeric_values");
            var cmd = new System.Data.OleDb.OleDbCommand(creationQuery, con);
            // Runs on the connection opened above. With the Excel provider, this creates the sheet
            // with the column names as its header row.
            cmd.ExecuteNonQuery();

            // The "$" suffix addresses the worksheet itself. There is one "?" per column, so three
            // columns give "VALUES (?,?,?)".
            var insertQuery = " INSERT INTO [" + sheetName.Replace("]", "]]") + "$] VALUES (" +
                              string.Join(",", Enumerable.Repeat("?", ColumnNames.Count)) + ")";
            for (var i = 0; i < values.Rows.Count; i++)
            {
                // A new command for each row starts with an empty parameter list. OLE DB binds the
                // ? markers by position, so the order of the AddWithValue calls decides which
                // column each value fills, not the "@p" names.
                cmd = new System.Data.OleDb.OleDbCommand(insertQuery, con);
                for (var j = 0; j < ColumnNames.Count; j++)
                {
                    // In a double column, an empty value or "NaN" becomes DBNull. DBNull itself
                    // also turns into an empty string here, so it takes the same route.
                    var outputString = (values.Rows[i][j]).ToString().Trim();
                    object value;
                    if (values.Columns[j].DataType == typeof (double))
                    {
                        if (outputString != string.Empty && outputString != "NaN")
                        {
                            value = values.Rows[i][j];
                        }
                        else
                        {
                            value = DBNull.Value;
                        }
                    }
                    else
                    {
                        // Non-double values are sent in string form, matching the text columns
                        // created above.
                        value = values.Rows[i][j].ToString();
                    }
                    cmd.Parameters.AddWithValue("@p" + j, value);
                }
                cmd.ExecuteNonQuery();
            }
            con.Close();
        }

        // ReSharper disable once UnusedMember.Global
        protected string EscapeSheetName(string sheetName)
        {
            // Maps "/" to "-" and "\" to a space, drops ? * [ ] :, then cuts the result to 25
            // characters; "Q1/Q2: sales" becomes "Q1-Q2 sales".
            var tmp = sheetName.Replace("/", "-").Replace("\\", " ").Replace("?", string.Empty).Replace("*", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty).Replace(":", string.Empty);
            if (tmp.Length > 25)
            {
                tmp = tmp.Substring(0, 25);
            }
            return tmp;
        }
    }
}
