using System;
using System.Data;

// Windows Forms under Mono is not safe to drive from several test threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Generated response data: examinees answering 3PL items with known parameters.</summary>
    public static class TestData
    {
        public static readonly double[] B = { -1.5, -1.0, -0.5, -0.2, 0.0, 0.2, 0.5, 0.8, 1.0, 1.5 };

        public static string ItemName(int i) { return "Q" + (i + 1).ToString("00"); }

        /// <summary>Responses coded "A" (correct) or "B"/"C", with ID, Weight and Group columns.</summary>
        public static DataTable Responses(int examinees, int seed = 1, double groupShiftOnFirstItem = 0)
        {
            var random = new Random(seed);
            var table = new DataTable("Responses");
            table.Columns.Add("ID", typeof(string));
            table.Columns.Add("Weight", typeof(double));
            table.Columns.Add("Group", typeof(double));
            for (int i = 0; i < B.Length; i++) table.Columns.Add(ItemName(i), typeof(string));
            for (int p = 0; p < examinees; p++)
            {
                double theta = Normal(random);
                int group = p % 2;
                var row = table.NewRow();
                row["ID"] = "P" + p;
                row["Weight"] = 1.0;
                row["Group"] = (double)group;
                for (int i = 0; i < B.Length; i++)
                {
                    double b = B[i] + (i == 0 ? group * groupShiftOnFirstItem : 0);
                    double pr = 1 / (1 + Math.Exp(-1.7 * (theta - b)));
                    row[ItemName(i)] = random.NextDouble() < pr ? "A" : (random.NextDouble() < 0.5 ? "B" : "C");
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>The item table the program keeps (Items1's columns), every item keyed "A".</summary>
        public static DataTable Items()
        {
            var items = new DataTable("Items1");
            items.Columns.Add("OK", typeof(bool)); items.Columns.Add("Name", typeof(string));
            items.Columns.Add("Key", typeof(string));
            foreach (var name in new[] { "Discr", "PVal", "PValueLow", "PValueMiddle", "PValueHigh", "MeanCorrect", "PBis", "a", "b", "c", "Mean", "Sigma", "nCategories", "ResponseRate" })
                items.Columns.Add(name, typeof(double));
            items.Columns.Add("Level", typeof(string)); items.Columns.Add("Content", typeof(string));
            items.Columns.Add("O", typeof(int));
            for (int i = 0; i < B.Length; i++)
            {
                var row = items.NewRow();
                row["OK"] = true; row["Name"] = ItemName(i); row["Key"] = "A";
                row["a"] = 1.0; row["b"] = 0.0; row["c"] = 0.0;
                row["Level"] = i < 5 ? "1" : "2"; row["Content"] = "Content area";
                items.Rows.Add(row);
            }
            return items;
        }

        public static double Normal(Random random)
        {
            return Math.Sqrt(-2 * Math.Log(1 - random.NextDouble())) * Math.Cos(2 * Math.PI * random.NextDouble());
        }
    }
}
