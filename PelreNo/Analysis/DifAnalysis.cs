using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Calculator;

namespace PelreNo.Analysis
{
    /// <summary>
    /// Differential item functioning: the percentage correct of a focal and a reference group at
    /// equal total score, in ten strata of the examinees' percent score.
    /// </summary>
    public static class DifAnalysis
    {
        /// <summary>"DifValues": each value of the variable that is a whole number, and its percent of the examinees.</summary>
        public static DataTable Values(DataTable responses, string variable)
        {
            var values = new DataTable("DifValues");
            values.Columns.Add("PossibleValues", typeof(int));
            values.Columns.Add("[%]", typeof(int));
            var groups = responses.Rows.Cast<DataRow>().Select(r => Number(r[variable]))
                .Where(v => !double.IsNaN(v) && v == Math.Floor(v)).GroupBy(v => v).OrderBy(g => g.Key);
            foreach (var group in groups)
                values.Rows.Add((int)group.Key, (int)Math.Round(100.0 * group.Count() / responses.Rows.Count));
            return values;
        }

        /// <summary>
        /// Percentage correct on the item in each stratum, for the examinees whose variable has the
        /// value group: the Stratum (0 to 9) with the group's mean, weight and count there.
        /// </summary>
        public static DataTable ByStratum(DataTable responses, DataTable scored, string variable, string group, string item)
        {
            var data = new DataTable();
            data.Columns.Add("Stratum", typeof(int));
            data.Columns.Add("Grp", typeof(double));
            data.Columns.Add("W", typeof(double));
            data.Columns.Add("Y", typeof(double));
            for (int i = 0; i < responses.Rows.Count && i < scored.Rows.Count; i++)
            {
                double score = Convert.ToDouble(scored.Rows[i][item]);
                double percent = Convert.ToDouble(scored.Rows[i]["PercentScore"]);
                if (score < 0 || percent < 0) continue;
                data.Rows.Add(Math.Min(9, (int)(percent / 10)), Number(responses.Rows[i][variable]),
                    Convert.ToDouble(scored.Rows[i]["XWeight"]), Math.Min(1, score) * 100);
            }
            string filter = "Grp=" + Number(group).ToString(CultureInfo.InvariantCulture);
            return new GroupedDescriptives().descriptives(data, "W", "Y", "Stratum", "dif", filter);
        }

        /// <summary>
        /// Sets S-DIF (signed) and U-DIF (unsigned average difference in percentage points between the
        /// focal and the reference group, weighted by the focal group's weight in each stratum) and
        /// D (0 under 5 points, 1 under 10, else 2) for the analysed items of items1.
        /// </summary>
        public static void Compute(DataTable items1, DataTable responses, DataTable scored, string variable, string focal, string reference)
        {
            if (!items1.Columns.Contains("S-DIF")) items1.Columns.Add("S-DIF", typeof(double));
            if (!items1.Columns.Contains("U-DIF")) items1.Columns.Add("U-DIF", typeof(double));
            foreach (DataRow item in items1.Rows)
            {
                string name = Convert.ToString(item["Name"]);
                if (Convert.ToString(item["Key"]).Trim() == "" || !scored.Columns.Contains(name) || !responses.Columns.Contains(name)) continue;
                var focalMeans = ByStratum(responses, scored, variable, focal, name).Rows.Cast<DataRow>()
                    .ToDictionary(r => r.Field<int>("Stratum"));
                var referenceMeans = ByStratum(responses, scored, variable, reference, name).Rows.Cast<DataRow>()
                    .ToDictionary(r => r.Field<int>("Stratum"));
                double weight = 0, signed = 0, unsigned = 0;
                foreach (var stratum in focalMeans.Where(s => referenceMeans.ContainsKey(s.Key)))
                {
                    double w = stratum.Value.Field<double>("sumw");
                    double difference = stratum.Value.Field<double>("mean") - referenceMeans[stratum.Key].Field<double>("mean");
                    weight += w;
                    signed += w * difference;
                    unsigned += w * Math.Abs(difference);
                }
                if (weight <= 0) continue;
                item["S-DIF"] = Math.Round(signed / weight, 2);
                item["U-DIF"] = Math.Round(unsigned / weight, 2);
                double size = Math.Abs(signed / weight);
                item["D"] = size < 5 ? 0 : size < 10 ? 1 : 2;
            }
        }

        private static double Number(object value)
        {
            double number;
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out number)
                ? number : double.NaN;
        }
    }
}
