/*
 * Reads data and schema information from Access database files through the Jet OLE DB provider.
 * GetAccessTableNames lists user tables and GetAccessData loads one whole table into a DataTable;
 * both build their own connection from a file name. Each private helper runs one OLE DB schema
 * query, or a schema-only reader, on a connection the caller supplies and must already have
 * opened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace DataInterop.Import
{
    public static class Access
    {
        public static string[] GetAccessTableNames(string fileName)
        {
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" +
                                      fileName +
                                      ";Persist Security Info=False";
            OleDbConnection dbConn = new OleDbConnection(connectionString);
            dbConn.Open();
            // The fourth restriction limits TABLE_TYPE to "TABLE", which leaves out views and
            // system tables; the null slots apply no filter.
            var dbSchema = dbConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            // The schema rows are already held in a DataTable, so the connection can be closed
            // before they are read.
            dbConn.Close();
            // ToTable with distinct set to true keeps one row per TABLE_NAME, so each name appears
            // once in the result.
            DataTable distinctValues = dbSchema.DefaultView.ToTable("table", true, "TABLE_NAME");
            List<string> tableNames = new List<string>();
            foreach (DataRow row in distinctValues.Rows)
            {
                tableNames.Add(row[0].ToString());
            }

            return tableNames.ToArray();
        }

        /// <summary>
        /// Schema restrictions are positional. Here the table name fills the TABLE_NAME slot, and
        /// the null catalog and schema slots match anything.
        /// </summary>
        private static DataTable GetPrimaryKeys(OleDbConnection _Connection, string tablename)
        {
            return _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[] { null, null, tablename });
        }

        /// <summary>
        /// In the foreign-key rowset the third slot is the primary-key table name, so this returns
        /// the keys that point at tablename.
        /// </summary>
        private static DataTable GetForeignKeys(OleDbConnection _Connection, string tablename)
        {
            return _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, new object[] { null, null, tablename });
        }

        private static DataTable GetConstraints(OleDbConnection _Connection, string tablename)
        {
            return _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Constraint_Column_Usage, 
                new object[] { null, null, tablename, null, null, null });
        }

        /// <summary>
        /// For this rowset the table name sits in the sixth slot, after the constraint catalog,
        /// schema and name and the table catalog and schema.
        /// </summary>
        private static DataTable GetTableConstraints(OleDbConnection _Connection, string tablename)
        {
            return _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Table_Constraints, 
                new object[] { null, null, null, null, null, tablename });
        }

        private static DataTable GetColumnConstraints(OleDbConnection _Connection)
        {
            return _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Check_Constraints, new object[] { null, null, null });
        }

        /// <summary>
        /// Here the table name is the fifth restriction, after catalog, schema, index name and
        /// type.
        /// </summary>
        private static DataTable GetIndexes(OleDbConnection _Connection, string tablename)
        {
            return _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes, new object[] { null, null, null, null, tablename });
        }

        private static DataTable GetTableColumns(OleDbConnection _Connection, string tablename)
        {
            return _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, tablename });
        }

        private static DataTable GetTableColumnDetails(OleDbConnection _Connection, string tablename)
        {
            // Only the result schema is wanted, so TOP 1 keeps the query small, and KeyInfo asks
            // the provider to add key-column details to the schema table. The reader is closed
            // before returning, so the connection can run another command.
            OleDbCommand command = new OleDbCommand(string.Format("SELECT TOP 1 * FROM [{0}]", tablename), 
                _Connection);
            OleDbDataReader reader = command.ExecuteReader(CommandBehavior.KeyInfo);
            var table = reader.GetSchemaTable();
            reader.Close();

            return table;
        }

        private static DataTable GetStoredProcedures(OleDbConnection _Connection)
        {
            try
            {
                var oCmd = new OleDbCommand();
                oCmd.Connection = _Connection;
                // Reads saved query definitions from the Access system tables MSysObjects and
                // MSysQueries, joined on the query's object ID.
                oCmd.CommandText =
                    "SELECT Name, Flag, Expression, Name1, Name2, Attribute FROM MSysObjects INNER JOIN MSysQueries ON MSysObjects.ID=MSysQueries.ObjectId";

                var oDA = new OleDbDataAdapter(oCmd);
                var oDT = new DataTable();
                oDA.Fill(oDT);
                return oDT;
            }
            catch (OleDbException exc)
            {
                // That one error code is turned into an ApplicationException with steps for
                // granting read rights on the two system tables; every other OleDbException is
                // thrown again.
                if (exc.ErrorCode == -2147217911)
                {
                    string msg =
                        "Insufficent access rights for the MSysObjects and MSysQueries tables" +
                        Environment.NewLine + Environment.NewLine +
                        "To correct, please open the source Database in Access, and" +
                        Environment.NewLine + Environment.NewLine +
                        "1. In Tools - Options - Show, check 'System Objects'" +
                        Environment.NewLine +
                        "2. In Tools - Security - User and Group Permissions, mark" +
                        Environment.NewLine +
                        " the MSysObjects and MSysQueries tables, and give admin read rights" +
                        Environment.NewLine +
                        "3. In Tools - Options - Show you may now uncheck 'System Objects'";

                    throw new ApplicationException(msg);
                }
                else
                    throw exc;
            }
        }

        public static DataTable GetAccessData(string fileName, string tableName)
        {
            var adapterString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName +
                            ";Persist Security Info=False";
            // The name is bracketed with any "]" doubled, so names with spaces or brackets still
            // form a valid query.
            string queryString = "Select * from [" + tableName.Replace("]", "]]") + "]";

            var adapter = new OleDbDataAdapter(queryString, adapterString);

            var ds = new DataSet();
            // Fill opens and closes the connection itself; the single SELECT yields one table,
            // returned as Tables[0].
            adapter.Fill(ds);
            return ds.Tables[0];
        }
    }
}
