/*
 * Wraps Spss.SpssConvert.ToDataTable so a null or missing path yields an empty table, while
 * conversion failures still reach the caller.
 */
using System;
using System.Data;
using Spss;
using System.IO;
using NPOI.HSSF.UserModel;

namespace DataInterop.Import
{
    public static class SPSS
    {
        public static DataTable GetSPSSFileData(string _FileName)
        {
            DataTable openFile = new DataTable();
            // A null name, or a path that does not exist, returns the empty table above without
            // throwing.
            if (_FileName != null)
            {
                try
                {
                    if (File.Exists(_FileName))
                    {
                        openFile = ReadSPSSData(_FileName);

                       
                    }

                }
                catch (Exception e)
                {
                    // The bare throw below rethrows the original exception with its stack trace.
                    Console.Write(e.Message);
                    throw;
                }

            }


            return openFile;
        }

        static DataTable ReadSPSSData(string filename)
        {
            DataTable myDataTable = new DataTable();
            try
            {
               return  Spss.SpssConvert.ToDataTable(filename);
                
            }
            catch
            {
                throw;
            }
        }
    }
}
