/*
 * Saves a DataTable to an SPSS data file by passing the table and file name straight to
 * SpssConvert.ToFile.
 */
using System.Data;
using Spss;

namespace DataInterop.Export
{
    public static class SPSS
    {
        public static void SaveSpss(System.Data.DataTable data, string fileName)
        {
            SpssConvert.ToFile(data, fileName);
        }
    }
}
