using System;
using System.Data;
using System.Linq;
using Calculator;

namespace PelreNo.Analysis
{
    /// <summary>
    /// A rescaled IRT score: Set Scale forces the given mean and standard deviation within the sample
    /// (weighted by XWeight); Rescale takes them as they stand: new = mean + sd * IRTscore.
    /// </summary>
    public static class ScaleScores
    {
        /// <summary>Puts the new score into scored's column name; rows without an IRTscore stay empty.</summary>
        public static void Add(DataTable scored, string name, double mean, double sd, bool setScale)
        {
            double[] irt = Values(scored, "IRTscore");
            double center = 0, spread = 1;
            if (setScale)
            {
                DescriptiveResult sample = new Descriptive(irt, Values(scored, "XWeight")).Result;
                center = sample.Mean;
                spread = sample.StdDev;
            }
            if (!scored.Columns.Contains(name))
                scored.Columns.Add(name, typeof(double));
            for (int i = 0; i < irt.Length; i++)
                scored.Rows[i][name] = double.IsNaN(irt[i]) ? DBNull.Value : mean + sd * (irt[i] - center) / spread;
        }

        private static double[] Values(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r.IsNull(column) ? double.NaN : Convert.ToDouble(r[column])).ToArray();
        }
    }
}
