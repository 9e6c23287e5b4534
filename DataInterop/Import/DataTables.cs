/*
 * Converts between DataTables and simple lists: column names read out of a table as a string array
 * or a one-column table, and DataTables built from an ArrayList of objects or from a string array.
 * GetColumnsToDataTable runs GetFileColumns, passes the names to StringArrayToDataTable, then
 * renames and keys the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace DataInterop.Import
{
    public static class DataTables
    {
        private static List<string> GetFileColumns(DataTable _dt)
        {
            var columns = new List<string>();
            // A null table, or one without columns, yields an empty list rather than an exception.
            if (_dt != null && _dt.Columns.Count > 0)
            {
                int i = 1;
                foreach (DataColumn dataColumn in _dt.Columns)
                {
                    columns.Add(dataColumn.ColumnName.ToString());
                    i++;
                }

            }
            return columns;
        }

        public static DataTable GetColumnsToDataTable(DataTable dt)
        {
            var columns = GetFileColumns(dt);
            var headerTable = StringArrayToDataTable(columns.ToArray());
            headerTable.TableName = "Variables";
            // With no names, StringArrayToDataTable returns a table with no columns, so this guard
            // avoids touching Columns[0]. Otherwise the single column is renamed "Name" and made
            // the primary key, one row per column name.
            if (columns.Count > 0)
            {
                headerTable.Columns[0].ColumnName = "Name";
                headerTable.PrimaryKey = new[] { headerTable.Columns[0] };
            }
            return headerTable;
        }

        public static string[] GetColumnsToArray(DataTable dt)
        {
            List<string> columns = GetFileColumns(dt);
            return columns.ToArray();
        }

        public static DataTable ArrayListToDataTable(ArrayList alist)
        {
            var dt = new DataTable();
            DataRow dr;
            
            // The first element fixes the schema: its type names the table, and its non-indexed
            // public properties become typed columns. Later elements are read through those same
            // PropertyInfo objects, so each must be of that type or derive from it.
            if (alist.Count == 0 || alist[0] == null)
            {
                throw new FormatException("Parameter ArrayList empty");
            }
            
            dt.TableName = alist[0].GetType().Name;

            var properties = Array.FindAll(alist[0].GetType().GetProperties(), p => p.GetIndexParameters().Length == 0);
            for(int i=0; i<properties.Length; i++)
            {
                dt.Columns.Add(properties[i].Name, properties[i].PropertyType);
            }
            
            for (int j=0; j<alist.Count; j++)
            {
                dr = dt.NewRow();
                for (int i=0; i<properties.Length; i++)
                {
                    object o = alist[j];
                    // ReSharper disable once PossibleNullReferenceException
                    object value = properties[i].GetValue(o, null);
                    if (value != null)
                    {
                        // Values are stored in string form and converted by the DataRow to the
                        // column's type; a null property leaves the cell DBNull.
                        dr[i] = value.ToString();
                    }
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public static DataTable StringArrayToDataTable(string[] arr)
        {
            var dataTable = new DataTable();
            try
            {
                // Nothing is thrown to the caller. A null or empty array, or a null first element,
                // gives an empty table with no columns; a later null element stops the fill,
                // keeping the rows added so far.
                if (arr.Length == 0)
                {
                    throw new FormatException("Parameter ArrayList empty");
                }
                // The table name is the runtime type name of the first element, which is "String"
                // for any non-null string.
                dataTable.TableName = arr[0].GetType().Name;
                dataTable.Columns.Add("string", typeof(string));
                for (var j = 0; j < arr.Length; j++)
                {
                    var dr = dataTable.NewRow();
                    dr[0] = arr[j].ToString();
                    dataTable.Rows.Add(dr);
                }
                return dataTable;
            }
            catch
            {
                return dataTable;
            }
        }
    }
}
