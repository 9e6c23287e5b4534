using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Calculator
{
    /// <summary>
    /// Grouping of a table's rows, as a SQL "SELECT ... GROUP BY" would.
    /// </summary>
    public class DataSetHelper
    {
        private class Field
        {
            public string Aggregate;
            public string Source;
            public string Alias;
        }

        /// <summary>
        /// A new table named tableName with a row for each group of the rows of source that pass
        /// rowFilter. fieldList is a comma separated list of fields, each a column of source or an
        /// aggregate sum, min, max, count, avg, first or last of one ("sum(X) sumx"), followed by an
        /// optional alias; groupBy is a comma separated list of columns.
        /// </summary>
        public DataTable SelectGroupByInto(string tableName, DataTable source, string fieldList, string rowFilter, string groupBy)
        {
            List<Field> fields = ParseFieldList(fieldList);
            var table = new DataTable(tableName);
            foreach (Field field in fields)
            {
                Type type = field.Aggregate == null || field.Aggregate == "min" || field.Aggregate == "max"
                            || field.Aggregate == "first" || field.Aggregate == "last"
                    ? source.Columns[field.Source].DataType
                    : field.Aggregate == "count" ? typeof(int) : typeof(double);
                table.Columns.Add(field.Alias, type);
            }

            string[] groupColumns = groupBy.Split(',').Select(g => g.Trim()).Where(g => g.Length > 0).ToArray();
            var groups = source.Select(rowFilter, groupBy)
                .GroupBy(r => string.Join("\u0001", groupColumns.Select(g => Convert.ToString(r[g]))));
            foreach (var group in groups)
            {
                DataRow row = table.NewRow();
                foreach (Field field in fields)
                {
                    var values = group.Select(r => r[field.Source]).Where(v => v != DBNull.Value).ToList();
                    object value;
                    switch (field.Aggregate)
                    {
                        case null:
                        case "first": value = group.First()[field.Source]; break;
                        case "last": value = group.Last()[field.Source]; break;
                        case "count": value = values.Count; break;
                        case "sum": value = values.Sum(v => Convert.ToDouble(v)); break;
                        case "avg": value = values.Count == 0 ? DBNull.Value : values.Average(v => Convert.ToDouble(v)); break;
                        case "min": value = values.Count == 0 ? DBNull.Value : values.Min(); break;
                        case "max": value = values.Count == 0 ? DBNull.Value : values.Max(); break;
                        default: throw new ArgumentException("Unknown aggregate " + field.Aggregate);
                    }
                    row[field.Alias] = value;
                }
                table.Rows.Add(row);
            }
            table.AcceptChanges();
            return table;
        }

        private static List<Field> ParseFieldList(string fieldList)
        {
            var fields = new List<Field>();
            foreach (string part in fieldList.Split(','))
            {
                string text = part.Trim();
                if (text.Length == 0) continue;
                var field = new Field();
                int open = text.IndexOf('(');
                int close = text.IndexOf(')');
                string rest;
                if (open > 0 && close > open)
                {
                    field.Aggregate = text.Substring(0, open).Trim().ToLowerInvariant();
                    field.Source = text.Substring(open + 1, close - open - 1).Trim();
                    rest = text.Substring(close + 1).Trim();
                }
                else
                {
                    string[] words = text.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    field.Source = words[0];
                    rest = words.Length > 1 ? words[1].Trim() : "";
                }
                field.Alias = rest.Length > 0 ? rest : field.Source;
                fields.Add(field);
            }
            return fields;
        }
    }
}
