/*
 * Computes weighted per-group statistics over a copy of a data table. descriptives adds expression
 * columns for each row's weighted value and weighted square. It groups the copy through
 * DataSetHelper.SelectGroupByInto with sums, extremes and a case count, keeping only rows that
 * have a positive weight and also pass the caller's filter. It then adds mean and variance as
 * expression columns and semean as their standard error on the grouped table and returns that
 * table; a failure goes to the caller. SortDataTable reorders a
 * table in place through a sorted clone.
 */
using System;
using System.Data;

namespace Calculator
{
    /// <summary>
    /// Summary description for GroupedDescriptives.
    /// </summary>
    public class GroupedDescriptives
    {
        public DataTable descriptives(DataTable dt, string weightvar, string dependentvar, string groupvar, String outname, String filter)
        {
            // Working on a copy keeps the added columns off the caller's table; when any step
            // throws, the exception goes on to the caller.
            DataTable dt1 = dt.Copy();

            DataColumn dc1;
         

            try
            {
                dc1 = new DataColumn();
                // Value times weight; e.g. value 4 with weight 2 gives X = 8, and the Sq column
                // below gives 4*4*2 = 32.
                dc1.Expression = dependentvar + "*" + weightvar;
                dc1.DataType = Type.GetType("System.Double");
                dc1.ColumnName = "X";
                dt1.Columns.Add(dc1);
                dt1.AcceptChanges();

                dc1 = new DataColumn();
                dc1.Expression = dependentvar + "*" + dependentvar + "*" + weightvar;
                dc1.DataType = Type.GetType("System.Double");
                dc1.ColumnName = "Sq";
                dt1.Columns.Add(dc1);
                dt1.AcceptChanges();

                DataSetHelper sp = new DataSetHelper();
                // The aliases sumw, sumx, sumsq and ncases named here are the names the mean,
                // variance and semean expressions below refer to, so they must stay in step.
                DataTable means = sp.SelectGroupByInto("output", dt1
                   , groupvar + ", sum(" + weightvar + ") sumw, sum(X) sumx," +
                           "sum(Sq) sumsq, min(" + dependentvar + ") minimum, max(" + dependentvar + ") maximum," +
                           "count(" + dependentvar + ") ncases"
                   , weightvar + ">0 AND " + filter
                   , groupvar);

                dc1 = new DataColumn();
                dc1.Expression = "sumx/sumw";
                dc1.DataType = Type.GetType("System.Double");
                dc1.ColumnName = "mean";
                means.Columns.Add(dc1);
                means.AcceptChanges();

                dc1 = new DataColumn();
                // Weighted mean of squares minus the squared mean, so the mean column must exist
                // first; e.g. values 2 and 4 with weights 1 and 3 give sumx 14, sumw 4, mean 3.5,
                // sumsq 52 and variance 13 - 12.25 = 0.75.
                dc1.Expression = "sumsq/sumw-mean*mean";
                dc1.DataType = Type.GetType("System.Double");
                dc1.ColumnName = "variance";
                means.Columns.Add(dc1);
                means.AcceptChanges();

                dc1 = new DataColumn();
                dc1.DataType = Type.GetType("System.Double");
                dc1.ColumnName = "semean";
                means.Columns.Add(dc1);
                // The standard error of the mean is the square root of variance/ncases, which a
                // column expression cannot take.
                foreach (DataRow row in means.Rows)
                    row["semean"] = Math.Sqrt(Convert.ToDouble(row["variance"]) / Convert.ToDouble(row["ncases"]));
                means.AcceptChanges();

                means.TableName = "descriptives";
                dt1 = means;


            }
            catch (Exception e)
            {
                throw;
            }

            return dt1;
        }

        private static void SortDataTable(DataTable dt, string sort)
        {
            DataTable dt1 = dt.Clone();
            //Make a copy of the table         

            int cnt = dt.Rows.Count;
            // Select with a null filter returns every row in sort order; their values are copied
            // into the clone before dt is cleared.
            DataRow[] dr1 = dt.Select(null, sort);

            //creating sorted copy (dt1) of the table            
            for (int i = 0; i < cnt; i++)
            {
                object[] objArray = new object[dt.Columns.Count];
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    objArray[j] = dr1[i][j];
                }
                DataRow row = dt1.NewRow();
                row.ItemArray = objArray;
                dt1.Rows.Add(row);
            }

            //clearing the original one            
            dt.Rows.Clear();

            //now copying dt1 to dt            
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                object[] objArray = new object[dt.Columns.Count];
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    objArray[j] = dt1.Rows[i][j];
                }
                DataRow row = dt.NewRow();
                row.ItemArray = objArray;
                dt.Rows.Add(row);
            }

        }
    }
}
