/*
 * Picks a reader from the file extension, runs it on the file and appends the resulting table to
 * the caller's DataSet. The html case and any unmatched extension add an empty table instead.
 */
using System.Data;

namespace DataInterop.Import
{
    public class Import
    {

        public static void ImportData(string filename, DataSet ds, string @extension, string sheetname)
        {
            DataTable dtInput = new DataTable();

            // Matching is exact and case-sensitive with no leading dot, so "csv" matches but "CSV"
            // or ".csv" falls through to default.
            switch (@extension)
            {
                case "sav":
                    dtInput = SPSS.GetSPSSFileData(filename);
                    break;
                case "xls":
                    dtInput = Excel.GetExcelFileData(filename, sheetname);
                    break;
                case "xlsx":
                    dtInput = Excel.GetExcelFileData(filename, sheetname);
                    break;
                case "html":
                    dtInput = new DataTable();
                    break;
                case "csv":
                    dtInput = CSV.ReadCsv(filename);
                    break;
                case "txt":
                    dtInput = Tab.ReadTabTxt(filename);
                    break;
                default:
                    dtInput = new DataTable();
                    break;
            }
            ds.Tables.Add(dtInput);

        }
    }
}
