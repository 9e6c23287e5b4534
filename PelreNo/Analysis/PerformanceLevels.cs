using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using PelreNo.Maths;

namespace PelreNo.Analysis
{
    /// <summary>
    /// Performance levels: each level of the items has a mastery threshold (the percentage correct
    /// on the level's items needed to master it) and a cut score, the IRT score at which the expected
    /// percentage correct on those items reaches the threshold.
    /// </summary>
    public static class PerformanceLevels
    {
        private const double Lowest = -6, Highest = 6;

        /// <summary>The analysed items (keyed, a above 0) of each level.</summary>
        public static Dictionary<string, List<DataRow>> ItemsByLevel(DataTable items1)
        {
            return items1.Rows.Cast<DataRow>()
                .Where(r => Convert.ToString(r["Key"]).Trim() != "" && !r.IsNull("a") && !r.IsNull("b")
                            && Convert.ToDouble(r["a"]) > 0 && (!r.Table.Columns.Contains("OK") || r.IsNull("OK") || (bool)r["OK"]))
                .GroupBy(r => Convert.ToString(r["Level"]).Trim())
                .OrderBy(g => LevelValue(g.Key, 0)).ThenBy(g => g.Key)
                .ToDictionary(g => g.Key, g => g.ToList());
        }

        /// <summary>"Levels": Level, Threshold (percent) and CutScore, for each level of the items.</summary>
        public static DataTable Table(DataTable items1, double threshold)
        {
            var levels = new DataTable("Levels");
            levels.Columns.Add("Level", typeof(string));
            levels.Columns.Add("Threshold", typeof(double));
            levels.Columns.Add("CutScore", typeof(double));
            foreach (var level in ItemsByLevel(items1))
                levels.Rows.Add(level.Key, threshold, DBNull.Value);
            UpdateCutScores(levels, items1);
            return levels;
        }

        /// <summary>The expected percentage correct on the items at the IRT score theta.</summary>
        public static double ExpectedPercent(IEnumerable<DataRow> items, double theta)
        {
            return 100 * items.Average(r => Irt.Probability(Convert.ToDouble(r["a"]), Convert.ToDouble(r["b"]),
                r.IsNull("c") ? 0 : Convert.ToDouble(r["c"]), theta));
        }

        /// <summary>Recomputes each level's cut score from its threshold.</summary>
        public static void UpdateCutScores(DataTable levels, DataTable items1)
        {
            var byLevel = ItemsByLevel(items1);
            foreach (DataRow level in levels.Rows)
            {
                List<DataRow> items;
                if (level.IsNull("Threshold") || !byLevel.TryGetValue(Convert.ToString(level["Level"]), out items))
                {
                    level["CutScore"] = DBNull.Value;
                    continue;
                }
                double threshold = Convert.ToDouble(level["Threshold"]);
                double low = Lowest, high = Highest;
                if (ExpectedPercent(items, low) >= threshold) high = low;
                else if (ExpectedPercent(items, high) < threshold) low = high;
                while (high - low > 0.0005)
                {
                    double middle = (low + high) / 2;
                    if (ExpectedPercent(items, middle) >= threshold) high = middle; else low = middle;
                }
                level["CutScore"] = Math.Round(high, 3);
            }
        }

        /// <summary>
        /// Sets each examinee's Level in scored: the highest level whose cut score the IRT score
        /// reaches (a level named by a number counts as that number, else by its order from 1),
        /// or 0 below every cut score.
        /// </summary>
        public static void Assign(DataTable scored, DataTable levels)
        {
            var cuts = levels.Rows.Cast<DataRow>().Select((r, i) => new { Value = LevelValue(Convert.ToString(r["Level"]), i + 1), Row = r })
                .Where(l => !l.Row.IsNull("CutScore")).ToList();
            foreach (DataRow examinee in scored.Rows)
            {
                double score = examinee.IsNull("IRTscore") ? double.NaN : Convert.ToDouble(examinee["IRTscore"]);
                var reached = cuts.Where(l => score >= Convert.ToDouble(l.Row["CutScore"])).Select(l => l.Value).ToList();
                examinee["Level"] = reached.Count > 0 ? reached.Max() : 0;
            }
        }

        private static double LevelValue(string level, double otherwise)
        {
            double value;
            return double.TryParse(level, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : otherwise;
        }
    }
}
