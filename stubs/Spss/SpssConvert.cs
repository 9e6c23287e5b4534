/*
 * Stand-in for the SPSS file library (Spss.SpssConvert), which no package registry serves.
 * It is NOT the real .sav format: a table is stored with its schema as DataTable XML and read back.
 */
using System.Data;

namespace Spss
{
    public static class SpssConvert
    {
        public static void ToFile(DataTable dataTable, string spssSavFilename)
        {
            DataTable table = dataTable.Copy();
            if (string.IsNullOrEmpty(table.TableName)) table.TableName = "Data";
            table.WriteXml(spssSavFilename, XmlWriteMode.WriteSchema);
        }

        public static DataTable ToDataTable(string spssSavFilename)
        {
            var table = new DataTable();
            table.ReadXml(spssSavFilename);
            return table;
        }
    }
}
