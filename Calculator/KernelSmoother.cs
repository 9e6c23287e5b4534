/*
 * Produces an X / Distribution table (25 rows unless the first constructor asks for another count)
 * from x values, weights and a Descriptive summary, then returned by GetSmoother. The parameterless estimator
 * works in standard units: each data point becomes (x - mean)/std, normal kernels of width 1/5 sit
 * on a grid from -4 to 4, and node positions are mapped back to data units afterwards. The typed
 * overload uses a grid of fixed width 100.1 starting at or below 0, with normal kernels on the raw
 * values or beta kernels on a slightly widened interval. Optional normalisation divides every node
 * by the sum over nodes.
 */
using System;
using System.Data;
using System.Linq;

namespace Calculator {
    public class KernelSmoother {
        private double[] xdata;
        private double[] wdata;
        private DataTable smoothed = new DataTable("smoothed");
        private Descriptive dsc;

        /// <summary>
        /// The first constructor's optional argument sets this; the others keep 25.
        /// </summary>
        private int _nnodes = 25;
        private bool optimalnodes = true;
        private double fixedStdDev = 1;
        private double fixedMean;
        /// <summary>
        /// When true, the Distribution column is divided by its sum; only the first constructor can
        /// set it false.
        /// </summary>
        private bool bdensity = true;

        /// <summary>
        /// The fixed mean and standard deviation take effect only when optimizenodes is false.
        /// </summary>
        public KernelSmoother(double[] xvalues, double[] weights, bool optimizenodes, double SPstDev, double SPMean, bool density, int nnodes = 15) {
            xdata = xvalues;
            wdata = weights;
            optimalnodes = optimizenodes;
            fixedStdDev = SPstDev;
            fixedMean = SPMean;
            dsc = new Descriptive(xdata, wdata);
            bdensity = density;
            _nnodes = nnodes;
            estimator();
        } // Operate()

        public KernelSmoother(double[] xvalues, double[] weights, bool optimizenodes, double SPstDev, double SPMean) {
            xdata = xvalues;
            wdata = weights;
            optimalnodes = optimizenodes;
            fixedStdDev = SPstDev;
            fixedMean = SPMean;
            dsc = new Descriptive(xdata, wdata);
            estimator();
        } // Operate()

        public KernelSmoother(double[] xvalues, double[] weights) {
            xdata = xvalues;
            wdata = weights;
            dsc = new Descriptive(xdata, wdata);
            estimator();
        } // Operate()

        public KernelSmoother(DataTable data, string xvaluesName, string weightsName) {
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
        /// distributionType 1 selects normal kernels and 2 beta kernels; other values give
        /// Distribution 0 at every node, or NaN after normalisation.
        /// </summary>
        public KernelSmoother(DataTable data, string xvaluesName, string weightsName, int distributionType) {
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
        /// Returns the shared instance built during construction.
        /// </summary>
        public DataTable GetSmoother() {
            return smoothed;
        }

        private void estimator() {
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
                object[] row = new object[2];
                for (int i = 0; i < _nnodes; i++) {
                    // With optimalnodes true, std and nmean keep the Descriptive values read
                    // above.
                    if (!(optimalnodes)) {
                        std = fixedStdDev;
                        nmean = fixedMean;
                    }
                    // Node positions are in standard units: -4 + i/3 for i from 0 to 24.
                    row[0] = -4 + 8 / (_nnodes - 1d) * i;
                    double pdfvalue = 0d; 
                    int j = 0;
                    // Kernel width is 1/√25 = 0.2 standard units, independent of the data's
                    // spread.
                    NormalDist mnorm = new NormalDist(Convert.ToDouble(row[0]), 1 / Math.Sqrt(_nnodes));
                    foreach (double value in xdata) {
                        double dblvalue = (double)value;
                        // Each data point is standardised with nmean and std before evaluation;
                        // wdata must be at least as long as xdata.
                        pdfvalue += mnorm.PDF((dblvalue - nmean) / std) * wdata[j];
                        j = j + 1;
                    }
                    // Maps the node back to data units: z·std²/√(std² + std/5)/(1 + 1/5) + nmean.
                    // With std 2 and mean 10, z = -4 gives -16/(2.0976·1.2) + 10 ≈ 3.64.
                    row[0] = Convert.ToDouble(row[0]) * std * std / Math.Sqrt(Math.Pow(std, 2) + std / Math.Sqrt(_nnodes)) / (1 + 1 / Math.Sqrt(_nnodes)) + nmean;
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

        private void estimator(int distributionType) {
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
                // Only std is replaced here; nmean is used by neither the grid nor the kernels
                // below.
                if (!(optimalnodes)) {
                    std = fixedStdDev;
                } else {
                    std = dsc.Result.StdDev;
                    nmean = dsc.Result.Mean;
                }
                double reslolution = 100d;
                double dMin = 1.0E-2;
                double dMin2 = 1.0E-3;
                // dMin0 is the data minimum when negative and otherwise 0; dMax is the data
                // maximum when above 100 and otherwise 100.
                double dMin0 = Math.Min(dsc.Result.Min, 0);
                double dMax = Math.Max(dsc.Result.Max, 100);
                for (int i = 0; i < _nnodes; i++) {
                    // X = 100·1.001/24·i + dMin0 - 0.1. For non-negative data this runs from -0.1
                    // to 100.0 in steps of about 4.171, whatever the data's maximum.
                    var xVal = reslolution * (1 + dMin2) / (_nnodes - 1d) * i + dMin0 - reslolution * dMin2;
                    row[0] = xVal;
                    double pdfvalue = 0d; 
                    int j = 0;
                    switch (distributionType) {
                        case 1:
                            // Normal kernel of width std/5 centred on the node and evaluated at
                            // raw values; the stored X is then scaled by std/√(std² + std/5).
                            NormalDist mnorm = new NormalDist(Convert.ToDouble(row[0]), std / Math.Sqrt((_nnodes)));
                            foreach (double value in xdata) {
                                double dblvalue = (double)value;
                                pdfvalue += mnorm.PDF(dblvalue) * wdata[j];
                                j = j + 1;
                            }
                            row[0] = Convert.ToDouble(row[0]) * std / Math.Sqrt(Math.Pow(std, 2) + std / Math.Sqrt(_nnodes));
                            break;
                        case 2:
                            // Beta kernel on [dMin0 - 0.001, dMax + 0.001] with shape arguments
                            // i^0.75 + 0.01 and (25 - i)^0.75 + 0.01. These are about 0.01 and
                            // 11.19 at node 0, and 10.85 and 1.01 at node 24. X keeps the grid
                            // value.
                            BetaDist mbeta = new BetaDist(dMin0 - reslolution * dMin2 / 100, dMax + reslolution * dMin2 / 100, Math.Pow(i, 0.75) + dMin, Math.Pow(_nnodes - i, 0.75) + dMin, true);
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
                }
                // Rows are accepted once after the loop instead of after each add.
                smoothed.AcceptChanges();
                if (bdensity) {
                    foreach (DataRow dataRow in smoothed.Rows) {
                        // With a total of 0 the division yields NaN.
                        dataRow.SetField("Distribution", dataRow.Field<double>("Distribution") / total);
                    }
                }
                smoothed.AcceptChanges();
            }
            catch (Exception exp) {
                // The exception text goes to the console and the table keeps the rows added so
                // far.
                Console.Write(exp.Message);
            }
        }
    } // clase suavizador del kernel
}
