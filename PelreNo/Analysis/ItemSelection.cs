using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PelreNo.Maths;

namespace PelreNo.Analysis
{
    /// <summary>
    /// Builds a test from an item bank: the items with the most information at a low, a middle or a
    /// high IRT score, or averaged over a normal population, after the items that must be included.
    /// </summary>
    public static class ItemSelection
    {
        public const double LowScore = -1.5, MediumScore = 0, HighScore = 1.5;

        /// <summary>The item's information at theta, or averaged over a standard normal population when theta is NaN.</summary>
        public static double Information(DataRow item, double theta)
        {
            double a = Convert.ToDouble(item["a"]), b = Convert.ToDouble(item["b"]);
            double c = item.IsNull("c") ? 0 : Convert.ToDouble(item["c"]);
            if (!double.IsNaN(theta))
                return Irt.Information(a, b, c, theta);
            double sum = 0, weights = 0;
            for (double t = -4; t <= 4.0001; t += 0.25)
            {
                double w = Math.Exp(-t * t / 2);
                sum += w * Irt.Information(a, b, c, t);
                weights += w;
            }
            return sum / weights;
        }

        /// <summary>
        /// "SelectedItems": total items of the bank (keyed, a above 0), those with Inc ticked first,
        /// each group by information at theta. tooMany tells that more items were ticked than asked.
        /// </summary>
        public static DataTable Select(DataTable bank, int total, double theta, out bool tooMany)
        {
            var candidates = bank.Rows.Cast<DataRow>()
                .Where(r => Convert.ToString(r["Key"]).Trim() != "" && !r.IsNull("a") && !r.IsNull("b") && Convert.ToDouble(r["a"]) > 0)
                .OrderByDescending(r => r["Inc"] is bool && (bool)r["Inc"])
                .ThenByDescending(r => Information(r, theta)).ToList();
            tooMany = candidates.Count(r => r["Inc"] is bool && (bool)r["Inc"]) > total;
            DataTable selected = bank.Clone();
            selected.TableName = "SelectedItems";
            foreach (DataRow row in candidates.Take(total))
                selected.ImportRow(row);
            selected.AcceptChanges();
            return selected;
        }

        /// <summary>"Summary": the number of items of each content area (rows) at each level (columns), with totals.</summary>
        public static DataTable Summary(DataTable selected)
        {
            var summary = new DataTable("Summary");
            summary.Columns.Add("Content", typeof(string));
            var levels = selected.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["Level"])).Distinct().OrderBy(l => l).ToList();
            foreach (string level in levels)
                summary.Columns.Add(Resources.Labels.Level + " " + level, typeof(int));
            summary.Columns.Add(Resources.Labels.total, typeof(int));
            var rows = selected.Rows.Cast<DataRow>().GroupBy(r => Convert.ToString(r["Content"])).OrderBy(g => g.Key)
                .Select(g => new { Content = g.Key, Items = g.ToList() }).ToList();
            rows.Add(new { Content = Resources.Labels.total, Items = selected.Rows.Cast<DataRow>().ToList() });
            foreach (var content in rows)
            {
                var values = new List<object> { content.Content };
                values.AddRange(levels.Select(l => (object)content.Items.Count(r => Convert.ToString(r["Level"]) == l)));
                values.Add(content.Items.Count);
                summary.Rows.Add(values.ToArray());
            }
            return summary;
        }
    }
}
