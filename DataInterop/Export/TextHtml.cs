/*
 * Turns a DataTable into text, either as an HTML page returned in a string or as a delimited text
 * file on disk. Both forms write a header of column names and then one table row or text line per
 * DataRow, in column order. ReplaceSpclChars is a separate helper that escapes a few characters in
 * a field name.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace DataInterop.Export
{
    public static class TextHtml
    {
        /// <summary>
        /// Each listed character becomes _x plus its four-digit hex code plus _, so "a b/c" becomes
        /// "a_x0020_b_x002F_c". The replacement text holds only letters, digits and underscores, so
        /// a later Replace never re-escapes an earlier one.
        /// </summary>
        private static string ReplaceSpclChars(string fieldName)
        {
            fieldName = fieldName.Replace(" ", "_x0020_");
            fieldName = fieldName.Replace("%", "_x0025_");
            fieldName = fieldName.Replace("#", "_x0023_");
            fieldName = fieldName.Replace("&", "_x0026_");
            fieldName = fieldName.Replace("/", "_x002F_");
            return fieldName;
        }


        public static string ConvertDataTableToHtmlFile(System.Data.DataTable targetTable)
        {
            string returnString = "";

            // A null table throws before the try block, so this is the one failure the caller
            // sees. Any other exception while building is swallowed, and the method returns an
            // empty string.
            if (targetTable == null)
            {
                throw new ArgumentNullException("targetTable");
            }

            var htmlTable = new StringBuilder();

            try
            {
                htmlTable.Append("<html xmlns='http://www.w3.org/1999/xhtml'>");
                htmlTable.Append("<head>");
                htmlTable.Append("<title>");
                htmlTable.Append("Page-");
                // A fresh GUID in the title makes each call's output differ, even for the same
                // table.
                htmlTable.Append(Guid.NewGuid().ToString());
                htmlTable.Append("</title>");
                htmlTable.Append("</head>");
                htmlTable.Append("<body>");
                htmlTable.Append("<table border='1px' cellpadding='5' cellspacing='0' ");
                htmlTable.Append("style='border: solid 1px Silver; font-size: x-small;'>");

                htmlTable.Append("<tr align='left' valign='top'>");
                foreach (DataColumn col in targetTable.Columns)
                {
                    htmlTable.Append("<td align='left' valign='top'>");
                    // Column names and cell text are HTML-encoded, so characters such as < or & in
                    // the data cannot break the markup.
                    htmlTable.Append(System.Net.WebUtility.HtmlEncode(col.ColumnName));
                    htmlTable.Append("</td>");
                }
                htmlTable.Append("</tr>");

                foreach (DataRow row in targetTable.Rows)
                {
                    htmlTable.Append("<tr align='left' valign='top'>");
                    foreach (DataColumn col in targetTable.Columns)
                    {
                        htmlTable.Append("<td align='left' valign='top'>");
                        // Cells are read by column name and converted with ToString, so a DBNull
                        // value renders as an empty cell.
                        htmlTable.Append(System.Net.WebUtility.HtmlEncode(row[col.ColumnName].ToString()));
                        htmlTable.Append("</td>");
                    }
                    htmlTable.Append("</tr>");
                }

                htmlTable.Append("</table>");
                htmlTable.Append("</body>");
                htmlTable.Append("</html>");

                returnString = htmlTable.ToString();
            }
            catch
            {
            }

            return returnString;
        }

        public static void CreateDelimitedTextFile(System.Data.DataTable dt, string fileName, 
            string delimiter="\t")
        {
            // A DataTableReader over dt lets each field be read with a typed getter chosen from
            // its data type name.
            System.Data.DataTableReader oRDR = dt.CreateDataReader();

            // FileMode.Create overwrites any existing file, and Encoding.Unicode writes UTF-16
            // text.
            FileStream oFS = new FileStream(fileName, FileMode.Create);
            StreamWriter oSW = new StreamWriter(oFS, Encoding.Unicode);
            string sOut = "";
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // The delimiter goes only between names, so columns A, B, C with the default tab
                // give "A\tB\tC".
                sOut = i == 0 ? oRDR.GetName(i) : sOut + delimiter + oRDR.GetName(i);
            }
            oSW.WriteLine(sOut);
            string dataType;

            while (oRDR.Read())
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // A null field writes nothing, but the delimiter below is still written, so
                    // columns stay aligned: "x", null and 2.5 give "x\t\t2.5".
                    if (!oRDR.IsDBNull(i))
                    {
                        dataType = oRDR.GetDataTypeName(i);
                        // String and Double values use their typed getters; any type name not
                        // matched falls to GetValue and is written in its string form.
                        switch (dataType)
                        {
                            case "String":
                                oSW.Write(oRDR.GetString(i).ToString());
                                break;

                            case "DBTYPE_DATE":
                                oSW.Write(oRDR.GetDateTime(i).ToString("d"));
                                break;

                            case "DBTYPE_WVARCHAR":
                                oSW.Write(oRDR.GetString(i));
                                break;

                            case "Double":
                                oSW.Write(oRDR.GetDouble(i));
                                break;

                            default:
                                oSW.Write(oRDR.GetValue(i));
                                break;
                        }
                    }
                    // No delimiter follows the last column.
                    if (i < dt.Columns.Count - 1)
                    {
                        oSW.Write(delimiter);
                    }
                }
                oSW.WriteLine();
                
            }
            // Flush moves the writer's buffered text into the stream, because closing only the
            // FileStream would not empty the writer's buffer.
            oSW.Flush();
            oFS.Close();
        }
    }
}
