/*
 * Turns x values and matching weights into a curve sampled at 25 nodes, stored as an X /
 * Distribution DataTable. Every constructor keeps the two arrays, builds a Descriptive summary
 * from them and runs one estimator overload, so the table is complete when construction returns
 * and GetSmoother only hands it out. The parameterless estimator puts normal kernels on a grid of
 * ±4 standard deviations around the mean. The typed overload puts normal or beta kernels on a grid
 * spanning the observed range. Each node holds the weighted sum of kernel densities at the data
 * points, optionally divided by the sum over all nodes.
 */
using System;
using System.Data;

namespace Calculator {
    public class FiniteMixtures {
        private double[] xdata;
        private double[] wdata;
        /// <summary>
        /// Filled once by the estimator the constructor calls, then returned as-is by GetSmoother.
        /// </summary>
        private DataTable smoothed = new DataTable("smoothed");

        private Descriptive dsc;
        /// <summary>
        /// Both estimators set this to 25 before building the grid, so every table has 25 rows.
        /// </summary>
        private int nnodes = 15;
        /// <summary>
        /// When true (the default), the grid is centred and scaled with the Descriptive mean and
        /// standard deviation; when false, fixedMean and fixedStdDev are used.
        /// </summary>
        private bool optimalnodes = true;
        private double fixedStdDev = 1;
        private double fixedMean;
        /// <summary>
        /// When true, the Distribution column is divided by its own sum so it adds up to 1; only
        /// the first constructor can set it false.
        /// </summary>
        private bool bdensity = true;

        #region Operate
        public FiniteMixtures(double[] xvalues, double[] weights, bool optimizenodes, double SPstDev, double SPMean, bool density) {
            xdata = xvalues;
            wdata = weights;
            optimalnodes = optimizenodes;
            fixedStdDev = SPstDev;
            fixedMean = SPMean;
            dsc = new Descriptive(xdata, wdata);
            bdensity = density;
            estimator();
        } // Operate()

        public FiniteMixtures(double[] xvalues, double[] weights, bool optimizenodes, double SPstDev, double SPMean) {
            xdata = xvalues;
            wdata = weights;
            optimalnodes = optimizenodes;
            fixedStdDev = SPstDev;
            fixedMean = SPMean;
            dsc = new Descriptive(xdata, wdata);
            estimator();
        } // Operate()

        public FiniteMixtures(double[] xvalues, double[] weights) {
            xdata = xvalues;
            wdata = weights;
            dsc = new Descriptive(xdata, wdata);
            estimator();
        } // Operate()

        public FiniteMixtures(DataTable data, string xvaluesName, string weightsName) {
            try {
                xdata = new double[data.Rows.Count];
                wdata = new double[data.Rows.Count];
                for (int i = 0; i < data.Rows.Count; i++) {
                    xdata[i] = Convert.ToDouble(data.Rows[i].Field<object>(xvaluesName));
                    wdata[i] = Convert.ToDouble(data.Rows[i].Field<object>(weightsName));
                }
                dsc = new Descriptive(xdata, wdata);
                estimator();
            }
            catch {
                throw;
            }
        } // Operate()

        /// <summary>
        /// distributionType 1 selects normal kernels and 2 beta kernels; any other value adds 25
        /// rows whose Distribution is 0, which becomes NaN after normalisation because the total is
        /// 0.
        /// </summary>
        public FiniteMixtures(DataTable data, string xvaluesName, string weightsName, int distributionType) {
            try {
                xdata = new double[data.Rows.Count];
                wdata = new double[data.Rows.Count];
                for (int i = 0; i < data.Rows.Count; i++) {
                    xdata[i] = Convert.ToDouble(data.Rows[i].Field<object>(xvaluesName));
                    wdata[i] = Convert.ToDouble(data.Rows[i].Field<object>(weightsName));
                }
                dsc = new Descriptive(xdata, wdata);
                estimator(distributionType);
            }
            catch {
                throw;
            }
        } // Operate()

        /// <summary>
        /// Returns the shared instance, not a copy.
        /// </summary>
        public DataTable GetSmoother() {
            return smoothed;
        }
        #endregion Operate

