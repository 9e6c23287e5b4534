using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PelreNo.Resources;

namespace PelreNo.Analysis
{
    /// <summary>
    /// One item's response codes among low, middle and high scorers, and the advice on the item.
    /// </summary>
    public static class SingleItemAnalysis
    {
        /// <summary>
        /// "Item Analysis": for each response code of the item, the weighted percent of low
        /// (percentile up to 27), middle and high (above 73) scorers, and of all, who chose it. The
        /// rows of responses and scored are the same examinees, in the same order.
        /// </summary>
        public static DataTable Distractors(DataTable responses, DataTable scored, string item)
        {
            var table = new DataTable("Item Analysis");
            table.Columns.Add("Response", typeof(string));
            foreach (string group in new[] { "Low", "Middle", "High", "Total" })
                table.Columns.Add(group, typeof(double));
            var counts = new SortedDictionary<string, double[]>(StringComparer.Ordinal);
            var totals = new double[4];
            for (int i = 0; i < responses.Rows.Count && i < scored.Rows.Count; i++)
            {
                string code = Convert.ToString(responses.Rows[i][item]).Trim();
                double weight = Convert.ToDouble(scored.Rows[i]["XWeight"]);
                double percentile = Convert.ToDouble(scored.Rows[i]["Percentile"]);
                int group = percentile <= 27 ? 0 : percentile > 73 ? 2 : 1;
                if (!counts.ContainsKey(code)) counts[code] = new double[4];
                counts[code][group] += weight;
                counts[code][3] += weight;
                totals[group] += weight;
                totals[3] += weight;
            }
            foreach (var code in counts)
                table.Rows.Add(code.Key, Percent(code.Value[0], totals[0]), Percent(code.Value[1], totals[1]),
                    Percent(code.Value[2], totals[2]), Percent(code.Value[3], totals[3]));
            return table;
        }

        private static double Percent(double part, double whole)
        {
            return whole > 0 ? Math.Round(100 * part / whole, 1) : 0;
        }

        /// <summary>
        /// The advice on an analysed item (a row of Items1) from its statistics, its light O (as
        /// Psychometrics sets it) and its Item Analysis table.
        /// </summary>
        public static string Advice(DataRow item, DataTable distractors, IEnumerable<string> missing)
        {
            var keys = Convert.ToString(item["Key"]).Split(',').Select(k => k.Trim()).ToList();
            var options = distractors.Rows.Cast<DataRow>().Where(r => !missing.Contains(r.Field<string>("Response"))).ToList();
            var keyRows = options.Where(r => keys.Contains(r.Field<string>("Response"))).ToList();
            var others = options.Where(r => !keys.Contains(r.Field<string>("Response"))).ToList();
            double keyHigh = keyRows.Sum(r => r.Field<double>("High"));
            double keyLow = keyRows.Sum(r => r.Field<double>("Low"));
            double pval = Value(item, "PVal"), b = Value(item, "b"), c = Value(item, "c");
            int light = item.IsNull("O") ? 2 : Convert.ToInt32(item["O"]);
            var advice = new List<string>();

            var miskeys = others.Where(r => r.Field<double>("High") > keyHigh).Select(r => r.Field<string>("Response")).ToList();
            var multiple = others.Where(r => !miskeys.Contains(r.Field<string>("Response"))
                                             && r.Field<double>("High") > r.Field<double>("Low") + 5).Select(r => r.Field<string>("Response")).ToList();
            if (miskeys.Count > 0)
                advice.Add(Labels.miskey + string.Join(", ", miskeys));
            if (multiple.Count > 0)
                advice.Add(Labels.multipleKeys + string.Join(", ", multiple));
            if (pval > 0.85)
                advice.Add(Labels.tooEasy);
            else if (pval < 0.15)
                advice.Add(Labels.tooDifficult);
            if (light == 0)
                advice.Add(Labels.excellent);
            else if (light == 1)
                advice.Add(Labels.adequate);
            else
                advice.Add(Labels.confusing);
            if (light < 2 && b < -1)
                advice.Add(Labels.appropriateLow);
            else if (light < 2 && b > 1)
                advice.Add(Labels.appropriateHigh);
            if (c > 0.25 || (keyLow > 50 && keyLow >= keyHigh - 10))
                advice.Add(Labels.susceptibleGuessing);
            if (others.Any(r => r.Field<double>("Total") < 5))
                advice.Add(Labels.plausibleDistractors);
            return string.Join(Environment.NewLine, advice);
        }

        private static double Value(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !row.IsNull(column) ? Convert.ToDouble(row[column]) : double.NaN;
        }
    }
}
