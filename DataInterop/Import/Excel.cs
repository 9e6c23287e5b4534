/*
 * Reads Excel workbooks into sheet-name arrays and DataTables, choosing the reader by file
 * extension. The first attempt goes through OLE DB, using the Jet provider for ".xls" and ACE for
 * ".xlsx". When that throws, GetExcelSheetNames and GetExcelFileData retry by opening the file
 * directly, with NPOI for ".xls" and the OpenXML SDK or OfficeOpenXml for ".xlsx";
 * GetExcelFileData hands that retry to getDataTableFromExcel. OLE DB sheet names end in "$", which
 * is trimmed off here and added back when a query is built. The two cell helpers decode OpenXML
 * cells whose text may be an index into the shared string table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Data.OleDb;
using System.Data.Common;

using NPOI.HSSF.UserModel;


using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace DataInterop.Import
{
    /// <summary>
    /// Holds no state: each method builds its own connection, stream or package from its arguments
    /// and returns a new array or table, so calls need no particular order.
    /// </summary>
    public static class Excel
    {
        // sheets in excel files
        public static string[] GetExcelSheetNames(string filePath)
        {
            // Any exception on the OLE DB path sends control to the catch below, which reads the
            // file without OLE DB.
            try
            {
                OleDbConnectionStringBuilder tableCompleStringBuilder = new OleDbConnectionStringBuilder();
                string extendedProp = string.Empty;
                tableCompleStringBuilder.DataSource = filePath;
                // Equals is an exact, case-sensitive comparison, so ".XLS" matches neither branch
                // and no provider is set. The OLE DB path then fails into the catch, which matches
                // neither extension either and returns an empty array.
                if (Path.GetExtension(filePath).Equals(".xls"))//for 97-03 Excel file
                {
                    tableCompleStringBuilder.Provider = "Microsoft.Jet.OLEDB.4.0";
                    // HDR=Yes makes the provider treat the first row as column headers, and IMEX=1
                    // makes it read mixed-type columns as text.
                    extendedProp = "Excel 8.0;HDR=Yes;IMEX=1";
                    tableCompleStringBuilder.DataSource = filePath;
                  
                }
                else if (Path.GetExtension(filePath).Equals(".xlsx")) //for 2007 Excel file
                {
                    tableCompleStringBuilder.Provider = "Microsoft.ACE.OLEDB.12.0";
                    extendedProp = "Excel 12.0;HDR=Yes;IMEX=1";
                    tableCompleStringBuilder.DataSource = filePath;
                    

                }
                tableCompleStringBuilder.Add("Extended Properties", extendedProp);
                List<string> listSheet = new List<string>();
                using (OleDbConnection connection = new OleDbConnection(tableCompleStringBuilder.ToString()))
                {
                    connection.Open();
                    DataTable sheetsName = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                    //looping through all sheet names
                    foreach (DataRow drSheet in sheetsName.Rows)
                    {
                        if (drSheet["TABLE_NAME"].ToString().Contains("$"))//checks whether row contains '_xlnm#_FilterDatabase' or sheet name(i.e. sheet name always ends 
                        {                                                //with $
                            listSheet.Add(drSheet["TABLE_NAME"].ToString().TrimEnd('$'));//if it is sheet then adds its name to list
                        }
                    }
                }

                string[] excelSheets = listSheet.ToArray();
                return excelSheets;
            }
            catch (Exception)
            {
                // The HSSFWorkbook constructor reads the whole stream, so the file can be closed
                // before the sheet names are listed.
                if (Path.GetExtension(filePath).Equals(".xls"))//for 97-03 Excel file
                {
                    HSSFWorkbook workbook;
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                        workbook = new HSSFWorkbook(fs);
                    var sheets = new List<string>();
                    for (var i = 0; i < workbook.NumberOfSheets; i++)
                    {
                        // Names read from the workbook are trimmed the same way, so a sheet
                        // actually named "Cost$" is returned as "Cost".
                        sheets.Add(workbook.GetSheetName(i).TrimEnd('$'));
                    }
                    string[] excelSheets = sheets.ToArray();
                    return excelSheets;

                }
                

                else if (Path.GetExtension(filePath).Equals(".xlsx"))//for 2007 Excel file
                {
                    var sheets = new List<string>();
                    using (var document = SpreadsheetDocument.Open(filePath, false))
                    {
                        var workbookPart = document.WorkbookPart;
                       var sheetcollection = workbookPart.Workbook.Sheets;
                        //loop through sheets
                        int count = 0;

                        // The enumerator only counts the children of Sheets. Each pass takes the
                        // count-th Sheet among the workbook's descendants, so with three sheets
                        // count runs 0, 1, 2.
                        using (var enumerator = sheetcollection.ChildElements.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                var sheet = enumerator.Current;

                                Sheet Thesheet = workbookPart.Workbook.Descendants<Sheet>().ElementAt(count);
                                string Thename = Thesheet.Name;
                                sheets.Add(Thename.TrimEnd('$'));
                                count = count + 1;


                            }
                        }

                    }
                    string[] excelSheets = sheets.ToArray();
                    return excelSheets;
                }

                else
                {
                    // Any other extension yields an empty array rather than an exception.
                    return new string[] { };
                }
            }
        }

        // Get column headers
        public static DataTable GetColumnsFromExcelFileData(string _FileName)
        {
            // Returns a table holding the columns of the first table the provider lists, with no
            // rows. A null file name gives a table with no columns.
            DataTable columns = new DataTable();

            // Starts as an unopened connection rather than null, so the finally block can read
            // State even when no real connection was made.
            OleDbConnection conn = new OleDbConnection();

            if (_FileName != null)
            {
                try
                {
                    // Only an exact ".xlsx" selects ACE; every other extension goes to Jet. No HDR
                    // is given, so the provider's default of treating the first row as headers
                    // applies.
                    string excelConnectionString = Path.GetExtension(_FileName).Equals(".xlsx")
                        ? @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + _FileName + ";Extended Properties=Excel 12.0;"
                        : @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + _FileName + ";Extended Properties=Excel 8.0;";
                    conn = new OleDbConnection(excelConnectionString);
                    conn.Open();
                    DataTable dtStandardTableSchema = conn.GetSchema(OleDbMetaDataCollectionNames.Tables);
                    conn.Close();
                    if (dtStandardTableSchema != null)
                    {
                        // Column 2 of the Tables schema is TABLE_NAME. A schema with no rows makes
                        // Rows[0] throw, and the catch rethrows that exception.
                        string standardSheetName = dtStandardTableSchema.Rows[0][2].ToString();
                        // The adapter is given the connection string rather than conn, so it opens
                        // and closes its own connection while filling.
                        OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT * FROM [" + standardSheetName + "]", excelConnectionString);
                        DataSet myDataSet = new DataSet();
                        myCommand.Fill(myDataSet, "ExcelInfo");
                        columns = myDataSet.Tables[0].Clone();
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }

            return columns;

        }

        //Excel to data table
        public static DataTable GetExcelFileData(string _FileName, string SheetName)
        {
            //Declare and initialize;

            DataTable dtExcel = new DataTable();

            OleDbConnection conn = null;
            if (_FileName != null)
            {

                try
                {
                    OleDbConnectionStringBuilder tableCompleStringBuilder = new OleDbConnectionStringBuilder();
                    string extendedProp = string.Empty;
                    tableCompleStringBuilder.DataSource = _FileName;
                    if (Path.GetExtension(_FileName).Equals(".xls"))//for 97-03 Excel file
                    {
                        tableCompleStringBuilder.Provider = "Microsoft.Jet.OLEDB.4.0";
                        extendedProp = "Excel 8.0;HDR=Yes;IMEX=1";
                        tableCompleStringBuilder.DataSource = _FileName;
                    }
                    else if (Path.GetExtension(_FileName).Equals(".xlsx")) //for 2007 Excel file
                    {
                        tableCompleStringBuilder.Provider = "Microsoft.ACE.OLEDB.12.0";
                        extendedProp = "Excel 12.0;HDR=Yes;IMEX=1";
                        tableCompleStringBuilder.DataSource = _FileName;
                    }
                    tableCompleStringBuilder.Add("Extended Properties", extendedProp);
                    conn = new OleDbConnection(tableCompleStringBuilder.ToString());
                    conn.Open();

                    DataTable dtStandardTableSchema = conn.GetSchema(OleDbMetaDataCollectionNames.Tables);
                    conn.Close();

                    if (dtStandardTableSchema != null)
                    {
                        // An empty SheetName picks the first table the provider lists. A null one
                        // is left as is, throws at TrimEnd, and so reaches the fallback.
                        if (SheetName == "") SheetName = dtStandardTableSchema.Rows[0][2].ToString();
                        SheetName = SheetName.TrimEnd('$');
                        // The "$" is trimmed and then appended once, and "]" is removed so the
                        // name stays inside the brackets: "Sheet1" and "Sheet1$" both give "SELECT
                        // * FROM [Sheet1$]".
                        OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT * FROM [" + SheetName.Replace("]", string.Empty) + "$]", tableCompleStringBuilder.ToString());
                        myCommand.Fill(dtExcel);
                        conn.Close();
                        return dtExcel;
                    }

                }
                catch (Exception e)
                {
                    // When the failure comes after the defaulting and trimming steps, the fallback
                    // receives the altered name, e.g. "Sheet1" instead of "Sheet1$".
                    Console.Write(e.Message);
                    return getDataTableFromExcel(_FileName, SheetName);
                }
                finally
                {
                    if (conn != null && conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }

            }

            // Reached when the file name is null or GetSchema returns null; the table then has no
            // columns.
            return dtExcel;
        }
        public static DataTable getDataTableFromExcel(string path, string sheetName)
        {

            DataTable dt = new DataTable();

            // open file and returns as Stream
            if (Path.GetExtension(path).Equals(".xls"))//for 97-03 Excel file
            {
                try
                {


                    HSSFWorkbook workbook;
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                        workbook = new HSSFWorkbook(stream);


                    // Looks up the sheet by its exact name, without the "$" suffix that OLE DB
                    // adds.
                    NPOI.SS.UserModel.ISheet sheet = workbook.GetSheet(sheetName);

                    //create columns

                    NPOI.SS.UserModel.IRow headerRow = sheet.GetRow(0);

                    if (headerRow == null)
                        return dt;

                    // LastCellNum is one past the last cell index of the header row, so headers in
                    // A through D give 4 columns. Data cells beyond that width are ignored.
                    int cellCount = headerRow.LastCellNum;
                    for (int j = 0; j < cellCount; j++)
                    {
                        // A missing header cell converts to "", for which Add assigns a default
                        // name such as "Column1". Two identical header texts make Add throw a
                        // DuplicateNameException. Columns get the default string type.
                        dt.Columns.Add(Convert.ToString(headerRow.GetCell(j)));
                    }

                    // create rows
                    for (int i = 1; i <= sheet.LastRowNum; i++)
                    {

                        // LastRowNum is the zero-based index of the last row, hence the inclusive
                        // bound starting just after the header. Rows that were never written come
                        // back null and are skipped, so no empty DataRow stands in for them.
                        if (sheet.GetRow(i) != null)
                        {
                            DataRow dataRow = dt.NewRow();
                            // Slots not set below stay null; blank cells, error cells and other
                            // cell types end up this way.
                            object[] items = new object[cellCount];

                            NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                            for (int j = 0; j < cellCount; j++)
                            {
                                // An empty cell stays empty; a formula gives its last calculated value.
                                NPOI.SS.UserModel.ICell cell = row.GetCell(j);
                                NPOI.SS.UserModel.CellType type = cell == null ? NPOI.SS.UserModel.CellType.Blank
                                    : cell.CellType == NPOI.SS.UserModel.CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                                Boolean booll = type == NPOI.SS.UserModel.CellType.Numeric;
                                if (booll)
                                {
                                    items[j] = cell.NumericCellValue;
                                }
                                else if (type == NPOI.SS.UserModel.CellType.Boolean)
                                {
                                    items[j] = cell.BooleanCellValue;
                                }
                                else if (type == NPOI.SS.UserModel.CellType.String)
                                {
                                    items[j] = cell.StringCellValue;

                                }
                            }
                            dataRow.ItemArray = items;
                            dt.Rows.Add(dataRow);
                        }

                    }
                    return dt;
                }
                catch
                {
                    throw;
                }




            }
            else if (Path.GetExtension(path).Equals(".xlsx")) //for 2007 Excel file
            {
                DataTable dt2 = new DataTable();

                try
                {
                    FileInfo existingFile = new FileInfo(path);
                    using (OfficeOpenXml.ExcelPackage package = new OfficeOpenXml.ExcelPackage(existingFile))
                    {
                        // OfficeOpenXml indexes rows and columns from 1, so row 1 supplies the
                        // headers and data starts at row 2.
                        OfficeOpenXml.ExcelWorksheet worksheet = package.Workbook.Worksheets[sheetName];

                        //returns number of columns and rows
                        int colCount = worksheet.Dimension.End.Column;
                        // Dimension.End is the bottom-right cell of the used range. Because
                        // counting starts at column 1, empty leading columns are included: data in
                        // C1:E10 gives 5 columns and 10 rows.
                        int rowCount = worksheet.Dimension.End.Row;

                        for (int jdx = 1; jdx <= colCount; jdx++)
                        {
                            dt2.Columns.Add(Convert.ToString(worksheet.Cells[1, jdx].Value));
                        }



                        // Unlike the ".xls" branch, empty rows inside the used range are kept as
                        // rows of nulls.
                        for (int idx = 2; idx <= rowCount; idx++)
                        {

                            DataRow dtRow = dt2.NewRow();
                            object[] rowData = new object[colCount];

                            for (int jdx = 1; jdx <= colCount; jdx++)
                            {
                                // Stores the raw typed cell value, shifted by one because the
                                // array is zero-based.
                                rowData[jdx - 1] = worksheet.Cells[idx, jdx].Value;
                            }

                            dtRow.ItemArray = rowData;
                            dt2.Rows.Add(dtRow);
                        }
                    }
                    return dt2;
                }

                catch(Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    throw;
                }

            }
            else
            {
                return dt;
            }
        }

// reading of OpenXML 
 public static string GetCellStringValue(SharedStringTablePart stringTablePart, Cell cell)
 {
 // A cell keeps its content in CellValue, or in its own inner text when that element is absent.
 string cellValue = cell.CellValue != null ? cell.CellValue.InnerText : cell.InnerText;

 // For shared-string cells the value is an index into the shared string table: a CellValue of "3"
 // returns the text of the fourth item. stringTablePart must be non-null for such cells.
 if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
 return stringTablePart.SharedStringTable.ChildElements[int.Parse(cellValue)].InnerText;

 return cellValue;
 }
        public static double GetCellNumericValue(SharedStringTablePart stringTablePart, Cell cell)
        {
            string cellValue = cell.CellValue != null ? cell.CellValue.InnerText : cell.InnerText;

            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
                return Convert.ToDouble(stringTablePart.SharedStringTable.ChildElements[int.Parse(cellValue)].InnerText);

            return Convert.ToDouble( cellValue);
        }

        public static DataTable GetDataFromWorkSheet(string filename, string workSheetName)
        {
            // Apart from removing "]", the name is used as given, so a worksheet must be passed
            // with its "$" suffix, e.g. "Sheet1$". A null name formats as "SELECT * FROM []".
            string query = string.Format("SELECT * FROM [{0}]", workSheetName == null ? null : workSheetName.Replace("]", string.Empty));
            OleDbConnection myConnection = new OleDbConnection();
            OleDbCommand myCommand = null;
         OleDbDataAdapter myAdapter = null;
            try
            {
                // Always uses the Jet provider with Excel 8.0, whatever the extension, and the
                // provider's default header handling.
                string Connectionstring = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ";Extended Properties=Excel 8.0;";

                myConnection = new OleDbConnection(Connectionstring);

                myCommand = new OleDbCommand(query, myConnection);
                myCommand.CommandType = CommandType.Text;
                myAdapter = new OleDbDataAdapter(myCommand);
                DataTable dtExcelDataTable = new DataTable(); //Creating a datatable
                // Fill opens the closed connection itself and closes it again when done.
                myAdapter.Fill(dtExcelDataTable); //Filing it from the ADapter

                return dtExcelDataTable; //Returning the datatable
            }
            finally
            {
                //Disposing the used resources
                if (myAdapter != null) myAdapter.Dispose();
                if (myCommand != null) myCommand.Dispose();
            }
            
        }
    }
}