        #region Computations
        private void estimator() {
            nnodes = 25;
            DataColumn col = new DataColumn("X");
            col.DataType = System.Type.GetType("System.Double");
            smoothed.Columns.Add(col);
            double std = dsc.Result.StdDev;
            double nmean = dsc.Result.Mean;
            col = new DataColumn("Distribution");
            col.DataType = System.Type.GetType("System.Double");
            smoothed.Columns.Add(col);
            double total = 0d;
            if (double.IsNaN(dsc.Result.StdDev)) dsc.Result.StdDev = 0;
            try {
                // Rows.Add copies the array's values into a new DataRow, so this one buffer is
                // reused for every node.
                object[] row = new object[2];
                for (int i = 0; i < nnodes; i++) {
                    if (!(optimalnodes)) {
                        std = fixedStdDev;
                        nmean = fixedMean;
                    } else {
                        std = dsc.Result.StdDev;
                        nmean = dsc.Result.Mean;
                    }
                    // Node i sits at -4 + i/3 standard deviations from the mean (8/24 per step).
                    // With mean 10 and std 2, node 0 is at 2 and node 24 at 18.
                    row[0] = (-4 + 8 / (nnodes - 1d) * i) * std + nmean;
                    double pdfvalue = 0d; 
                    int j = 0;
                    // Kernel width is std/√25 = std/5, for example 0.4 when std is 2.
                    NormalDist mnorm = new NormalDist(Convert.ToDouble(row[0]), std / Math.Sqrt((nnodes)));
                    foreach (double value in xdata) {
                        double dblvalue = (double)value;
                        // wdata is indexed in step with xdata, so it must be at least as long as
                        // xdata or the exception lands in the catch below.
                        pdfvalue += mnorm.PDF(dblvalue) * wdata[j];
                        j = j + 1;
                    }
                    // The reported X is the node position times std/√(std² + std/5); with std 2
                    // the factor is 2/√4.4 ≈ 0.9535, so the node at 2 is stored as about 1.907.
                    // The density above already used the unscaled position.
                    row[0] = Convert.ToDouble(row[0]) * std / Math.Sqrt(Math.Pow(std, 2) + std / Math.Sqrt(nnodes));
                    row[1] = pdfvalue;
                    total += Convert.ToDouble(row[1]);
                    smoothed.Rows.Add(row);
                    smoothed.AcceptChanges();
                }
                // If every node sum is 0, the division gives NaN.
                if (bdensity) {
                    foreach (DataRow dataRow in smoothed.Rows) {
                        dataRow.SetField("Distribution", dataRow.Field<double>("Distribution") / total);
                    }
                }
                smoothed.AcceptChanges();
            } catch (Exception exp) {
                // The exception text goes to the console and the table keeps the rows added before
                // the failure.
                Console.Write(exp.Message);
            }
        }

        private void estimator(int distributionType) {
            nnodes = 25;
            DataColumn col = new DataColumn("X");
            col.DataType = System.Type.GetType("System.Double");
            smoothed.Columns.Add(col);
            double std = dsc.Result.StdDev;
            double nmean = dsc.Result.Mean;
            col = new DataColumn("Distribution");
            col.DataType = System.Type.GetType("System.Double");
            smoothed.Columns.Add(col);
            //  Normalizing constant
            double total = 0d;
            if (double.IsNaN(dsc.Result.StdDev)) {
                dsc.Result.StdDev = 0;
            }
            try {
                object[] row = new object[2];
                // Only std is replaced here; nmean feeds neither the grid nor the kernels in this
                // overload.
                if (!(optimalnodes)) {
                    std = fixedStdDev;
                } else {
                    std = dsc.Result.StdDev;
                    nmean = dsc.Result.Mean;
                }
                for (int i = 0; i < nnodes; i++) {
                    // Grid covers the range widened by 1% on each side: X = Min - 0.01·R +
                    // i·1.02·R/24 with R = Max - Min. For Min 0 and Max 50, this runs from -0.5 to
                    // 50.5 in steps of 2.125.
                    row[0] = (dsc.Result.Max - dsc.Result.Min) * 1.02 / (nnodes - 1d) * i + dsc.Result.Min - (dsc.Result.Max - dsc.Result.Min) * 0.01;
                    double pdfvalue = 0d; 
                    int j = 0;
                    switch (distributionType) {
                        case 1:
                            NormalDist mnorm = new NormalDist(Convert.ToDouble(row[0]), std / Math.Sqrt((nnodes)));
                            foreach (double value in xdata) {
                                double dblvalue = (double)value;
                                pdfvalue += mnorm.PDF(dblvalue) * wdata[j];
                                j = j + 1;
                            }
                            row[0] = Convert.ToDouble(row[0]) * std / Math.Sqrt(Math.Pow(std, 2) + std / Math.Sqrt(nnodes));
                            break;
	                    case 2:
                            // Beta kernel on the range widened by 5% per side (-2.5 to 52.5 for 0
                            // to 50), with shape arguments 25 - (i + 0.25) and i + 0.25. These go
                            // from 24.75 and 0.25 at node 0 to 0.75 and 24.25 at node 24. X keeps
                            // the grid value.
                            BetaDist mbeta = new BetaDist(dsc.Result.Min - (dsc.Result.Max - dsc.Result.Min) * 0.05, dsc.Result.Max + (dsc.Result.Max - dsc.Result.Min) * 0.05, (nnodes - (i + 0.25)), (i + 0.25), true);
                            foreach (double value in xdata) {
                                double dblvalue = (double)value;
                                pdfvalue += mbeta.getPDFvalue(dblvalue) * wdata[j];
                                j = j + 1;
                            }
                            break;
                    }
                    row[1] = pdfvalue;
                    total += Convert.ToDouble(row[1]);
                    smoothed.Rows.Add(row);
                    smoothed.AcceptChanges();
                }
                if (bdensity) {
                    foreach (DataRow dataRow in smoothed.Rows) {
                        dataRow.SetField("Distribution", dataRow.Field<double>("Distribution") / total);
                    }
                }
                smoothed.AcceptChanges();
            }
            catch (Exception exp) {
                Console.Write(exp.Message);
            }
        }
        #endregion Computations
    }
}
