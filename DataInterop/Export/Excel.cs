/*
 * Writes DataTables into Excel .xls workbooks in two ways. The instance route opens a Jet OLE DB
 * connection to an .xls file and issues a CREATE TABLE built from the DataTable's columns. It then
 * inserts every row with positional parameters. The static route builds a new workbook in memory
 * with NPOI, writing a header row of column names and then one sheet row per data row. It creates
 * or overwrites the file at the given path.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Linq.Expressions;

using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
#endregion

namespace DataInterop.Export
{
    public class Excel
    {
        /// <summary>
        /// Set only by the constructor, and only for .xls paths; AddBulkRecords opens it before its
        /// commands and closes it after the last insert.
        /// </summary>
        private OleDbConnection con;

        #region Constructor
        /// <summary>
        /// Create an instance of ExceltoDataTable class by passing the file name which you want to read.
        /// </summary>
        /// <param name="fileName">Name of the file which you want to read</param>
        public Excel(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            // Only the .xls extension creates the connection; any other extension leaves con null,
            // so AddBulkRecords requires an .xls path.
            if(extension == ".xls")
            {
                fileName = fileName.Replace(extension, ".xls");
                con = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";Extended Properties=Excel 8.0");
                return;
            }
        }
        #endregion

        /// <summary>
        /// Builds the DDL from parallel lists where types[i] is the type of column al[i]; for
        /// example al {a, b}, types {numeric, text} and name T give create TABLE T ( [a] numeric,
        /// [b] text ).
        /// </summary>
        public string CreateTableQuery(List<string> al, List<string> types, string tableName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("create TABLE ");
            sb.Append(tableName);
            sb.Append(" ( ");
            for(int i=0; i < al.Count; i++)
            {
                if (i == 0)
                {
                    sb.Append("[");
                    sb.Append(al[i]);
                    sb.Append("] ");
                    sb.Append(types[i]);
                }
                else
                {
                    sb.Append(", [");
                    sb.Append(al[i]);
                    sb.Append("] ");
                    sb.Append(types[i]);
                }
            }
            sb.Append(" )");
            return sb.ToString().Substring(0, sb.ToString().Length);
        }

        public void AddBulkRecords(string tblName, DataTable values)
        {            
            con.Open();
            try
            {

            int count = 0;
            List<string> al = new List<string>();
            List<string> types = new List<string>();
            foreach (DataColumn dc in values.Columns)
            {
                count++;
                al.Add(dc.ColumnName);
                // Double columns map to numeric and every other type to text; the loop stops once
                // 255 columns are collected, and the insert loop below only fills those columns.
                if (dc.DataType == typeof(double)) { types.Add("numeric"); }
                else { types.Add("text"); }
                if (count > 254) break;
            }
            string Createstr = CreateTableQuery(al, types, tblName);
            // A table name that starts with Values (an SQL keyword) starts with Numeric_values here
            // and again in the INSERT below, so both statements address the same sheet.
            Createstr= Createstr.Replace(" Values", " Numeric_values");
            OleDbCommand myCommand = new OleDbCommand(Createstr, con);
            myCommand.ExecuteNonQuery();
            for (int i = 0; i < values.Rows.Count; i++)
            {
                StringBuilder sb = new StringBuilder();
                List<object> parameters = new List<object>();
                for (int j = 0; j < al.Count; j++)
                {
                    if (j!=0)
                        sb.Append(",");
                    sb.Append("?");
                    // A double cell whose text is empty or NaN is sent as DBNull, so the sheet
                    // cell stays empty; values of other column types are always sent as their
                    // string form.
                    String temp = values.Rows[i][j].ToString();
                    if (values.Columns[j].DataType == typeof(double))
                        if (temp != String.Empty && temp != "NaN") 
                            parameters.Add(values.Rows[i][j]);
                        else parameters.Add(DBNull.Value);
                    else
                        parameters.Add(values.Rows[i][j].ToString());
                }
                
                // The $ suffix addresses the worksheet that the CREATE TABLE made; OLE DB matches
                // ? placeholders by position, so parameters must be added in column order.
                myCommand = new OleDbCommand(" INSERT INTO [" + (tblName.StartsWith("Values") ? "Numeric_values" + tblName.Substring(6) : tblName) + "$] VALUES (" + sb.ToString() + ")", con);
                foreach (object parameter in parameters)
                    myCommand.Parameters.AddWithValue("?", parameter);
                myCommand.ExecuteNonQuery();
            }
            }
            finally
            {
                con.Close();
            }
        }

        public static void AddNewExcel(string filename, DataTable dt)
        {
            var wb = new HSSFWorkbook();  
            using (var stream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite)) 
            {  
                // The sheet takes the DataTable's name; row 0 holds the column names, so data row
                // i-1 is written at sheet row i.
                var sheet = wb.CreateSheet(dt.TableName);  

                //make a header row  
                var row1 = sheet.CreateRow(0);  

                int j = 0;
                foreach (DataColumn column in dt.Columns)  
                {  
                    var cell = row1.CreateCell(j, CellType.String);  
                    cell.SetCellValue(column.ColumnName);  
                    j ++; 
                }  

                //loops through data
                for (int i = 1; i <= dt.Rows.Count; i++)  
                {  
                    var objects = dt.Rows[i-1].ItemArray;
                    var row = sheet.CreateRow(i);
                    for (var itr = 0; itr < objects.Length; itr++)
                    {
                        var numeric = dt.Columns[itr].DataType == typeof(double);
                        var value= objects[itr];

                        // A double column whose value fails Utilities.IsNumeric gets no cell at
                        // all; the cast holds because the column's type is double.
                        if (numeric && Utilities.IsNumeric(value))
                        {
                            row.CreateCell(itr, CellType.Numeric).SetCellValue((double) value);
                        }
                        else if (!numeric)
                        {
                            row.CreateCell(itr, CellType.String).SetCellValue(value.ToString());
                        }
                    }
                }  

                wb.Write(stream);
                stream.Close();
            }
        }
    }
}
