using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Calculator
{
    /// <summary>
    /// Prepares background variables for the regression of the scores on them.
    /// </summary>
    public static class DataPreparation
    {
        /// <summary>
        /// Replaces each categorical variable by one 0/1 column for each of its values but the last
        /// (named variable@value), so that the columns and an intercept stay independent.
        /// </summary>
        public static void Dichotomize(ref DataTable data, string[] categoricalVariables)
        {
            foreach (string variable in categoricalVariables)
            {
                if (!data.Columns.Contains(variable)) continue;
                var values = data.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[variable]))
                    .Distinct().OrderBy(v => v).ToList();
                int position = data.Columns.IndexOf(variable);
                foreach (string value in values.Take(values.Count - 1))
                {
                    var column = data.Columns.Add(variable + "@" + value, typeof(double));
                    column.SetOrdinal(++position);
                    foreach (DataRow row in data.Rows)
                        row[column] = Convert.ToString(row[variable]) == value ? 1.0 : 0.0;
                }
                data.Columns.Remove(variable);
            }
            data.AcceptChanges();
        }

        /// <summary>
        /// Replaces missing values (the codes given, empty or non-numeric cells) by the variable's
        /// mean and standardizes each variable to mean 0 and standard deviation 1.
        /// </summary>
        public static void RMissingAndStandardize(ref DataTable data, string[] missing)
        {
            RMissingAndStandardize(ref data, missing, null);
        }

        /// <summary>
        /// As above, with means and standard deviations weighted by weightVar, which stays as it is.
        /// </summary>
        public static void RMissingAndStandardize(ref DataTable data, string[] missing, string weightVar)
        {
            var result = new DataTable(data.TableName);
            var weights = data.Rows.Cast<DataRow>()
                .Select(r => weightVar == null ? 1.0 : ToNumber(r[weightVar], missing) ?? 0.0).ToArray();
            foreach (DataColumn column in data.Columns)
                result.Columns.Add(column.ColumnName, typeof(double));
            foreach (DataRow row in data.Rows)
                result.Rows.Add(result.NewRow());

            foreach (DataColumn column in data.Columns)
            {
                var values = data.Rows.Cast<DataRow>().Select(r => ToNumber(r[column], missing)).ToArray();
                if (column.ColumnName == weightVar)
                {
                    for (int i = 0; i < values.Length; i++) result.Rows[i][column.ColumnName] = weights[i];
                    continue;
                }
                double sw = 0, sx = 0, sxx = 0;
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] == null || weights[i] <= 0) continue;
                    sw += weights[i];
                    sx += weights[i] * values[i].Value;
                    sxx += weights[i] * values[i].Value * values[i].Value;
                }
                double mean = sw > 0 ? sx / sw : 0;
                double sd = sw > 0 ? Math.Sqrt(Math.Max(0, sxx / sw - mean * mean)) : 0;
                for (int i = 0; i < values.Length; i++)
                    result.Rows[i][column.ColumnName] = values[i] == null || sd == 0 ? 0.0 : (values[i].Value - mean) / sd;
            }
            result.AcceptChanges();
            data = result;
        }

        private static double? ToNumber(object value, ICollection<string> missing)
        {
            string text = Convert.ToString(value).Trim();
            double number;
            if (text.Length == 0 || (missing != null && missing.Contains(text))
                || !double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number)
                || double.IsNaN(number))
                return null;
            return number;
        }
    }
}
