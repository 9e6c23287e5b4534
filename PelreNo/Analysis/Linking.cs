using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace PelreNo.Analysis
{
    /// <summary>
    /// Linking a test to a reference item bank through their common items, by the mean/sigma method
    /// on the b parameters: linked b = Slope * b + Intercept, linked a = a / Slope.
    /// </summary>
    public class Linking
    {
        public double Slope = 1;
        public double Intercept;

        /// <summary>"MergedItems": the rows of items1 with an item of the same Name in items2, whose columns come as _2.</summary>
        public static DataTable Merge(DataTable merged, DataTable items1, DataTable items2)
        {
            DataTable result = merged.Clone();
            foreach (DataRow item in items1.Rows)
            {
                string name = Convert.ToString(item["Name"]).Trim();
                DataRow reference = items2.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToString(r["Name"]).Trim() == name);
                if (name == "" || reference == null || Convert.ToString(item["Key"]).Trim() == "") continue;
                DataRow row = result.NewRow();
                row["Use"] = true;
                row["Inc"] = true;
                row["Name"] = name;
                foreach (string column in new[] { "a", "b", "c", "Level", "Content", "Key" })
                {
                    row[column] = Value(item[column], result.Columns[column].DataType);
                    row[column + "_2"] = Value(reference[column], result.Columns[column + "_2"].DataType);
                }
                result.Rows.Add(row);
            }
            result.AcceptChanges();
            return result;
        }

        private static object Value(object value, Type type)
        {
            double number;
            if (value == null || value == DBNull.Value) return DBNull.Value;
            if (type == typeof(string)) return Convert.ToString(value);
            if (!double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                return DBNull.Value;
            return type == typeof(int) ? (object)(int)Math.Round(number) : number;
        }

        /// <summary>
        /// The constants that carry the new test's scale onto the reference bank's, from the items
        /// with Use ticked; sets each item's light L by how far its linked b lies from its reference b
        /// (0 within 0.3, 1 within 0.6, else 2).
        /// </summary>
        public static Linking Compute(DataTable merged)
        {
            var used = merged.Rows.Cast<DataRow>().Where(r => r["Use"] is bool && (bool)r["Use"] && !r.IsNull("b") && !r.IsNull("b_2")).ToList();
            if (used.Count < 2)
                throw new InvalidOperationException(Resources.Labels.ProblemWithInputDataforEquating);
            double[] b = used.Select(r => r.Field<double>("b")).ToArray();
            double[] b2 = used.Select(r => r.Field<double>("b_2")).ToArray();
            var linking = new Linking();
            double sd = StDev(b);
            linking.Slope = sd > 0 ? StDev(b2) / sd : 1;
            linking.Intercept = b2.Average() - linking.Slope * b.Average();
            foreach (DataRow row in merged.Rows)
            {
                if (row.IsNull("b") || row.IsNull("b_2")) continue;
                double distance = Math.Abs(linking.LinkB(row.Field<double>("b")) - row.Field<double>("b_2"));
                row["L"] = distance <= 0.3 ? 0 : distance <= 0.6 ? 1 : 2;
            }
            return linking;
        }

        public double LinkA(double a) { return a / Slope; }

        public double LinkB(double b) { return Slope * b + Intercept; }

        /// <summary>Adds a_Link and b_Link to items1 and LinkedScore to scored.</summary>
        public void Update(DataTable items1, DataTable scored)
        {
            if (!items1.Columns.Contains("a_Link")) items1.Columns.Add("a_Link", typeof(double));
            if (!items1.Columns.Contains("b_Link")) items1.Columns.Add("b_Link", typeof(double));
            foreach (DataRow item in items1.Rows)
            {
                if (item.IsNull("a") || item.IsNull("b")) continue;
                item["a_Link"] = Math.Round(LinkA(Convert.ToDouble(item["a"])), 3);
                item["b_Link"] = Math.Round(LinkB(Convert.ToDouble(item["b"])), 3);
            }
            if (scored == null) return;
            if (!scored.Columns.Contains("LinkedScore")) scored.Columns.Add("LinkedScore", typeof(double));
            foreach (DataRow examinee in scored.Rows)
            {
                if (!examinee.IsNull("IRTscore"))
                    examinee["LinkedScore"] = Math.Round(LinkB(Convert.ToDouble(examinee["IRTscore"])), 3);
            }
        }

        private static double StDev(double[] values)
        {
            double mean = values.Average();
            return Math.Sqrt(values.Sum(v => (v - mean) * (v - mean)) / values.Length);
        }
    }
}
