/*
 * Loads a comma-delimited file into a DataTable named "Data". All lines are first collected from
 * CSVReader, and the first line supplies the column names. Each column is then typed double or
 * string by sampling data lines, and the remaining lines become rows. Any exception has its
 * message written to the console and is thrown again.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DataInterop.Import
{
    public static class CSV
    {
        /// <summary>
        /// Read in a Comma delimited text file
        /// Return a datatable
        /// </summary>
        public static DataTable ReadCsv(string _FileName)
        {
            string[] csvHeaders;
            string[] columnNames;
            object[][] allarray;

            List<object[]> list;
            try
            {
                columnNames = new string[] { };
                allarray = new object[][] { new object[] { } };
                list = new List<object[]>();
                using (CSVReader CSVfile = new CSVReader(_FileName))
                {
                    int row = 0;
                    // Every line, the header included, goes into list, so allarray[0] is the
                    // header and data starts at index 1.
                    while ((csvHeaders = CSVfile.GetCSVLine()) != null)
                    {
                        if (row == 0)
                        {
                            columnNames = csvHeaders;
                        }
                        list.Add(csvHeaders);
                        row++;
                    }
                    allarray = list.ToArray();

                    var dt = new DataTable {TableName = "Data"};
                    // Create the necessary number of columns. It is assumed that the column names are in
                    // the first row and that all the lines in the file have the same number of columns. 
                    int j = 0;
                    foreach (string colname in columnNames)
                    {
                        bool isDouble = true;
                        // Samples at most the first 99 data lines of column j, and one value
                        // Utilities.IsNumeric rejects makes the column a string. Lines too short
                        // to have field j are skipped, and with no data lines every column stays
                        // double. Example: data lines "1,a" and "2,b" make column 0 double and
                        // column 1 string.
                        for (int i = 1; i <= allarray.GetUpperBound(0) && i < 100; i++)
                        {
                            if (j < allarray[i].Length && !Utilities.IsNumeric(allarray[i][j]))
                            {
                                isDouble = false;
                                break;
                            }
                        }
                        if (isDouble)
                        {
                            var col = new DataColumn(colname, typeof(double));
                            dt.Columns.Add(col);
                        }
                        else
                        {
                            var col = new DataColumn(colname, typeof(string));
                            dt.Columns.Add(col);
                        }
                        j++;
                    }
                    // Read in the data and add the rows to the DataTable
                    for (int i = 1; i < allarray.Length; i++)
                    {
                        DataRow newrow = dt.NewRow();
                        for (int fieldcnt = 0; fieldcnt < allarray[i].Length; fieldcnt++)
                        {
                            // Empty fields in double columns are overwritten in allarray with the
                            // text of Double.NaN. Those cells then hold NaN, which
                            // ExcelX.AddBulkRecords later sends as DBNull.
                            if (dt.Columns[fieldcnt].DataType == typeof(double))
                            {
                                var tmp = allarray[i][fieldcnt];
                                if (tmp.ToString() == "")
                                {
                                    allarray[i][fieldcnt] = Double.NaN.ToString();
                                }
                            }
                        }
                        // Assigning ItemArray converts each string to its column's type, so a
                        // non-numeric value in a double column past the sampled lines throws here
                        // and reaches the catch.
                        newrow.ItemArray = allarray[i];
                        dt.Rows.Add(newrow);
                    }
                    return dt;
                }
            }
            catch (Exception e)
            {
                // After the console write, a bare throw passes the original exception and stack
                // trace on to the caller.
                Console.Write(e.Message);
                throw;
            }
        }
    }
}
